using IXVEVO.PlatformCertificate.Validation.Collector.Exceptions;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Models;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Utilities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Tpm2Lib;
using TpmException = IXVEVO.PlatformCertificate.Validation.Collector.Exceptions.TpmException;

namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Services
{
    /// <summary>
    /// Wraps one TBS connection to the TPM, plus an HMAC session and a policy session. The
    /// connection and both sessions are opened lazily on first use and live until FlushSessions or
    /// Dispose.
    /// </summary>
    public class TpmService : ITpmService, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Every EccCurve value, so a curve can be picked by its index in this array.
        /// </summary>
        private readonly EccCurve[] _eccCurves;
        private AuthSession _hmacSession;
        private AuthSession _policySession;
        private Tpm2 _tpm;
        private int _currentKeyIndex;
        private uint _ekIndex;
        private bool _isInitialized;
        #endregion

        #region Public Methods

        /// <summary>
        /// constructor for TPM service
        /// </summary>
        public TpmService()
        {
            // These defaults hold until CreateTpmInterface replaces them from what the TPM
            // reports.
            TpmAlgId = TpmAlgId.Sha384;
            _eccCurves = (EccCurve[])Enum.GetValues(typeof(EccCurve));
            _currentKeyIndex = Array.IndexOf(_eccCurves, EccCurve.NistP384);
            // The EK is looked up at this NV index; UpdateAlgorithmAndKeySize sets the same value
            // again.
            _ekIndex = TbsTcgSpecConstants.TPM_NV_INDEX_EKCERTECC;
        }

        /// <summary>
        /// Read endorsement certificate and tracker part from TPM non volatile memory
        /// </summary>
        /// <returns>Byte array holding Endorsement certificate</returns>
        /// <exception cref="Exception">throws exception if not able to read certificate and tracker part</exception>
        public byte[] LoadEndorsementCertificateFromNvIndex()
        {
            var emptyResult = Array.Empty<byte>();
            try
            {
                //TCG defined index for EK Cert
                var ekIndex = TbsTcgSpecConstants.TPM_NV_INDEX_EKCERT;

                var nvHandle = new TpmHandle(ekIndex);
                // A missing index usually makes the TPM return an error, which ends up in the
                // catch below, so the null check is only a fallback.
                var nvPubObject = Tpm.NvReadPublic(nvHandle, out var name);
                if (nvPubObject == null)
                {
                    Log.Warning("Nothing found at TPM non-volatile index {EkIndex}", ekIndex);
                    return emptyResult;
                }

                var authHandle = TpmHandle.RhOwner;
                // The whole NV area is read, not just the certificate. ExtractFirstCertificate
                // then takes only the leading certificate out of the buffer.
                var readSize = nvPubObject.dataSize;

                var certBytes = TpmUtil.ExtractFirstCertificate(NvBufferedRead(in authHandle, in nvHandle,
                    in readSize));

                return certBytes;
            }
            catch (Exception ex)
            {
                // Every failure, including a TPM response code, is rethrown as TpmException, and
                // only the original message is kept.
                throw new TpmException(new Validation.Commons.Exceptions.ErrorInstance(
                    Validation.Commons.Exceptions.ErrorCatalog.GetCode(Validation.Commons.Exceptions.ErrorCodes
                        .TpmOperationError), "Failed to get endorsement certificate from NV Index. Reason:" + ex.Message)
                    .ToString());
            }
        }

        /// <summary>
        /// Read EK if exist otherwise create EK based on TCG specification
        /// </summary>
        /// <returns>TbsKey  EK key</returns>
        public TbsKey GetEndorsementKey()
        {
            var nvHandle = new TpmHandle(_ekIndex);
            NvPublic nvPublic = null;
            try
            {
                // If this read fails, nvPublic stays null and a new EK is always created; no
                // persistent handle is searched.
                nvPublic = Tpm.NvReadPublic(nvHandle, out _);
            }
            catch (Exception)
            {
                Log.Verbose("Failed to read EK from public NV part. EK will be created using TCG spec template");
            }

            var ekTemplate = TpmUtil.FillEkTemplate(_ekIndex);
            // An EK counts as existing only if a persistent handle's public area matches the TCG
            // template and the X coordinate from the certificate at _ekIndex.
            if (nvPublic != default)
            {
                var handleList = GetListOfHandles();
                var unique = GetUniqueValueFromCertificate(nvHandle, nvPublic);
                foreach (var item in handleList)
                {
                    // ReadPublic throws if any listed handle cannot be read, so one bad entry
                    // stops the whole search.
                    var pub = Tpm.ReadPublic(item, out _, out _);
                    if (TpmUtil.CompareTpmPublic(pub, ekTemplate, unique))
                    {
                        TpmHandle tpmHandle = new TpmHandle(item);
                        var ek = new TbsKey
                        {
                            PublicKey = pub,
                            PrivateKey = tpmHandle
                        };
                        return ek;
                    }
                }
            }
            var templateHmac = Array.Empty<byte>(); //DLC enc for the key
            var templateSealed = Array.Empty<byte>(); //Symmetric encryption for sealed blob
            var inSensitive = new SensitiveCreate(templateHmac, templateSealed);
            // CreatePrimary from a fixed template returns the same key each time, so a new EK here
            // matches the certified one. The handle is transient, so the caller must flush it.
            var rhHandle = Tpm[_hmacSession].CreatePrimary(TpmRh.Endorsement, inSensitive, ekTemplate,
                null, null, out var outPublic, out var creationData,
                out var creationHash, out var creationTicket);
            var endorsementKey = new TbsKey
            {
                PublicKey = outPublic,
                PrivateKey = rhHandle
            };
            return endorsementKey;
        }

        /// <summary>
        /// This method create TPM primary key with given unique value
        /// </summary>
        /// <param name="unique"> byte array unique  value </param>
        /// <param name="keyType"></param>
        /// <returns>TbsKey</returns>
        public TbsKey CreateTpmPrimaryKeyWithUnique(byte[] unique, TbsKeyType keyType)
        {
            // CreatePrimary uses _hmacSession, which is set only by CreateTpmInterface. So the TPM
            // must be initialised before _hmacSession is read; going through the Tpm property
            // alone would be too late.
            if (!_isInitialized)
            {
                CreateTpmInterface();
            }
            // The curve follows the hash chosen at start-up: Sha256 uses P-256, Sha512 uses P-521,
            // anything else uses P-384.
            var curveId = (ushort)_eccCurves[_currentKeyIndex]; //elliptic curve type selected for the TPM hash algorithm

            var primaryKeyTemplate =
                TpmUtil.CreateTpmKeyTemplate(keyType, unique, TpmAlgId, TpmRh.Endorsement, curveId);
            var templateHmac = Array.Empty<byte>(); //DLC enc for the key
            byte[] templateSealed = null; //Symmetric encryption for sealed blob 
            var inSensitive = new SensitiveCreate(templateHmac, templateSealed);
            var rhHandle = Tpm[_hmacSession].CreatePrimary(TpmRh.Endorsement, inSensitive, primaryKeyTemplate,
                null, null, out var outPublic, out _, out _, out _);
            var primaryKey = new TbsKey
            {
                PublicKey = outPublic,
                PrivateKey = rhHandle
            };
            return primaryKey;
        }

        /// <summary>
        /// This method asks the TPM to sign some data with the attestation key
        /// It also returns the credential data.
        /// </summary>
        /// <param name="data">The nonce data to be signed</param>
        /// <param name="objectHandle">Object handle that needs to sign the data</param>
        /// <param name="signHandle">Handle of the key to be used for signing - attestation key</param>
        /// <returns>Tuple of (TbsSignature, byte[] attest_struct)</returns>
        public ValueTuple<TbsSignature, byte[]> Certify(byte[] data, TpmHandle objectHandle, TpmHandle signHandle)
        {
            var certifyTpm = Array.Empty<byte>();
            var tbsSignature = new TbsSignature();

            // With a null handle, empty parts are returned and nothing is thrown, so callers must
            // check for empty output.
            if (objectHandle == null || signHandle == null)
            {
                return new ValueTuple<TbsSignature, byte[]>(tbsSignature, certifyTpm);
            }

            // The policy session must be refreshed for this exact command before each use. Its
            // digest has to reach the PolicyOR branch that the key's authPolicy expects.
            UpdatePolicySession(TpmCc.Certify);
            var authVal = new Pwap(Array.Empty<byte>()); //it is the EK key that is being attested to so No Auth!
            var scheme = new SchemeEcdsa(TpmAlgId);

            //Request TPM for certification blob with its signature. 
            //Certify can happen when Attestation or Signing key are used for siging
            var attest = Tpm[_policySession, authVal]
                .Certify(objectHandle, signHandle, data, scheme, out var signature);
            if (signature == null || attest == null)
            {
                throw new TpmException(new Validation.Commons.Exceptions.ErrorInstance(
                    Validation.Commons.Exceptions.ErrorCatalog.GetCode(Validation.Commons.Exceptions.ErrorCodes
                        .TpmOperationError), "Signature or attest is null on CertifyCreation").ToString());
            }

            var signatureEcc = (SignatureEcdsa)signature;

            tbsSignature = new TbsSignature
            {
                FirstSignaturePart = signatureEcc.signatureS,
                SecondSignaturePart = signatureEcc.signatureR
            };
            certifyTpm = attest.GetTpmRepresentation();

            //Return the result
            return new ValueTuple<TbsSignature, byte[]>(tbsSignature, certifyTpm);
        }

        /// <summary>
        /// This method proves that the AK is on the same TPM as the EK.  This allows AK to be used
        /// as a proxy for EK.
        /// </summary>
        /// <param name="akHandle">AK key handle</param>
        /// <param name="ekHandle">EK key hanlde</param>
        /// <param name="ekPub">EK public key</param>
        /// <param name="credentialBlobBytes">Credentials blob bytes</param>
        /// <param name="encSecret">Encrypted secret</param>
        /// <returns>The decrypted secret converted into seed</returns>
        public byte[] ActivateIdentity(TpmHandle akHandle, TpmHandle ekHandle, TpmPublic ekPub,
            byte[] credentialBlobBytes, byte[] encSecret)
        {
            if (akHandle is null || ekHandle is null)
            {
                return Array.Empty<byte>();
            }
            
            // The blob is read as a 4-byte big-endian length followed by that many bytes, first
            // for integrityHMAC and then for encIdentity. A truncated or overlong blob throws from
            // the Marshaller.
            var fromTpm = new Marshaller(credentialBlobBytes, DataRepresentation.Tpm);
            var credentialBlob = new IdObject();
            int size = fromTpm.Get<int>();
            credentialBlob.integrityHMAC = fromTpm.GetArray<byte>(size);
            size = fromTpm.Get<int>();
            credentialBlob.encIdentity = fromTpm.GetArray<byte>(size);

            UpdatePolicySession(TpmCc.ActivateCredential);

            //Create the child AUTH_SESSION_WITH_CONTEXT as we need parameter encryption on the key
            var policyEk = new PolicyTree(ekPub.nameAlg);
            // The EK's policy needs PolicySecret on the endorsement hierarchy. That is why the EK
            // gets its own policy session, separate from _policySession, which authorises the AK.
            policyEk.SetPolicyRoot(new TpmPolicySecret(TpmRh.Endorsement, false, 0, Array.Empty<byte>(),
                Array.Empty<byte>(), ""));
            var childSessionCtxt = Tpm.StartAuthSessionEx(TpmSe.Policy, ekPub.nameAlg);
            childSessionCtxt?.RunPolicy(Tpm, policyEk);

            //Decrypt  the outer wrapper of the credential.
            var decryptedCredentialBlob = Tpm[_policySession, childSessionCtxt]
                .ActivateCredential(akHandle, ekHandle, credentialBlob, encSecret);

            //We're done with authorization so no need to keep the session alive
            Tpm.FlushContext(childSessionCtxt);

            return decryptedCredentialBlob ?? Array.Empty<byte>();
        }

        /// <summary>
        /// This method cleanup all session and flush it
        /// </summary>
        public void FlushSessions()
        {
            // This returns without action if nothing was opened. Reading Tpm here would create a
            // TPM connection only to flush it.
            if (!_isInitialized)
            {
                return;
            }

            Tpm.FlushContext(_policySession);
            Tpm.FlushContext(_hmacSession);
        }

        public TpmAlgId TpmAlgId { get; set; }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_isInitialized)
                {
                    // The sessions are not flushed here, so call FlushSessions before Dispose to
                    // release them on the TPM.
                    Tpm.Dispose();
                    // _isInitialized stays true after this, so the Tpm property will not
                    // reconnect. Any use after Dispose gets a null _tpm.
                    _tpm = null;
                }
            }
        }
        #endregion


        #region Private Methods

        /// <summary>
        /// This method get fresh instnace of TPM if needed
        /// </summary>
        private Tpm2 Tpm
        {
            get
            {
                // Every member that goes through this property connects on first use. _tpm itself
                // is read directly only after initialisation.
                if (!_isInitialized)
                {
                    CreateTpmInterface();
                    Log.Verbose("TPM instance created successfully");
                }

                return _tpm;
            }
        }

        /// <summary>
        /// This method queries the TPM and sets the algorithm and curve we need to use.
        /// </summary>
        private void UpdateAlgorithmAndKeySize()
        {
            const uint encodedMaxCount = 1000;
            // 1000 is a count large enough to get every algorithm in one call.
            _tpm.GetCapability(Cap.Algs, 0, encodedMaxCount, out var res);

            if (res != null)
            {
                // The last entry whose name contains "Sha" wins. Because the TPM lists algorithms
                // in ascending ID order, this is the highest Sha ID it reports, not always the
                // strongest.
                var shaAlgorithms = Array.FindAll(((AlgPropertyArray)res).algProperties,
                    alg => alg.ToString().Contains("Sha"));

                if (shaAlgorithms.Length > 0)
                {
                    TpmAlgId = shaAlgorithms[shaAlgorithms.Length - 1].alg; //use latest SHA Id
                }
            }

            Log.Verbose("TPM hash algorithm set to {TpmAlgId}", TpmAlgId);

            // Overwrite ekIndex in case alt NV is in use
            _ekIndex = TbsTcgSpecConstants.TPM_NV_INDEX_EKCERTECC;

            //Select highest encoded guaranteed ECC key supported by platform based on algorithm.
            _currentKeyIndex = TpmAlgId switch
            {
                TpmAlgId.Sha256 => Array.IndexOf(_eccCurves, EccCurve.NistP256),
                TpmAlgId.Sha512 => Array.IndexOf(_eccCurves, EccCurve.NistP521),
                _ => Array.IndexOf(_eccCurves, EccCurve.NistP384)
            };

            // An unknown hash falls back to P-384. If that curve were missing from the enum,
            // IndexOf would return -1 and this line would throw.
            Log.Verbose("ECC key curve set to {EccCurve}", _eccCurves[_currentKeyIndex]);
        }

        private void UpdatePolicySession(TpmCc command)
        {
            //Need to know TPM algorithm and command later in branches. ActivateCredential and Certify 
            //needs TPM command and TPM algorithm
            Tpm.PolicySecret(TpmRh.Endorsement, _policySession, Array.Empty<byte>(), Array.Empty<byte>(), 
                Array.Empty<byte>(), 0,out _);
            Tpm.PolicyCommandCode(_policySession, command);

            //CreatePolicy from 2.6.2 TCG TPM Virtual Smart Card Management document
            switch (TpmAlgId)
            {
                case TpmAlgId.Sha256:
                    switch (command)
                    {
                        case TpmCc.ActivateCredential:
                            // The fourth branch differs per command: ActivateCredential uses the
                            // NV attest-key delegation digest and Certify uses the NV sign-key
                            // digest.
                            Tpm.PolicyOR(_policySession, new Tpm2bDigest(TbsTcgSpecConstants.PolicyHashSha256),
                                new Tpm2bDigest(TbsTcgSpecConstants.PolicyCertifySha256),
                                new Tpm2bDigest(TbsTcgSpecConstants.PolicyActivateCredentialSha256),
                                new Tpm2bDigest(TbsTcgSpecConstants.PolicyDelegationNvAttestKeySha256));
                            break;
                        case TpmCc.Certify:
                            Tpm.PolicyOR(_policySession, new Tpm2bDigest(TbsTcgSpecConstants.PolicyHashSha256),
                                new Tpm2bDigest(TbsTcgSpecConstants.PolicyCertifySha256),
                                new Tpm2bDigest(TbsTcgSpecConstants.PolicyActivateCredentialSha256),
                                new Tpm2bDigest(TbsTcgSpecConstants.PolicyDelegationNvSignKeySha256));
                            break;
                    }

                    break;
                case TpmAlgId.Sha384:
                    switch (command)
                    {
                        case TpmCc.ActivateCredential:
                            Tpm.PolicyOR(_policySession, new Tpm2bDigest(TbsTcgSpecConstants.PolicyUserSha384),
                                new Tpm2bDigest(TbsTcgSpecConstants.PolicyCertifySha384),
                                new Tpm2bDigest(TbsTcgSpecConstants.PolicyActivateCredentialSha384),
                                new Tpm2bDigest(TbsTcgSpecConstants.PolicyDelegationNvAttestKeySha384));
                            break;
                        case TpmCc.Certify:
                            Tpm.PolicyOR(_policySession, new Tpm2bDigest(TbsTcgSpecConstants.PolicyUserSha384),
                                new Tpm2bDigest(TbsTcgSpecConstants.PolicyCertifySha384),
                                new Tpm2bDigest(TbsTcgSpecConstants.PolicyActivateCredentialSha384),
                                new Tpm2bDigest(TbsTcgSpecConstants.PolicyDelegationNvSignKeySha384));
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// this method read certificated from TPM at chunk size 256 bytes at a time.
        /// </summary>
        /// <param name="authHandle">TPM's handle for authorization</param>
        /// <param name="nvIndex">TPM's NV index where certificate needs to read </param>
        /// <param name="size">certificate total size</param>
        /// <returns></returns>
        private byte[] NvBufferedRead(in TpmHandle authHandle, in TpmHandle nvIndex, in ushort size)
        {
            //TCG specification defined standard chunk size.
            ushort tcgBufSize = 256;
            // The buffer is sized from dataSize, so the result is always exactly dataSize bytes.
            var nvPub = new byte[size];
            ushort offset = 0;

            while (offset < size)
            {
                var remaining = size - offset;
                ushort chunk = tcgBufSize;

                // Full 256-byte chunks are read until fewer than 256 bytes remain, then the
                // remainder. Example: for 600 bytes the reads are 256 at offset 0, 256 at offset
                // 256, and 88 at offset 512.
                if (Math.DivRem(remaining, tcgBufSize, out var rem) == 0)
                {
                    chunk = (ushort)rem;
                }

                Array.Copy(Tpm.NvRead(authHandle, nvIndex, chunk, offset), 0, nvPub, offset,
                    chunk);
                // offset is a ushort. Reading near 65535 bytes could wrap, but the size is bounded
                // by the ushort dataSize.
                offset += chunk;
            }

            return nvPub;
        }

        private byte[] GetUniqueValueFromCertificate(TpmHandle nvHandle, NvPublic nvPublic)
        {
            var authHandle = TpmHandle.RhOwner;
            var readSize = nvPublic.dataSize;
            // The NV content must be exactly one DER certificate. Trailing padding can make the
            // X509Certificate2 constructor fail.
            var nvPubCert = new X509Certificate2(NvBufferedRead(in authHandle, in nvHandle,
                in readSize));

            var pubKey = nvPubCert.GetECDsaPublicKey();
            // For a non-ECC certificate this returns an empty unique value, so no persistent key
            // will match.
            return pubKey?.ExportParameters(false).Q.X ?? Array.Empty<byte>();
        }

        private List<TpmHandle> GetListOfHandles()
        {
            // The search starts at the first persistent handle; later calls continue from one past
            // the last handle returned.
            uint nextHandle = TbsConstants.TpmPersistentFirstAddress; // Persistent objects range from 0x81000000 - 0x817FFFFF.
            // 0x81800000 - 0x81FFFFFF is reserved for platform use only.
            var persistentHandles = new List<TpmHandle>();
            var lastHandleReached = false;
            do
            {
                ICapabilitiesUnion capUnion = null;
                // 64 handles are requested per call, and the TPM may return fewer.
                _tpm?.GetCapability(Cap.Handles, nextHandle, 64, out capUnion);
                if (capUnion == null)
                {
                    break;
                }

                var handles = (HandleArray)capUnion;
                if (handles.handle.Length == 0)
                {
                    break; // Get out of do..while .
                }

                foreach (var item in handles.handle)
                {
                    if (item.handle >= nextHandle)
                    {
                        nextHandle = item.handle + 1; // Keep track for the next GetCapability call.
                    }

                    // The loop stops once the last possible persistent handle is seen. It also
                    // stops on an empty page or a null result.
                    if (item.handle >= TbsConstants.TpmPersistentLastAddress)
                    {
                        lastHandleReached = true;
                    }

                    persistentHandles.Add(item);
                }
            } while (!lastHandleReached);

            return persistentHandles;
        }

        /// <summary>
        /// Create instance of TPM, update default platform algorithm, bind tpm to security sessions
        /// </summary>
        private void CreateTpmInterface()
        {
            try
            {
                // The true argument asks TbsDevice for a TBS connection rather than a simulator.
                var device = new TbsDevice(true);
                device.Connect();
                //Note: we want the behaviour to be a raw TPM for signing/quoting.
                _tpm = new Tpm2(device, Behavior.Passthrough);
                // The hash algorithm has to be known before the sessions start, because both
                // sessions are created with TpmAlgId.
                UpdateAlgorithmAndKeySize();

                //now that algorithm is set we can setup the sessions used to bind keys to TPM
                _hmacSession = _tpm.StartAuthSessionEx(TpmSe.Hmac, TpmAlgId);
                _policySession = _tpm.StartAuthSessionEx(TpmSe.Policy, TpmAlgId);
                // This is set only after both sessions exist. If any step fails, the flag stays
                // false and the next access tries again.
                _isInitialized = true;
            }
            catch (Exception ex)
            {
                throw new TpmException(new Validation.Commons.Exceptions.ErrorInstance(
                    Validation.Commons.Exceptions.ErrorCatalog.GetCode(Validation.Commons.Exceptions.ErrorCodes
                        .TpmOperationError), "Failed to create TPM instance : reason " + ex.Message).ToString());
            }
        }
        #endregion
    }
}
