/*
 * Pairs a name, empty by default, with an X509 certificate, null by default.
 */
using System.Security.Cryptography.X509Certificates;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Models.Views
{
    public class EpscCertificatesView
    {
        public string Name { get; set; } = string.Empty;

        public X509Certificate2? Certificate { get; set; }
    }
}
