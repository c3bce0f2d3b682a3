using System;
using System.Globalization;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using Serilog;
using Serilog.Configuration;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Configuration
{
    /// <summary>
    /// Provides shared configuration settings for the Platform Certificate Validation application.
    /// This class is used by both CLI and WinForms applications to ensure consistent behavior.
    /// </summary>
    public static class SharedConfiguration
    {
        /// <summary>
        /// Configures logging settings for the application.
        /// Sets up Serilog with console output and appropriate log level.
        /// </summary>
        /// <param name="useVerbose">Whether to enable verbose logging (Debug level and above); defaults to false</param>
        public static void ConfigureLogger(bool useVerbose = false)
        {
            // Any failure while building the logger is rethrown as ConfigurationException. Only
            // the original message is kept, not the inner exception.
            try
            {
                // Timestamps include the UTC offset. The Exception token prints the full exception
                // after the message.
                const string outputTemplate =
                    "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level}] {Message}{NewLine}{Exception}";

                // Verbose mode logs everything, including Debug and Verbose levels. Otherwise only
                // Information and above are logged. The invariant culture keeps output the same on
                // every locale.
                if (useVerbose)
                    Log.Logger = new LoggerConfiguration()
                        .MinimumLevel.Verbose()
                        .WriteTo.Console(outputTemplate: outputTemplate,
                            formatProvider: CultureInfo.InvariantCulture)
                        .CreateLogger();
                else
                    Log.Logger = new LoggerConfiguration()
                        .MinimumLevel.Information()
                        .WriteTo.Console(outputTemplate: outputTemplate,
                            formatProvider: CultureInfo.InvariantCulture)
                        .CreateLogger();
            }
            catch (Exception ex)
            {
                throw new ConfigurationException(
                    $"Failed to configure logger settings. Reason: {ex.Message}");
            }
        }
    }
}
