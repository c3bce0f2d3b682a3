/*
 * Immutable record of one device's download attempt, identified by serial number, product number
 * and purchase order, with its success flag and an optional error message.
 */
namespace IXVEVO.PlatformCertificate.Validation.Validator.Models
{
    public class DeviceDownloadResult
    {
        public DeviceDownloadResult(string serialNumber, string productNumber, string purchaseOrder,bool isSuccess, string? errorMessage = null)
        {
            SerialNumber = serialNumber;
            ProductNumber = productNumber;
            PurchaseOrder = purchaseOrder;
            IsSuccess = isSuccess;
            ErrorMessage = errorMessage;
        }

        public string SerialNumber { get; }
        public string ProductNumber { get; }
        public string PurchaseOrder { get; }
        public bool IsSuccess { get; }
        public string? ErrorMessage { get; }
    }
}
