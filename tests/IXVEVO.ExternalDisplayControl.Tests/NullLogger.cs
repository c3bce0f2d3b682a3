using System.Diagnostics.Tracing;
using IXVEVO.ExternalControl.Log;

namespace IXVEVO.ExternalDisplayControl.Tests
{
    /// <summary>A logger that drops what it is given, for the parsers under test.</summary>
    internal sealed class NullLogger : ILogger
    {
        public void WriteLog(EventLevel level, string message) { }
        public void LogException(System.Exception exception) { }
        public void LogException(string message, System.Exception exception) { }
    }
}
