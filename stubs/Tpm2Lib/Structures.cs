// Stand-in for Tpm2Lib's TPM structures: the classes, fields and constructors the collector (Validation.Collector)
// uses. Each marshals itself in the TPM 2.0 wire format; equality compares that encoding.
namespace Tpm2Lib
{
    public interface IPublicIdUnion { }
    public interface IPublicParmsUnion { }
    public interface IAsymSchemeUnion { }
    public interface ISigSchemeUnion { }
    public interface ISignatureUnion { }
    public interface ICapabilitiesUnion { }
    public interface IAttestUnion { }

    public abstract class TpmStructureBase
    {
        internal abstract void ToTpm(Marshaller m);

        public byte[] GetTpmRepresentation()
        {
            var m = new Marshaller();
            ToTpm(m);
            return m.GetBytes();
        }

        public override bool Equals(object obj) =>
            obj is TpmStructureBase other && GetType() == other.GetType() &&
            GetTpmRepresentation().AsSpan().SequenceEqual(other.GetTpmRepresentation());

        public override int GetHashCode() => Convert.ToHexString(GetTpmRepresentation()).GetHashCode();
    }

    public class TpmHandle : TpmStructureBase
    {
        public uint handle;

        public TpmHandle() : this((uint)TpmRh.Null) { }
        public TpmHandle(uint handle) { this.handle = handle; }
        public TpmHandle(TpmHandle other) : this(other.handle) { }

        public static TpmHandle RhOwner => new TpmHandle((uint)TpmRh.Owner);
        public static implicit operator TpmHandle(TpmRh rh) => new TpmHandle((uint)rh);

        internal override void ToTpm(Marshaller m) => m.PutUInt(handle);
    }

    public class SymDefObject : TpmStructureBase
    {
        public TpmAlgId algorithm = TpmAlgId.Null;
        public ushort keyBits;
        public TpmAlgId mode;

        public SymDefObject() { }
        public SymDefObject(TpmAlgId algorithm, ushort keyBits, TpmAlgId mode)
        {
            this.algorithm = algorithm; this.keyBits = keyBits; this.mode = mode;
        }

        internal override void ToTpm(Marshaller m)
        {
            m.PutUShort((ushort)algorithm);
            if (algorithm == TpmAlgId.Null) return;
            m.PutUShort(keyBits);
            m.PutUShort((ushort)mode);
        }
    }

    /// <summary>A symmetric definition; the default one is TPM_ALG_NULL.</summary>
    public class SymDef : SymDefObject { }

    public class NullAsymScheme : TpmStructureBase, IAsymSchemeUnion
    {
        internal override void ToTpm(Marshaller m) => m.PutUShort((ushort)TpmAlgId.Null);
    }

    public class NullKdfScheme : TpmStructureBase
    {
        internal override void ToTpm(Marshaller m) => m.PutUShort((ushort)TpmAlgId.Null);
    }

    public class SchemeEcdsa : TpmStructureBase, IAsymSchemeUnion, ISigSchemeUnion
    {
        public TpmAlgId hashAlg;
        public SchemeEcdsa(TpmAlgId hashAlg) { this.hashAlg = hashAlg; }
        internal override void ToTpm(Marshaller m) { m.PutUShort((ushort)TpmAlgId.Ecdsa); m.PutUShort((ushort)hashAlg); }
    }

    public class SchemeEcdh : TpmStructureBase, IAsymSchemeUnion
    {
        public TpmAlgId hashAlg;
        public SchemeEcdh(TpmAlgId hashAlg) { this.hashAlg = hashAlg; }
        internal override void ToTpm(Marshaller m) { m.PutUShort((ushort)TpmAlgId.Ecdh); m.PutUShort((ushort)hashAlg); }
    }

    public class RsaParms : TpmStructureBase, IPublicParmsUnion
    {
        public SymDefObject symmetric;
        public IAsymSchemeUnion scheme;
        public ushort keyBits;
        public uint exponent;

        public RsaParms(SymDefObject symmetric, IAsymSchemeUnion scheme, ushort keyBits, uint exponent)
        {
            this.symmetric = symmetric; this.scheme = scheme; this.keyBits = keyBits; this.exponent = exponent;
        }

        internal override void ToTpm(Marshaller m)
        {
            m.PutStruct(symmetric); m.PutStruct(scheme); m.PutUShort(keyBits); m.PutUInt(exponent);
        }
    }

    public class EccParms : TpmStructureBase, IPublicParmsUnion
    {
        public SymDefObject symmetric;
        public IAsymSchemeUnion scheme;
        public EccCurve curveID;
        public NullKdfScheme kdf;

        public EccParms(SymDefObject symmetric, IAsymSchemeUnion scheme, EccCurve curveID, NullKdfScheme kdf)
        {
            this.symmetric = symmetric; this.scheme = scheme; this.curveID = curveID; this.kdf = kdf;
        }

        internal override void ToTpm(Marshaller m)
        {
            m.PutStruct(symmetric); m.PutStruct(scheme); m.PutUShort((ushort)curveID); m.PutStruct(kdf);
        }
    }

    public class EccPoint : TpmStructureBase, IPublicIdUnion
    {
        public byte[] x;
        public byte[] y;
        public EccPoint(byte[] x, byte[] y) { this.x = x; this.y = y; }
        internal override void ToTpm(Marshaller m) { m.Put2B(x); m.Put2B(y); }
    }

    public class Tpm2bPublicKeyRsa : TpmStructureBase, IPublicIdUnion
    {
        public byte[] buffer;
        public Tpm2bPublicKeyRsa(byte[] buffer) { this.buffer = buffer; }
        internal override void ToTpm(Marshaller m) => m.Put2B(buffer);
    }

    public class SignatureEcdsa : TpmStructureBase, ISignatureUnion
    {
        public TpmAlgId hash;
        public byte[] signatureR;
        public byte[] signatureS;

        public SignatureEcdsa(TpmAlgId hash, byte[] signatureR, byte[] signatureS)
        {
            this.hash = hash; this.signatureR = signatureR; this.signatureS = signatureS;
        }

        internal override void ToTpm(Marshaller m)
        {
            m.PutUShort((ushort)TpmAlgId.Ecdsa); m.PutUShort((ushort)hash); m.Put2B(signatureR); m.Put2B(signatureS);
        }
    }

    public class NvPublic : TpmStructureBase
    {
        public TpmHandle nvIndex;
        public TpmAlgId nameAlg;
        public ushort dataSize;

        public NvPublic(TpmHandle nvIndex, TpmAlgId nameAlg, ushort dataSize)
        {
            this.nvIndex = nvIndex; this.nameAlg = nameAlg; this.dataSize = dataSize;
        }

        /// <summary>Index, name algorithm, no attributes, empty policy, size.</summary>
        internal override void ToTpm(Marshaller m)
        {
            // The stub keeps no attributes or authPolicy, so the encoding always has zero
            // attributes and an empty policy; Tpm2Lib's NvPublic carries both fields.
            m.PutStruct(nvIndex); m.PutUShort((ushort)nameAlg); m.PutUInt(0); m.Put2B(null); m.PutUShort(dataSize);
        }
    }

    public class CertifyInfo : TpmStructureBase, IAttestUnion
    {
        public byte[] name;
        public byte[] qualifiedName;
        public CertifyInfo(byte[] name, byte[] qualifiedName) { this.name = name; this.qualifiedName = qualifiedName; }
        internal override void ToTpm(Marshaller m) { m.Put2B(name); m.Put2B(qualifiedName); }
    }

    /// <summary>TPMS_ATTEST; only the certify form is produced and read back.</summary>
    public class Attest : TpmStructureBase
    {
        public Generated magic = Generated.Value;
        public TpmSt type;
        public byte[] qualifiedSigner;
        public byte[] extraData;
        public ulong clock;
        public uint resetCount;
        public uint restartCount;
        public byte safe;
        public ulong firmwareVersion;
        public IAttestUnion attested;

        internal override void ToTpm(Marshaller m)
        {
            m.PutUInt((uint)magic); m.PutUShort((ushort)type); m.Put2B(qualifiedSigner); m.Put2B(extraData);
            m.PutULong(clock); m.PutUInt(resetCount); m.PutUInt(restartCount); m.PutByte(safe);
            m.PutULong(firmwareVersion); m.PutStruct(attested);
        }

        internal static Attest FromTpm(Marshaller m)
        {
            var a = new Attest
            {
                magic = (Generated)m.GetUInt(), type = (TpmSt)m.GetUShort(), qualifiedSigner = m.Get2B(),
                extraData = m.Get2B(), clock = m.GetULong(), resetCount = m.GetUInt(), restartCount = m.GetUInt(),
                safe = m.GetByte(), firmwareVersion = m.GetULong()
            };
            // Any attestation type other than certify throws here, whereas Tpm2Lib's Attest reads
            // every TPMS_ATTEST form.
            if (a.type != TpmSt.AttestCertify) throw new TpmException($"Attest type {a.type} is not supported");
            a.attested = new CertifyInfo(m.Get2B(), m.Get2B());
            return a;
        }
    }

    public class SensitiveCreate
    {
        public byte[] userAuth;
        public byte[] data;
        public SensitiveCreate(byte[] userAuth, byte[] data) { this.userAuth = userAuth; this.data = data; }
    }

    public class IdObject
    {
        public byte[] integrityHMAC;
        public byte[] encIdentity;
    }

    public class Tpm2bDigest
    {
        public byte[] buffer;
        public Tpm2bDigest(byte[] buffer) { this.buffer = buffer; }
    }

    public class AlgProperty
    {
        public TpmAlgId alg;
        public AlgProperty(TpmAlgId alg) { this.alg = alg; }
        public override string ToString() => alg.ToString();
    }

    public class AlgPropertyArray : ICapabilitiesUnion
    {
        public AlgProperty[] algProperties;
        public AlgPropertyArray(AlgProperty[] algProperties) { this.algProperties = algProperties; }
    }

    public class HandleArray : ICapabilitiesUnion
    {
        public TpmHandle[] handle;
        public HandleArray(TpmHandle[] handle) { this.handle = handle; }
    }

    public static class Globs
    {
        public static bool ArraysAreEqual(byte[] a, byte[] b) =>
            a == b || (a != null && b != null && a.AsSpan().SequenceEqual(b));
    }

    /// <summary>An error the TPM (or the simulator standing in for it) reports.</summary>
    public class TpmException : Exception
    {
        public TpmException(string message) : base(message) { }
    }
}
