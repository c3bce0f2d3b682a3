/*
 * Wraps cmdlet bodies so that every exception becomes a PowerShell ErrorRecord with a catalog
 * code, a category and a formatted message. Each ExecuteWithGlobalHandling call checks its
 * arguments and stores the cmdlet in static state. It then sets the verbose flag, adds a
 * process-wide unhandled-exception handler on the first call only, and runs the delegate. When
 * conversion fails, the error's code and message come from a structured ErrorInstance parsed from
 * the exception message. Otherwise they come from mapping the exception type to a catalog code.
 * The static fields are shared by all cmdlets in the process and hold values from the most recent
 * call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.Management.Automation;
using IXVEVO.PlatformCertificate.Validation.Commons.Configuration;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Services;
using IXVEVO.PlatformCertificate.Validation.Collector.Exceptions;
using IXVEVO.PlatformCertificate.Validation.Epsc.Services;
using IXVEVO.PlatformCertificate.Validation.Parser.Services;
using IXVEVO.PlatformCertificate.Validation.Validator.Services;
using IXVEVO.PlatformCertificate.Validation.Validator.Models;
using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Services;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;
using IXVEVO.PlatformCertificate.Validation.Commons.Services;
using IXVEVO.PlatformCertificate.Validation.Validator.Models.Views;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.Views;
using Serilog;

namespace IXVEVO.PlatformCertificate.Validation.PowerShell.Utilities
{
    public static class PowerShellUtility
    {
        /// <summary>
        /// Both fallbacks are read from the catalog once, when the type is initialized.
        /// </summary>
        private static readonly string FallbackCode = ErrorCatalog.GetCode(ErrorCodes.UnknownError);
        private static readonly string FallbackMessage = ErrorCatalog.GetMessage(ErrorCodes.UnknownError);

        /// <summary>
        /// This field is overwritten on each call and is not cleared after the action finishes. The
        /// AppDomain handler reports to whichever cmdlet was set last.
        /// </summary>
        private static PSCmdlet? _currentCmdlet;
        /// <summary>
        /// This flag keeps the handler from being attached more than once.
        /// </summary>
        private static bool _isHandlerRegistered;
        private static bool _verboseMode;

        public static void SetCurrentCmdlet(PSCmdlet cmdlet)
        {
            _currentCmdlet = cmdlet;
        }

        public static void RegisterAppDomainExceptionHandler(bool verboseMode = false)
        {
            // The verbose flag is updated before the early return, so it follows the latest call
            // even after the handler is registered.
            _verboseMode = verboseMode;

            if (_isHandlerRegistered)
            {
                return;
            }

            // The handler is attached to CurrentDomain, so it sees unhandled exceptions from any
            // thread in the process.
            AppDomain.CurrentDomain.UnhandledException += HandleUnhandledException;
            _isHandlerRegistered = true;
        }

        public static void ExecuteWithGlobalHandling(Action action, PSCmdlet cmdlet, bool? isVerbose = null)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            if (cmdlet == null)
            {
                throw new ArgumentNullException(nameof(cmdlet));
            }

            SetCurrentCmdlet(cmdlet);
            // When isVerbose is null, the flag is derived from the cmdlet's bound parameters.
            RegisterAppDomainExceptionHandler(isVerbose ?? IsVerbose(cmdlet.MyInvocation.BoundParameters));

            try
            {
                action();
            }
            catch (Exception ex)
            {
                // The exception is reported as a non-terminating error and swallowed, so the
                // calling cmdlet returns normally.
                WriteError(ex, cmdlet);
            }
        }

        public static T ExecuteWithGlobalHandling<T>(Func<T> func, PSCmdlet cmdlet, bool? isVerbose = null)
        {
            if (func == null)
            {
                throw new ArgumentNullException(nameof(func));
            }

            if (cmdlet == null)
            {
                throw new ArgumentNullException(nameof(cmdlet));
            }

            SetCurrentCmdlet(cmdlet);
            RegisterAppDomainExceptionHandler(isVerbose ?? IsVerbose(cmdlet.MyInvocation.BoundParameters));

            try
            {
                return func();
            }
            catch (Exception ex)
            {
                WriteError(ex, cmdlet);
                // On failure the caller receives default(T), for example null for reference types
                // or 0 for int. The error stream is the only sign of failure.
                return default!;
            }
        }

        private static void WriteError(Exception exception, PSCmdlet cmdlet)
        {
            var errorInstance = CreateErrorInstanceFromException(exception);

            // Despite its name, this variable holds the error code. It also becomes the
            // ErrorRecord's errorId.
            var message = !string.IsNullOrWhiteSpace(errorInstance.ErrorCode)
                ? errorInstance.ErrorCode
                : FallbackCode;

            // The message is taken in this order: the ErrorInstance message, then the exception's
            // own Message, then the catalog fallback.
            var finalMessage = !string.IsNullOrWhiteSpace(errorInstance.ErrorMessage)
                ? errorInstance.ErrorMessage
                : !string.IsNullOrWhiteSpace(exception.Message)
                    ? exception.Message
                    : FallbackMessage;

            // For example, code C with message "M" yields "Error C: M".
            var formattedError = $"Error {message}: {finalMessage}";

            // ErrorDetails replaces the text shown to the user, while the original exception stays
            // attached to the record.
            var errorRecord = new ErrorRecord(
                exception,
                message!,
                GetErrorCategory(exception),
                cmdlet
            )
            {
                ErrorDetails = new ErrorDetails(formattedError)
            };

            cmdlet.WriteError(errorRecord);

            // With verbose on, stack traces are written, but only for the exception and its first
            // inner exception. Deeper inner exceptions are not written.
            if (_verboseMode)
            {
                if (!string.IsNullOrWhiteSpace(exception.StackTrace))
                {
                    cmdlet.WriteVerbose($"StackTrace: {exception.StackTrace}");
                }

                if (exception.InnerException != null)
                {
                    cmdlet.WriteVerbose($"InnerException: {exception.InnerException.Message}");

                    if (!string.IsNullOrWhiteSpace(exception.InnerException.StackTrace))
                    {
                        cmdlet.WriteVerbose($"InnerException StackTrace: {exception.InnerException.StackTrace}");
                    }
                }
            }
        }

        private static ErrorInstance CreateErrorInstanceFromException(Exception ex)
        {
            try
            {
                // A message that fails to parse, parses to null, or has a blank code falls through
                // to type-based mapping.
                var parsedError = ErrorInstance.FromJson(ex.Message);
                if (parsedError != null && !string.IsNullOrWhiteSpace(parsedError.ErrorCode))
                {
                    return parsedError;
                }
            }
            catch
            {
                // Not a structured error; fall back to mapping by exception type below.
            }

            // The same mapped code supplies both the catalog code and, when ex.Message is blank,
            // the catalog message.
            var mappedCode = MapExceptionToCode(ex);
            var code = ErrorCatalog.GetCode(mappedCode);
            var message = !string.IsNullOrWhiteSpace(ex.Message) ? ex.Message : ErrorCatalog.GetMessage(mappedCode);
            return new ErrorInstance(code, message);
        }

        /// <summary>
        /// Maps an exception to its catalog ErrorCode, falling back to the
        /// unexpected-error code for anything not explicitly matched.
        /// </summary>
        private static ErrorCodes MapExceptionToCode(Exception ex)
        {
            switch (ex)
            {
                // Custom exceptions carry a numeric code that is cast to the enum. Cases are
                // tested top to bottom, and the first match wins.
                case OssAuthenticationException e: return (ErrorCodes)e.ErrorCode;
                case OssApiException e: return (ErrorCodes)e.ErrorCode;
                case DeviceDataException e: return (ErrorCodes)e.ErrorCode;
                case TpmException e: return (ErrorCodes)e.ErrorCode;
                case CertificateParserException e: return (ErrorCodes)e.ErrorCode;
                case TpmCredentialValidationException e: return (ErrorCodes)e.ErrorCode;
                // Win32Exception maps to an integration-error code here but to the
                // ResourceUnavailable category in GetErrorCategory.
                case UnauthorizedAccessException: return ErrorCodes.UnauthorizedAccess;
                case Win32Exception: return ErrorCodes.LibraryOrApiIntegrationError;
                default:
                    // The type is matched by its full name string rather than by a type pattern.
                    if (ex.GetType().FullName == "Tpm2Lib.TpmException")
                    {
                        return ErrorCodes.TpmOperationError;
                    }

                    return ErrorCodes.UnknownError;
            }
        }

        private static ErrorCategory GetErrorCategory(Exception ex)
        {
            // Arms are tried in order. Derived types come before their bases, such as
            // ArgumentNullException before ArgumentException and FileNotFoundException before
            // IOException, so each gets its own category.
            return ex switch
            {
                OssAuthenticationException => ErrorCategory.AuthenticationError,
                OssApiException => ErrorCategory.ConnectionError,
                DeviceDataException => ErrorCategory.ResourceUnavailable,
                CertificateParserException => ErrorCategory.ParserError,
                TpmCredentialValidationException => ErrorCategory.SecurityError,
                UnauthorizedAccessException => ErrorCategory.PermissionDenied,
                TpmException => ErrorCategory.DeviceError,
                _ when ex.GetType().FullName == "Tpm2Lib.TpmException" => ErrorCategory.DeviceError,
                System.Security.Cryptography.CryptographicException => ErrorCategory.SecurityError,
                InvalidOperationException => ErrorCategory.InvalidOperation,
                System.Management.ManagementException => ErrorCategory.ResourceUnavailable,
                CertificateDownloadException => ErrorCategory.ParserError,
                EpscCertificatesException => ErrorCategory.InvalidData,
                EpscBootlogEvidenceException => ErrorCategory.InvalidData,
                EpscBootlogEvidenceValidationException => ErrorCategory.InvalidResult,
                PlatformCertificateException => ErrorCategory.InvalidData,
                IXVEVO.PlatformCertificate.Validation.Commons.Exceptions.ConfigurationException => ErrorCategory.InvalidOperation,
                ParameterBindingException => ErrorCategory.InvalidArgument,
                System.Configuration.ConfigurationErrorsException => ErrorCategory.InvalidOperation,
                System.ComponentModel.Win32Exception => ErrorCategory.ResourceUnavailable,
                ArgumentNullException => ErrorCategory.InvalidArgument,
                ArgumentException => ErrorCategory.InvalidArgument,
                FileNotFoundException => ErrorCategory.ObjectNotFound,
                IOException => ErrorCategory.WriteError,
                _ => ErrorCategory.NotSpecified,
            };
        }

        private static void HandleUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The error is written only when the event carries an Exception and some cmdlet has
            // been recorded.
            if (e.ExceptionObject is Exception ex && _currentCmdlet != null)
            {
                WriteError(ex, _currentCmdlet);
            }

            // This line runs on every unhandled exception, whether or not a cmdlet was available.
            Log.Error("Unhandled exception bubbled to AppDomain in PowerShell cmdlet.");
        }

        public static bool IsVerbose(Dictionary<string, object> parameters)
        {
            // Only the key's presence is checked, not its value, so -Verbose:$false also counts as
            // verbose.
            return parameters.ContainsKey("verbose") || parameters.ContainsKey("Verbose");
        }
    }
}
