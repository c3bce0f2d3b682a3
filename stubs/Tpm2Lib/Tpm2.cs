// Stand-in for Tpm2Lib's Tpm2 and TbsDevice, and for the TPM behind them: a simulated TPM.
// Its state lives in the folder that the environment variable IXVEVO_TPM_STATE names:
//   seed.bin          the seed that the EK and every primary key come from (made on first use),
//   nv-XXXXXXXX.bin   the content of NV index 0xXXXXXXXX (for example nv-01C00002.bin, the EK
//                     certificate in DER).
// Keys and sessions live as long as the connection. Primary keys are ECC keys derived from the seed
// and the template, so a template always gives the same key. Policy sessions must exist, but
// their policy is not evaluated.
using System.Diagnostics;
using System.Security.Cryptography;
using Org.BouncyCastle.Math;

namespace Tpm2Lib
{
    public class TbsDevice : IDisposable
    {
        public const string StateFolderVariable = "IXVEVO_TPM_STATE";

        internal string Folder;
        internal byte[] Seed;
        internal readonly Stopwatch Clock = new Stopwatch();
        internal readonly Dictionary<uint, SimObject> Objects = new Dictionary<uint, SimObject>();
        internal readonly Dictionary<uint, AuthSession> Sessions = new Dictionary<uint, AuthSession>();
        internal uint LastHandle;

        /// <summary>
        /// The hasRm argument is ignored here, unlike Tpm2Lib, where it chooses whether the TBS
        /// resource manager is used; no TBS connection is ever opened.
        /// </summary>
        public TbsDevice(bool hasRm = true) { }

        public void Connect()
        {
            Folder = Environment.GetEnvironmentVariable(StateFolderVariable);
            if (string.IsNullOrEmpty(Folder))
            {
                throw new TpmException($"No TPM: {StateFolderVariable} does not name a TPM state folder");
            }
            Directory.CreateDirectory(Folder);
            var seedPath = Path.Combine(Folder, "seed.bin");
            if (!File.Exists(seedPath))
            {
                File.WriteAllBytes(seedPath, RandomNumberGenerator.GetBytes(32));
            }
            Seed = File.ReadAllBytes(seedPath);
            Clock.Restart();
        }

        internal byte[] ReadNv(uint index)
        {
            var path = Path.Combine(Folder, $"nv-{index:X8}.bin");
            if (!File.Exists(path))
            {
                throw new TpmException($"TPM_RC_HANDLE: NV index 0x{index:X8} is not defined");
            }
            return File.ReadAllBytes(path);
        }

        public void Dispose()
        {
            Objects.Clear();
            Sessions.Clear();
        }
    }

    internal class SimObject
    {
        public TpmPublic Public;
        public BigInteger Private;
        public uint Hierarchy;
    }

    public class Tpm2 : IDisposable
    {
        private const ulong FirmwareVersion = 1;
        private static readonly TpmAlgId[] SupportedAlgs =
        {
            TpmAlgId.Aes, TpmAlgId.Sha256, TpmAlgId.Sha384, TpmAlgId.Null, TpmAlgId.Ecdsa, TpmAlgId.Ecdh,
            TpmAlgId.Ecc, TpmAlgId.Cfb
        };

        private readonly TbsDevice _device;

        /// <summary>
        /// The behavior argument is ignored.
        /// </summary>
        public Tpm2(TbsDevice device, Behavior behavior = Behavior.Passthrough)
        {
            _device = device;
        }

        /// <summary>Names the sessions for the next command; each must still be loaded.</summary>
        public Tpm2 this[params SessionBase[] sessions]
        {
            get
            {
                // Sessions are only checked for being loaded and are then dropped, so the next
                // command does not run under them, unlike Tpm2Lib, where they authorise that
                // command.
                foreach (var session in sessions)
                {
                    if (session is AuthSession s && !_device.Sessions.ContainsKey(s.Handle.handle))
                    {
                        throw new TpmException($"TPM_RC_VALUE: session 0x{s.Handle.handle:X8} is not loaded");
                    }
                }
                return this;
            }
        }

        public byte GetCapability(Cap capability, uint property, uint propertyCount, out ICapabilitiesUnion capabilityData)
        {
            int count = (int)Math.Min(propertyCount, int.MaxValue);
            switch (capability)
            {
                case Cap.Algs:
                    var algs = SupportedAlgs.Where(a => (uint)a >= property).ToArray();
                    capabilityData = new AlgPropertyArray(algs.Take(count).Select(a => new AlgProperty(a)).ToArray());
                    return (byte)(algs.Length > count ? 1 : 0);
                case Cap.Handles:
                    // Handles of the same type as the one asked for (the top byte), from it upwards.
                    var handles = _device.Objects.Keys.Concat(_device.Sessions.Keys)
                        .Where(h => h >= property && h >> 24 == property >> 24).OrderBy(h => h).ToArray();
                    capabilityData = new HandleArray(handles.Take(count).Select(h => new TpmHandle(h)).ToArray());
                    return (byte)(handles.Length > count ? 1 : 0);
                default:
                    throw new TpmException($"TPM_RC_VALUE: capability {capability} is not supported");
            }
        }

        public NvPublic NvReadPublic(TpmHandle nvIndex, out byte[] nvName)
        {
            var data = _device.ReadNv(nvIndex.handle);
            var nvPublic = new NvPublic(new TpmHandle(nvIndex.handle), TpmAlgId.Sha256, checked((ushort)data.Length));
            nvName = TpmCrypto.Name(nvPublic.nameAlg, nvPublic.GetTpmRepresentation());
            return nvPublic;
        }

        public byte[] NvRead(TpmHandle authHandle, TpmHandle nvIndex, ushort size, ushort offset)
        {
            var data = _device.ReadNv(nvIndex.handle);
            // authHandle is not checked, so the index is read whatever authorisation is given,
            // unlike a TPM, which enforces the index's read authorisation.
            if (offset + size > data.Length)
            {
                throw new TpmException($"TPM_RC_NV_RANGE: {size} bytes at {offset} exceed the index size {data.Length}");
            }
            return data.AsSpan(offset, size).ToArray();
        }

        public TpmPublic ReadPublic(TpmHandle objectHandle, out byte[] name, out byte[] qualifiedName)
        {
            var obj = GetObject(objectHandle);
            name = obj.Public.GetName();
            qualifiedName = QualifiedName(obj);
            return obj.Public;
        }

        public TpmHandle CreatePrimary(TpmHandle primaryHandle, SensitiveCreate inSensitive, TpmPublic inPublic,
            byte[] outsideInfo, byte[] creationPcr, out TpmPublic outPublic, out byte[] creationData,
            out byte[] creationHash, out byte[] creationTicket)
        {
            // Only ECC templates under the endorsement or owner hierarchy are accepted, and
            // inSensitive, outsideInfo and creationPcr are ignored; the creation data, hash and
            // ticket come back empty, unlike a TPM, which returns all three.
            if (primaryHandle.handle != (uint)TpmRh.Endorsement && primaryHandle.handle != (uint)TpmRh.Owner)
            {
                throw new TpmException($"TPM_RC_HIERARCHY: 0x{primaryHandle.handle:X8} is not a supported hierarchy");
            }
            var domain = TpmCrypto.EccDomainOf(inPublic);
            // The private key comes from the seed, the hierarchy and the whole template (its
            // unique field included), so distinct templates give distinct keys.
            var material = TpmCrypto.Kdfa(inPublic.nameAlg, _device.Seed, "ECC", TpmCrypto.Be32(primaryHandle.handle),
                inPublic.GetTpmRepresentation(), domain.N.BitLength + 64);
            var privateKey = new BigInteger(1, material).Mod(domain.N.Subtract(BigInteger.One)).Add(BigInteger.One);
            var point = TpmCrypto.ToEccPoint(domain.G.Multiply(privateKey).Normalize(), TpmCrypto.FieldBytes(domain));
            outPublic = new TpmPublic(inPublic.nameAlg, inPublic.objectAttributes, inPublic.authPolicy,
                inPublic.parameters, point);

            var handle = 0x80000000u | ++_device.LastHandle;
            _device.Objects[handle] = new SimObject { Public = outPublic, Private = privateKey, Hierarchy = primaryHandle.handle };
            creationData = Array.Empty<byte>();
            creationHash = Array.Empty<byte>();
            creationTicket = Array.Empty<byte>();
            return new TpmHandle(handle);
        }

        /// <summary>Signs an attestation of the object's name with the signing key.</summary>
        public Attest Certify(TpmHandle objectHandle, TpmHandle signHandle, byte[] qualifyingData,
            ISigSchemeUnion inScheme, out ISignatureUnion signature)
        {
            var obj = GetObject(objectHandle);
            var key = GetObject(signHandle);
            // No authorisation of either handle is checked here, unlike a TPM.
            if (!key.Public.objectAttributes.HasFlag(ObjectAttr.Sign))
            {
                throw new TpmException("TPM_RC_KEY: the key is not a signing key");
            }
            if ((inScheme ?? (object)((EccParms)key.Public.parameters).scheme) is not SchemeEcdsa scheme)
            {
                throw new TpmException("TPM_RC_SCHEME: only ECDSA signatures are supported");
            }
            var attest = new Attest
            {
                type = TpmSt.AttestCertify,
                qualifiedSigner = QualifiedName(key),
                extraData = qualifyingData ?? Array.Empty<byte>(),
                clock = (ulong)_device.Clock.ElapsedMilliseconds,
                safe = 1,
                firmwareVersion = FirmwareVersion,
                attested = new CertifyInfo(obj.Public.GetName(), QualifiedName(obj))
            };
            signature = TpmCrypto.SignEcdsa(TpmCrypto.EccDomainOf(key.Public), key.Private, scheme.hashAlg,
                TpmCrypto.Hash(scheme.hashAlg, attest.GetTpmRepresentation()));
            return attest;
        }

        /// <summary>Recovers a credential made for keyHandle (the EK) and activateHandle's name.</summary>
        public byte[] ActivateCredential(TpmHandle activateHandle, TpmHandle keyHandle, IdObject credentialBlob, byte[] secret)
        {
            // No authorisation of either handle is checked, unlike a TPM, which requires
            // authorisation for both the activated object and the key.
            var activated = GetObject(activateHandle);
            var key = GetObject(keyHandle);
            return TpmCrypto.Unprotect(key.Public, key.Private, credentialBlob, secret, activated.Public.GetName());
        }

        public AuthSession StartAuthSessionEx(TpmSe sessionType, TpmAlgId authHash)
        {
            // Only the hash algorithm is checked, and an unsupported one throws TPM_RC_HASH; the
            // session gets no nonces or session key, unlike a session a TPM starts.
            TpmCrypto.HashName(authHash);
            var handle = (sessionType == TpmSe.Hmac ? 0x02000000u : 0x03000000u) | ++_device.LastHandle;
            var session = new AuthSession(new TpmHandle(handle), sessionType);
            _device.Sessions[handle] = session;
            return session;
        }

        public void FlushContext(TpmHandle flushHandle)
        {
            if (!_device.Objects.Remove(flushHandle.handle) && !_device.Sessions.Remove(flushHandle.handle))
            {
                throw new TpmException($"TPM_RC_HANDLE: 0x{flushHandle.handle:X8} is not loaded");
            }
        }

        public byte[] PolicySecret(TpmHandle authHandle, TpmHandle policySession, byte[] nonceTpm, byte[] cpHashA,
            byte[] policyRef, int expiration, out byte[] policyTicket)
        {
            CheckPolicySession(policySession);
            policyTicket = Array.Empty<byte>();
            return Array.Empty<byte>();
        }

        public void PolicyCommandCode(TpmHandle policySession, TpmCc code) => CheckPolicySession(policySession);

        public void PolicyOR(TpmHandle policySession, params Tpm2bDigest[] hashList) => CheckPolicySession(policySession);

        public void Dispose() => _device.Dispose();

        private void CheckPolicySession(TpmHandle handle)
        {
            if (!_device.Sessions.TryGetValue(handle.handle, out var session) || session.SessionType != TpmSe.Policy)
            {
                throw new TpmException($"TPM_RC_HANDLE: 0x{handle.handle:X8} is not a loaded policy session");
            }
        }

        private SimObject GetObject(TpmHandle handle)
        {
            if (handle == null || !_device.Objects.TryGetValue(handle.handle, out var obj))
            {
                throw new TpmException($"TPM_RC_HANDLE: object 0x{handle?.handle:X8} is not loaded");
            }
            return obj;
        }

        /// <summary>The qualified name of a primary key: its hierarchy's handle, then its name.</summary>
        private static byte[] QualifiedName(SimObject obj) =>
            TpmCrypto.Name(obj.Public.nameAlg, TpmCrypto.Be32(obj.Hierarchy).Concat(obj.Public.GetName()).ToArray());
    }
}
