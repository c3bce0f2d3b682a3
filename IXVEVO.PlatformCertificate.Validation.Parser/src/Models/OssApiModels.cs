using System.Runtime.Serialization;

namespace IXVEVO.PlatformCertificate.Validation.Parser.Models;

/// <summary>
/// Represents the base request for OSS Certificate Request operations.
/// </summary>
[DataContract]
public abstract class OssRequestPayload;

/// <summary>
/// Represents a request payload for OSS Certificate Request Serial API call.
/// </summary>
[DataContract]
public class PlatformCertRequestSerial : OssRequestPayload
{

    /// <summary>
    /// Gets or sets the array of serials.
    /// </summary>
    [DataMember(Name = "serials")]
    public PlatformCertRequestSerials[] Serials { get; set; }
}

/// <summary>
/// Represents a request payload for OSS Certificate Request Purchase Order API call.
/// </summary>
[DataContract]
public class PlatformCertRequestPO : OssRequestPayload
{

    /// <summary>
    /// Gets or sets the purchase order.
    /// </summary>
    [DataMember(Name = "po")]
    public string PurchaseOrder { get; set; }
}

/// <summary>
/// Represents a serial and product number pair sent to the OSS signing service.
/// </summary>
[DataContract]
public class PlatformCertRequestSerials
{
    /// <summary>
    /// Gets or sets the serial number.
    /// </summary>
    [DataMember(Name = "serialNumber")]
    public string SerialNumber { get; set; }

    /// <summary>
    /// Gets or sets the product number.
    /// </summary>
    [DataMember(Name = "productNumber")]
    public string ProductNumber { get; set; }
}

/// <summary>
/// Represents a custom object returned from OSS over HTTPS.
/// </summary>
[DataContract]
public class OssApiResponse
{
    /// <summary>
    /// Gets or sets the response data.
    /// </summary>
    [DataMember(Name = "data")]
    public CertificateInfo[] Data { get; set; }
}

/// <summary>
/// Represents certificate information returned from OSS over HTTPS.
/// </summary>
[DataContract]
public class CertificateInfo
{
    /// <summary>
    /// Gets or sets the serial number.
    /// </summary>
    [DataMember(Name = "serialNumber")]
    public string SerialNumber { get; set; }

    /// <summary>
    /// Gets or sets the product number.
    /// </summary>
    [DataMember(Name = "productNumber")]
    public string ProductNumber { get; set; }

    /// <summary>
    /// Gets or sets the certificate status.
    /// </summary>
    [DataMember(Name = "status")]
    public string Status { get; set; }

    /// <summary>
    /// Gets or sets the certificate package.
    /// </summary>
    [DataMember(Name = "certificatePackage")]
    public string CertificatePackage { get; set; }
}

/// <summary>
/// Represents OSS device identification.
/// </summary>
public class OssDeviceData
{
    /// <summary>
    /// Gets or sets the serial number.
    /// </summary>
    public string SerialNumber { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the product number.
    /// </summary>
    public string ProductNumber { get; set; } = string.Empty;
}
