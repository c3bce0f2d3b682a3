using System.Diagnostics.CodeAnalysis;
using IXVEVO.PlatformCertificate.Certificate.Creator.Extensions;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG
{
    /// <remarks>
    /// This value corresponds to the Type Definition of TCG_PlatformAttributeCertSeq from the TCG v2.0 Platform Attribute Certificate Profile   
    /// {  
    ///     id-tcg-at-tcg-at-tcgPlatformCertificateType OBJECT IDENTIFIER ::= {id-tcg-at 1}  
    ///     TCG_PlatformCertificateType ::= INTEGER 
    /// }  
    /// </remarks> 
    [ExcludeFromCodeCoverage]
    internal class TcgCertificateType : Asn1Encodable
    {
        private readonly DerObjectIdentifier _platformType;
        public enum Enumerated
        {
            [System.ComponentModel.Description("2.23.133.8.2")]
            RootPlatformCert,
            [System.ComponentModel.Description("2.23.133.8.5")]
            Delta
        }
        /// <summary>
        /// The Description attribute holds the OID for each value; the enum name is never encoded.
        /// </summary>
        public TcgCertificateType(Enumerated certificateType)
        {
            _platformType = new DerObjectIdentifier(certificateType.GetDescription());
        }

        /// <summary>
        /// Convert to the asn.1 object
        /// </summary>
        public override Asn1Object ToAsn1Object()
        {
            // Encoded as a SEQUENCE that wraps the single type OID.
            Asn1EncodableVector seq = new Asn1EncodableVector();
            seq.Add(_platformType);
            return new DerSequence(seq);
        }
    }
}
