// Part of the Tpm2Lib stand-in: the cryptography of the simulated TPM (TPM 2.0 Part 1: KDFa,
// KDFe, object names, ECDSA, and the ECC credential protection used by MakeCredential and
// ActivateCredential). Hashes, HMAC and AES come from .NET, the curve arithmetic from BouncyCastle.
using System.Buffers.Binary;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities;
using ECPoint = Org.BouncyCastle.Math.EC.ECPoint;

namespace Tpm2Lib
{
    internal static class TpmCrypto
    {
        internal static HashAlgorithmName HashName(TpmAlgId alg) => alg switch
        {
            TpmAlgId.Sha256 => HashAlgorithmName.SHA256,
            TpmAlgId.Sha384 => HashAlgorithmName.SHA384,
            TpmAlgId.Sha512 => HashAlgorithmName.SHA512,
            _ => throw new TpmException($"TPM_RC_HASH: hash algorithm {alg} is not supported")
        };

        internal static byte[] Hash(TpmAlgId alg, params byte[][] parts)
        {
            using var hash = IncrementalHash.CreateHash(HashName(alg));
            foreach (var part in parts) hash.AppendData(part);
            return hash.GetHashAndReset();
        }

        internal static byte[] Hmac(TpmAlgId alg, byte[] key, params byte[][] parts)
        {
            using var hmac = IncrementalHash.CreateHMAC(HashName(alg), key);
            foreach (var part in parts) hmac.AppendData(part);
            return hmac.GetHashAndReset();
        }

        internal static byte[] Be32(uint value)
        {
            var bytes = new byte[4];
            BinaryPrimitives.WriteUInt32BigEndian(bytes, value);
            return bytes;
        }

        internal static byte[] Name(TpmAlgId nameAlg, byte[] publicArea)
        {
            var alg = new byte[] { (byte)((ushort)nameAlg >> 8), (byte)nameAlg };
            return alg.Concat(Hash(nameAlg, publicArea)).ToArray();
        }

        /// <summary>SP800-108 counter-mode KDF with HMAC, as TPM 2.0 Part 1 defines KDFa.</summary>
        internal static byte[] Kdfa(TpmAlgId alg, byte[] key, string label, byte[] contextU, byte[] contextV, int bits)
        {
            var output = new List<byte>();
            var labelBytes = Encoding.ASCII.GetBytes(label + "\0");
            for (uint i = 1; output.Count * 8 < bits; i++)
            {
                output.AddRange(Hmac(alg, key, Be32(i), labelBytes, contextU, contextV, Be32((uint)bits)));
            }
            return output.Take((bits + 7) / 8).ToArray();
        }

        /// <summary>SP800-56A concatenation KDF, as TPM 2.0 Part 1 defines KDFe.</summary>
        internal static byte[] Kdfe(TpmAlgId alg, byte[] z, string label, byte[] partyU, byte[] partyV, int bits)
        {
            var output = new List<byte>();
            var labelBytes = Encoding.ASCII.GetBytes(label + "\0");
            for (uint i = 1; output.Count * 8 < bits; i++)
            {
                output.AddRange(Hash(alg, Be32(i), z, labelBytes, partyU, partyV));
            }
            return output.Take((bits + 7) / 8).ToArray();
        }

        internal static ECDomainParameters Domain(EccCurve curve)
        {
            // Only the NIST P-256, P-384 and P-521 curves are known, so other curves the TPM 2.0
            // specification defines, such as BN P-256, throw TPM_RC_CURVE.
            var name = curve switch
            {
                EccCurve.NistP256 => "P-256",
                EccCurve.NistP384 => "P-384",
                EccCurve.NistP521 => "P-521",
                _ => throw new TpmException($"TPM_RC_CURVE: curve {curve} is not supported")
            };
            return new ECDomainParameters(ECNamedCurveTable.GetByName(name));
        }

        internal static int FieldBytes(ECDomainParameters domain) => (domain.Curve.FieldSize + 7) / 8;

        internal static EccPoint ToEccPoint(ECPoint point, int length) =>
            new EccPoint(BigIntegers.AsUnsignedByteArray(length, point.AffineXCoord.ToBigInteger()),
                BigIntegers.AsUnsignedByteArray(length, point.AffineYCoord.ToBigInteger()));

        internal static ECPoint ToPoint(ECDomainParameters domain, EccPoint point) =>
            domain.Curve.ValidatePoint(new BigInteger(1, point.x), new BigInteger(1, point.y));

        internal static ECDomainParameters EccDomainOf(TpmPublic key) =>
            key.parameters is EccParms parms
                ? Domain(parms.curveID)
                : throw new TpmException("TPM_RC_KEY: the simulated TPM handles ECC keys only");

        internal static SignatureEcdsa SignEcdsa(ECDomainParameters domain, BigInteger privateKey, TpmAlgId hashAlg, byte[] digest)
        {
            var signer = new ECDsaSigner(new HMacDsaKCalculator(new Sha256Digest()));
            signer.Init(true, new ECPrivateKeyParameters(privateKey, domain));
            var rs = signer.GenerateSignature(digest);
            int length = FieldBytes(domain);
            return new SignatureEcdsa(hashAlg, BigIntegers.AsUnsignedByteArray(length, rs[0]),
                BigIntegers.AsUnsignedByteArray(length, rs[1]));
        }

        internal static bool VerifyEcdsa(TpmPublic key, byte[] digest, ISignatureUnion signature)
        {
            if (signature is not SignatureEcdsa ecdsa) return false;
            var domain = EccDomainOf(key);
            var verifier = new ECDsaSigner();
            verifier.Init(false, new ECPublicKeyParameters(ToPoint(domain, (EccPoint)key.unique), domain));
            return verifier.VerifySignature(digest, new BigInteger(1, ecdsa.signatureR), new BigInteger(1, ecdsa.signatureS));
        }

        /// <summary>
        /// MakeCredential for an ECC EK: an ephemeral ECDH key agreement with the EK gives the seed;
        /// the seed gives an AES key (encIdentity) and an HMAC key (integrityHMAC over encIdentity
        /// and the activated object's name). encSecret is the ephemeral public point.
        /// </summary>
        internal static IdObject Protect(TpmPublic ek, byte[] credential, byte[] activatedName, out byte[] encSecret)
        {
            var domain = EccDomainOf(ek);
            var ephemeralKey = BigIntegers.CreateRandomInRange(BigInteger.One, domain.N.Subtract(BigInteger.One), new SecureRandom());
            var ephemeral = ToEccPoint(domain.G.Multiply(ephemeralKey).Normalize(), FieldBytes(domain));
            var z = SharedX(domain, ToPoint(domain, (EccPoint)ek.unique), ephemeralKey);
            encSecret = ephemeral.GetTpmRepresentation();

            var seed = Seed(ek, z, ephemeral.x);
            var plain = new byte[] { (byte)(credential.Length >> 8), (byte)credential.Length }.Concat(credential).ToArray();
            var encIdentity = Cfb(StorageKey(ek, seed, activatedName), plain, true);
            return new IdObject
            {
                encIdentity = encIdentity,
                integrityHMAC = Hmac(ek.nameAlg, IntegrityKey(ek, seed), encIdentity, activatedName)
            };
        }

        /// <summary>ActivateCredential: recovers the credential, or fails the integrity check.</summary>
        internal static byte[] Unprotect(TpmPublic ek, BigInteger ekPrivate, IdObject blob, byte[] encSecret, byte[] activatedName)
        {
            var domain = EccDomainOf(ek);
            var m = new Marshaller(encSecret);
            var ephemeral = new EccPoint(m.Get2B(), m.Get2B());
            var seed = Seed(ek, SharedX(domain, ToPoint(domain, ephemeral), ekPrivate), ephemeral.x);

            var expected = Hmac(ek.nameAlg, IntegrityKey(ek, seed), blob.encIdentity, activatedName);
            if (blob.integrityHMAC == null || !CryptographicOperations.FixedTimeEquals(expected, blob.integrityHMAC))
            {
                throw new TpmException("TPM_RC_INTEGRITY: the credential blob was not made for this key and object");
            }
            var plain = new Marshaller(Cfb(StorageKey(ek, seed, activatedName), blob.encIdentity, false));
            return plain.Get2B();
        }

        private static byte[] SharedX(ECDomainParameters domain, ECPoint point, BigInteger scalar) =>
            BigIntegers.AsUnsignedByteArray(FieldBytes(domain), point.Multiply(scalar).Normalize().AffineXCoord.ToBigInteger());

        private static byte[] Seed(TpmPublic ek, byte[] z, byte[] ephemeralX) =>
            Kdfe(ek.nameAlg, z, "IDENTITY", ephemeralX, ((EccPoint)ek.unique).x, HashSizeBits(ek.nameAlg));

        private static byte[] StorageKey(TpmPublic ek, byte[] seed, byte[] name)
        {
            var symmetric = ((EccParms)ek.parameters).symmetric;
            if (symmetric == null || symmetric.algorithm != TpmAlgId.Aes)
            {
                throw new TpmException("TPM_RC_SYMMETRIC: the key has no AES symmetric definition");
            }
            return Kdfa(ek.nameAlg, seed, "STORAGE", name, Array.Empty<byte>(), symmetric.keyBits);
        }

        private static byte[] IntegrityKey(TpmPublic ek, byte[] seed) =>
            Kdfa(ek.nameAlg, seed, "INTEGRITY", Array.Empty<byte>(), Array.Empty<byte>(), HashSizeBits(ek.nameAlg));

        private static int HashSizeBits(TpmAlgId alg) => Hash(alg).Length * 8;

        /// <summary>AES in CFB mode with a full-block feedback and a zero IV.</summary>
        private static byte[] Cfb(byte[] key, byte[] data, bool encrypt)
        {
            using var aes = Aes.Create();
            aes.Key = key;
            var output = new byte[data.Length];
            var feedback = new byte[16];
            for (int i = 0; i < data.Length; i += 16)
            {
                var pad = aes.EncryptEcb(feedback, PaddingMode.None);
                int n = Math.Min(16, data.Length - i);
                for (int j = 0; j < n; j++) output[i + j] = (byte)(data[i + j] ^ pad[j]);
                feedback = (encrypt ? output : data).AsSpan(i, n).ToArray();
            }
            return output;
        }
    }
}
