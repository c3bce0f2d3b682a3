/*
 * Provides one process-wide logger, created on first use of FileLoggerInstance, that appends
 * timestamped lines to a fixed file under local application data. Writes are serialized through a
 * private lock, the folder is recreated if missing, and I/O or access errors are swallowed.
 */
using System.Diagnostics.Tracing;

namespace IXVEVO.ExternalControl.Log
{
    /// <summary>
    /// Writes the log lines to ExternalControl.log in the user's local application data folder
    /// (IXVEVO\IXVEVO External Control).
    /// </summary>
    public sealed class FileLogger : ILogger
    {
        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe creation, so concurrent first callers share one
        /// instance.
        /// </summary>
        private static readonly Lazy<FileLogger> instance = new(() => new FileLogger(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IXVEVO", "IXVEVO External Control", "ExternalControl.log")));

        private readonly object _lock = new();

        public static FileLogger FileLoggerInstance => instance.Value;

        public string FilePath { get; }

        private FileLogger(string filePath)
        {
            FilePath = filePath;
        }

        public void WriteLog(EventLevel level, string message)
        {
            // Local time to milliseconds, the level name in brackets, then the message and a
            // newline.
            string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}{Environment.NewLine}";
            try
            {
                lock (_lock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                    File.AppendAllText(FilePath, line);
                }
            }
            catch (IOException)
            {
                // Logging never breaks the caller.
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        public void LogException(Exception exception)
        {
            // A null exception makes the message null.
            WriteLog(EventLevel.Error, exception?.ToString());
        }

        public void LogException(string message, Exception exception)
        {
            WriteLog(EventLevel.Error, message + " " + exception);
        }
    }
}
