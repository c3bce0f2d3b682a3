using System;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.Logging
{
    /// <summary>
    /// Logger adapter
    /// </summary>
    public interface ILoggerAdapter
    {
        /// <summary>
        /// Logs an informational message
        /// </summary>
        /// <param name="message"></param>
        void Information(string message);

        /// <summary>
        /// Logs an informational message
        /// </summary>
        /// <param name="messageTemplate"></param>
        /// <param name="propertyValues"></param>
        void Information(string messageTemplate, params object[] propertyValues);

        /// <summary>
        /// Logs an error message
        /// </summary>
        /// <param name="message"></param>
        void Error(string message);

        /// <summary>
        /// Logs an error message
        /// </summary>
        /// <param name="messageTemplate"></param>
        /// <param name="propertyValues"></param>
        void Error(string messageTemplate, params object[] propertyValues);

        /// <summary>
        /// Logs an error message
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="messageTemplate"></param>
        /// <param name="propertyValues"></param>
        void Error(Exception exception, string messageTemplate, params object[] propertyValues);

        /// <summary>
        /// Logs a warning
        /// </summary>
        /// <param name="message"></param>
        void Warning(string message);

        /// <summary>
        /// Logs a warning
        /// </summary>
        /// <param name="messageTemplate"></param>
        /// <param name="propertyValues"></param>
        void Warning(string messageTemplate, params object[] propertyValues);

        /// <summary>
        /// Logs a debug message
        /// </summary>
        /// <param name="message"></param>
        void Debug(string message);

        /// <summary>
        /// Structured template overload. propertyValues fill the named placeholders in order.
        /// </summary>
        void Debug(string messageTemplate, params object[] propertyValues);
    }

}
