using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace IXVEVO.PlatformCertificate.Validation.Parser.Models;

/// <summary>
/// Contains certificates extracted from a CAB file with intermediate/root separation.
/// </summary>
public class CabFileCertificates
{
    /// <summary>
    /// Gets or sets the intermediate CA certificates (all intermediate and end-entity certificates for validation).
    /// </summary>
    public IEnumerable<X509Certificate2> IntermediateCertificates { get; set; } = [];

    /// <summary>
    /// Gets or sets the root CA certificates (just root certificates for chain extension).
    /// </summary>
    public IEnumerable<X509Certificate2> RootCertificates { get; set; } = [];
}
