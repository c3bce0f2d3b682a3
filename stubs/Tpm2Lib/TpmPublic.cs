// Stand-in for Tpm2Lib's TpmPublic and TpmHash: the public area of a TPM key, its name, the
// credential protection for an EK (TPM 2.0 Part 1, "Protected Storage" / MakeCredential) and the
// signature check, done with real cryptography in TpmCrypto.
namespace Tpm2Lib
{
    public class TpmPublic : TpmStructureBase
    {
        public TpmAlgId type = TpmAlgId.Null;
        public TpmAlgId nameAlg = TpmAlgId.Null;
        public ObjectAttr objectAttributes;
        public byte[] authPolicy = Array.Empty<byte>();
        public IPublicParmsUnion parameters;
        public IPublicIdUnion unique;

        public TpmPublic() { }

        public TpmPublic(TpmAlgId nameAlg, ObjectAttr objectAttributes, byte[] authPolicy,
            IPublicParmsUnion parameters, IPublicIdUnion unique)
        {
            type = parameters is EccParms ? TpmAlgId.Ecc : TpmAlgId.Rsa;
            this.nameAlg = nameAlg;
            this.objectAttributes = objectAttributes;
            this.authPolicy = authPolicy ?? Array.Empty<byte>();
            this.parameters = parameters;
            this.unique = unique;
        }

        /// <summary>nameAlg followed by the nameAlg digest of this public area.</summary>
        public byte[] GetName() => TpmCrypto.Name(nameAlg, GetTpmRepresentation());

        /// <summary>
        /// Protects <paramref name="secret"/> for the object named <paramref name="activatedName"/>,
        /// so that only the TPM holding this (EK) key can recover it with ActivateCredential.
        /// </summary>
        public IdObject CreateActivationCredentials(byte[] secret, byte[] activatedName, out byte[] encSecret) =>
            TpmCrypto.Protect(this, secret, activatedName, out encSecret);

        public bool VerifySignatureOverHash(byte[] digest, ISignatureUnion signature) =>
            TpmCrypto.VerifyEcdsa(this, digest, signature);

        internal override void ToTpm(Marshaller m)
        {
            m.PutUShort((ushort)type);
            m.PutUShort((ushort)nameAlg);
            m.PutUInt((uint)objectAttributes);
            m.Put2B(authPolicy);
            m.PutStruct(parameters);
            m.PutStruct(unique);
        }
    }

    public class TpmHash
    {
        public byte[] HashData;

        public static TpmHash FromData(TpmAlgId hashAlg, byte[] data) =>
            new TpmHash { HashData = TpmCrypto.Hash(hashAlg, data) };

        public static implicit operator byte[](TpmHash hash) => hash.HashData;
    }
}
