using IXVEVO.PlatformCertificate.TCG.Commons.Constant;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.TCG.Commons.Models.ObjectIdentifier
{
    /// <summary>
    /// The registry that defines a component class value, encoded as its OBJECT IDENTIFIER.
    /// </summary>
    public class ComponentClassRegistry : Asn1Encodable
    {
        /// <summary>
        /// TCGreg names the registry as a certificate states it; IEEE_1275 names the class values
        /// this program gives components it reads from the device. Both use the TCG component class
        /// values, so both encode tcg-registry-componentClass-tcg.
        /// </summary>
        public enum Enumerated
        {
            TCGreg,
            IEEE_1275
        }

        public Enumerated Registry { get; init; }

        public ComponentClassRegistry(Enumerated registry)
        {
            Registry = registry;
        }

        /// <inheritdoc/>
        public override Asn1Object ToAsn1Object()
        {
            return TcgObjectIdentifiers.TcgRegistryComponentClassTcg;
        }
    }
}
