using System.Diagnostics.Tracing;

namespace IXVEVO.ExternalControl.Log
{
    /// <summary>
    /// The logger the display libraries write to.
    /// </summary>
    public interface ILogger
    {
        void WriteLog(EventLevel level, string message);

        void LogException(Exception exception);

        void LogException(string message, Exception exception);
    }
}
