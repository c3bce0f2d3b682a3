// WMI stand-in (System.Management): WMI's failure, with its WBEM status code.
namespace System.Management;

public class ManagementException : SystemException
{
    public ManagementException(string message)
        : base(message)
    {
    }

    public ManagementException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    internal ManagementException(ManagementStatus errorCode, string message)
        : base(message)
    {
        ErrorCode = errorCode;
    }

    public ManagementStatus ErrorCode { get; }
}

/// <summary>The WBEM_E_* codes that the stand-in reports.</summary>
public enum ManagementStatus
{
    NotFound = unchecked((int)0x80041002),
    InvalidNamespace = unchecked((int)0x8004100E),
    InvalidClass = unchecked((int)0x80041010),
    InvalidQuery = unchecked((int)0x80041017),
    InvalidMethod = unchecked((int)0x80041055)
}
