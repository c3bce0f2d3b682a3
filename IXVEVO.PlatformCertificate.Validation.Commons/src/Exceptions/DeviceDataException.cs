/*
 * Defines the exception for failed device data lookups. Any constructor given no code uses
 * WMIOperationError, and the parameterless one also takes its message from the catalog.
 * Win32DataUnavailable names the missing data type in the message.
 */
using System;
using System.Runtime.Serialization;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Exceptions
{
    [Serializable]
    public class DeviceDataException : PlatformCertificateException
    {
        public DeviceDataException()
            : base((int)ErrorCodes.WMIOperationError,
                  ErrorCatalog.GetMessage(ErrorCodes.WMIOperationError))
        {
        }

        public DeviceDataException(string message)
            : base((int)ErrorCodes.WMIOperationError, message)
        {
        }

        public DeviceDataException(int errorCode, string message)
            : base(errorCode, message)
        {
        }

        public DeviceDataException(string message, Exception innerException)
            : base((int)ErrorCodes.WMIOperationError, message, innerException)
        {
        }

        public DeviceDataException(int errorCode, string message, Exception innerException)
            : base(errorCode, message, innerException)
        {
        }

        protected DeviceDataException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }

        public static DeviceDataException Win32DataUnavailable(string dataType)
        {
            // The one-argument constructor supplies the code. For example,
            // Win32DataUnavailable("BIOS") gets code WMIOperationError and wraps the text "No
            // win32 data for BIOS".
            return new DeviceDataException(CreateErrorInstanceMessage(ErrorCodes.WMIOperationError, $"No win32 data for {dataType}"));
        }
    }
}
