/*
 * Display form of a named certificate: the factory copies the name and six certificate fields into
 * an anonymous object, held as dynamic because anonymous types have no nameable type.
 */
namespace IXVEVO.PlatformCertificate.Validation.Commons.Models.Views
{
    public class EpscCertificatesCliView
    {
        public string Name { get; set; } = string.Empty;

        public dynamic? Certificate { get; set; }

        public static EpscCertificatesCliView FromEpscCertificatesView(EpscCertificatesView epscView)
        {
            // Certificate must be set on the source view; the null-forgiving operators only
            // silence warnings, so a null Certificate throws here.
            return new EpscCertificatesCliView
            {
                Name = epscView.Name,
                Certificate = new
                {
                    Subject = epscView.Certificate!.Subject,
                    Issuer = epscView.Certificate!.Issuer,
                    SerialNumber = epscView.Certificate!.SerialNumber,
                    Thumbprint = epscView.Certificate!.Thumbprint,
                    NotBefore = epscView.Certificate!.NotBefore,
                    NotAfter = epscView.Certificate!.NotAfter
                }
            };
        }
    }
}
