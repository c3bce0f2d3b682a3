/*
 * Supplies the device's endorsement key certificate and tests whether an attribute certificate's
 * holder names that certificate. The DER bytes are read from the TPM once through ITpmService,
 * cached, and handed out as copies. The holder check builds an issuer-and-serial holder from those
 * bytes and compares it with the given one.
 */
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Utilities;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;

using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.X509;

using System.Security.Cryptography.X509Certificates;

namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Services
{
    /// <summary>
    /// EK Cert Source: https://trustedcomputinggroup.org/wp-content/uploads/TCG_IWG_EndorsementKeyCertificateProfile_v2.0_r15_10feb2021-1.pdf
    /// </summary>
    public class EndorsementCertificateService : IEndorsementCertificateService
    {
        private readonly ITpmService _tpmService;
        private byte[] _cachedEkCert;
        private readonly object _cachedEkCertLock;
        /// <summary>
        /// A null argument falls back to a new TpmService, so tests can inject a substitute while
        /// normal callers pass nothing.
        /// </summary>
        public EndorsementCertificateService(ITpmService tpmService = null)
        {
            _tpmService = tpmService ?? new TpmService();
            _cachedEkCertLock = new object();
        }

        /// <summary>
        /// Double-checked locking: the unlocked read skips the lock once the cache is filled, and
        /// the second null test inside the lock stops concurrent first callers from each reading
        /// the NV index. Every caller gets a clone, so changes to a returned array never reach the
        /// cache.
        /// </summary>
        public byte[] LoadEndorsementCertificateFromTpm()
        {
            if (_cachedEkCert != null)
            {
                return (byte[])_cachedEkCert.Clone();
            }

            lock (_cachedEkCertLock)
            {
                if (_cachedEkCert == null)
                {
                    _cachedEkCert = _tpmService.LoadEndorsementCertificateFromNvIndex();
                }
                return (byte[])_cachedEkCert.Clone();
            }
        }

        public bool IsCertificateHolderFromDevice(AttributeCertificateHolder certificateHolder)
        {
            AttributeCertificateHolder endorsementKeyHolder = GetEndorsementKeyHolder();

            return certificateHolder.Equals(endorsementKeyHolder);
        }

        private AttributeCertificateHolder GetEndorsementKeyHolder()
        {
            byte[] tpmEkCert = LoadEndorsementCertificateFromTpm();

            var certificate = new X509Certificate2(tpmEkCert);
            var name      = new X509CertificateParser().ReadCertificate(tpmEkCert).IssuerDN;
            // SerialNumber is the big-endian hex string of the serial, turned back into bytes for
            // the BouncyCastle integer; the issuer name comes from a BouncyCastle parse of the
            // same bytes.
            var serial    = new BigInteger(StringUtility.FromHexString(certificate.SerialNumber));

            return new AttributeCertificateHolder(name, serial);
        }
    }
}
