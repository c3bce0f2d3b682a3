using System.Collections.Generic;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X9;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Constant
{
    /// <summary>
    /// Names of the signature algorithms a platform certificate may be signed with.
    /// </summary>
    public static class SignatureAlgorithms
    {
        /// <summary>
        /// Signature algorithm OID to its name.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, string> SignatureAlgorithmsDict = new Dictionary<string, string>
        {
            { PkcsObjectIdentifiers.Sha1WithRsaEncryption.Id, "SHA1withRSA" },
            { PkcsObjectIdentifiers.Sha224WithRsaEncryption.Id, "SHA224withRSA" },
            { PkcsObjectIdentifiers.Sha256WithRsaEncryption.Id, "SHA256withRSA" },
            { PkcsObjectIdentifiers.Sha384WithRsaEncryption.Id, "SHA384withRSA" },
            { PkcsObjectIdentifiers.Sha512WithRsaEncryption.Id, "SHA512withRSA" },
            { PkcsObjectIdentifiers.IdRsassaPss.Id, "RSASSA-PSS" },
            { X9ObjectIdentifiers.ECDsaWithSha1.Id, "SHA1withECDSA" },
            { X9ObjectIdentifiers.ECDsaWithSha224.Id, "SHA224withECDSA" },
            { X9ObjectIdentifiers.ECDsaWithSha256.Id, "SHA256withECDSA" },
            { X9ObjectIdentifiers.ECDsaWithSha384.Id, "SHA384withECDSA" },
            { X9ObjectIdentifiers.ECDsaWithSha512.Id, "SHA512withECDSA" },
        };
    }
}
