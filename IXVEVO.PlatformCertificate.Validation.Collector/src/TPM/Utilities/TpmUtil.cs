/*
 * Static helpers on the Tpm2Lib library for TPM 2.0 key work. They build ECC signing-key and
 * endorsement-key templates, check a certify attestation and its signature, and wrap a secret for
 * credential activation. They also compare two public areas and cut the first DER certificate out
 * of a byte buffer. CreateTpmKeyTemplate combines the private helpers GetKeyAttributes,
 * GetKeyPolicyHash and GetTpmKeyParameters, and VerifyAttestation ends in VerifySignature. No
 * state is kept between calls.
 */
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;

using System;
using System.Linq;

using Tpm2Lib;

namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Utilities
{

    /// <summary>
    /// this class contains the static functions for the tpm2 library
    /// </summary>

    public static class TpmUtil
    {
        /// <summary>
        /// Create a TPM key template basing on the parameters
        /// </summary>
        /// <param name="keyType"></param>
        /// <param name="keyUniqueBytes"></param>
        /// <param name="tpmAlgId"></param>
        /// <param name="hierarchy"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static TpmPublic CreateTpmKeyTemplate(TbsKeyType keyType, byte[] keyUniqueBytes, TpmAlgId tpmAlgId, TpmRh hierarchy, ushort size)
        {
            // Get required key attributes
            var objAttr = GetKeyAttributes(keyType);

            // Get the key policy hash
            var keyPolicyHash = GetKeyPolicyHash(keyType, tpmAlgId);

            // Get key parameters
            var keyParameters = GetTpmKeyParameters(tpmAlgId, hierarchy, size);

            // Return the required key template
            IPublicIdUnion keyData = new EccPoint(keyUniqueBytes, Array.Empty<byte>());
            // tpmAlgId serves both as the name algorithm here and, through GetTpmKeyParameters, as
            // the ECDSA hash; the unique field carries keyUniqueBytes as x with an empty y.
            return new TpmPublic(tpmAlgId, objAttr, keyPolicyHash, keyParameters, keyData);
        }

        /// <summary>
        /// Rejects the quote unless it is a certify attestation, its magic is the TPM-generated
        /// value, and both extraData and the certified object's name equal expectedName. Only then
        /// is the signature checked over the attestation's marshalled bytes, hashed with tpmAlgId.
        /// </summary>
        public static bool VerifyAttestation(Attest quotedInfo, byte[] expectedName, ISignatureUnion actualSig, TpmPublic publicKey, TpmAlgId tpmAlgId)
        {
            if ((quotedInfo.type != TpmSt.AttestCertify) ||
                !(Globs.ArraysAreEqual(quotedInfo.extraData, expectedName)) ||
                (quotedInfo.magic != Generated.Value))
            {
                return false;
            }

            // Grab the attested information
            CertifyInfo certify = (CertifyInfo)quotedInfo.attested;
            // The cast above relies on the AttestCertify type check, since for that type attested
            // holds a CertifyInfo.
            if (!Globs.ArraysAreEqual(expectedName, certify.name))
            {
                return false;
            }

            return VerifySignature(tpmAlgId, quotedInfo.GetTpmRepresentation(), publicKey, actualSig);
        }

        /// <summary>
        /// Tpm2Lib encrypts the secret to encPubKey, binds it to the name of namePubKey, and hands
        /// back the encrypted seed, which becomes the second tuple item.
        /// </summary>
        public static (byte[] credentialBlob, byte[] secret) MakeCredential(TpmPublic namePubKey, TpmPublic encPubKey, byte[] secret)
        {
            //
            // Now use that to create an activation blob, much the same way
            // as we did in PolicySecret
            //
            IdObject idObject = encPubKey.CreateActivationCredentials(secret, namePubKey.GetName(), out var encSecret);

            //
            // We need to convert this output into a credential blob. Just
            // stick the two variable length bits with two 16-bit length
            // tags right in there.
            //
            Marshaller m = new Marshaller();
            // Each length is written ahead of its bytes, the HMAC first and then the encrypted
            // identity; whoever parses the blob must read them in this order.
            m.Put(idObject.integrityHMAC.Length, "integrityHMAC.Length");
            m.Put(idObject.integrityHMAC, "integrityHMAC");
            m.Put(idObject.encIdentity.Length, "encIdentity");
            m.Put(idObject.encIdentity, "encIdentity.Length");

            var credentialBlob = m.GetBytes();

            return (credentialBlob, encSecret);
        }

        /// <summary>
        /// Scans for the first 0x30 0x82 pair, a DER SEQUENCE whose length fills the next two
        /// bytes, and copies that length plus the four header bytes. Returns an empty array if no
        /// pair is found or fewer than four bytes remain from the match.
        /// </summary>
        public static byte[] ExtractFirstCertificate(byte[] data)
        {
            byte[] certificate = Array.Empty<byte>();
            int startPos = 0;
            bool startFound = false;
            // The loop stops one short of the end so data[startPos + 1] stays in range; on a match
            // startPos holds its index.
            for (; startPos < data.Length - 1; startPos++)
            {
                if (data[startPos] == 0x30 && data[startPos + 1] == 0x82)
                {
                    startFound = true;
                    break;
                }
            }
            int certLength = 0;
            if (startFound && data.Length > startPos + 3)
            {
                // The bytes are swapped so BitConverter on a little-endian host reads the length
                // big-endian: for 30 82 03 A5 the array is {A5, 03}, giving 0x03A5 = 933 and
                // certLength 937.
                byte[] certLengthBytes = new byte[] { data[startPos + 3], data[startPos + 2] };
                certLength = 4 + BitConverter.ToInt16(certLengthBytes, 0);
            }
            if (certLength > 0)
            {
                certificate = new byte[certLength];
                Array.Copy(data, startPos, certificate, 0, certLength);
            }
            return certificate;
        }

        // Check if all values of the public keys are equals.
        // Optionally the unique field may be filtered out
        public static bool CompareTpmPublic(TpmPublic pub1, TpmPublic pub2, byte[] unique = null)
        {
            // We need to check everything except the unique value
            if (!pub1.authPolicy.SequenceEqual(pub2.authPolicy) ||
                pub1.nameAlg != pub2.nameAlg ||
                pub1.objectAttributes != pub2.objectAttributes ||
                pub1.type != pub2.type)
            {
                return false;
            }

            // With no unique given, pub2's own x coordinate is used, so the call compares the two
            // public areas as they are. Only the x coordinate of the unique point is ever
            // compared.
            if (unique == null)
            {
                unique = ((EccPoint)pub2.unique).x;
            }

            // Check the ECC parameters
            EccParms eccParms1 = (EccParms)pub1.parameters;
            // Both keys must be ECC: these casts and the EccPoint casts on the unique fields throw
            // InvalidCastException for RSA public areas.
            EccParms eccParms2 = (EccParms)pub2.parameters;

            if (eccParms1.curveID != eccParms2.curveID ||
                !eccParms1.kdf.Equals(eccParms2.kdf) ||
                !eccParms1.scheme.Equals(eccParms2.scheme) ||
                !eccParms1.symmetric.Equals(eccParms2.symmetric))
            {
                return false;
            }

            // Lastly check the unique value
            if (!((EccPoint)pub1.unique).x.SequenceEqual(unique))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the default endorsement-key template for one of four EK certificate NV indices,
        /// with the unique field zero-filled or empty; any other index returns an empty TpmPublic.
        /// The RSA and P256 templates use SHA-256 with AES-128. The P384 and P521 ones add
        /// UserWithAuth, use AES-256 and take the SHA-384 or SHA-512 policy.
        /// </summary>
        public static TpmPublic FillEkTemplate(uint ekcIdx)
        {
            ObjectAttr ekObjAttr;
            byte[] ekSubAttrHandle;
            TpmAlgId ekPubKeyAlg;

            NullAsymScheme nullAsym = new NullAsymScheme();
            IPublicParmsUnion parms;

            TpmPublic ekPub = new TpmPublic();

            switch (ekcIdx)
            {
                case TbsTcgSpecConstants.TPM_NV_INDEX_EKCERT:
                    {
                        // EK certificate (RSA 2048) attributes
                        ekObjAttr = ObjectAttr.AdminWithPolicy | ObjectAttr.Restricted | ObjectAttr.Decrypt |
                                    ObjectAttr.FixedTPM | ObjectAttr.FixedParent | ObjectAttr.SensitiveDataOrigin;

                        // Policy Sha256
                        ekSubAttrHandle = TbsTcgSpecConstants.PolicyHashSha256;
                        ekPubKeyAlg = TpmAlgId.Sha256;

                        // parms
                        SymDefObject symPar = new SymDefObject(TpmAlgId.Aes, 128, TpmAlgId.Cfb);
                        parms = new RsaParms(symPar, nullAsym, (ushort)2048, 0);

                        // keyPub
                        byte[] key = new byte[256];
                        // 256 zero bytes is the size of a 2048-bit modulus (2048 / 8).
                        Tpm2bPublicKeyRsa keyPub = new Tpm2bPublicKeyRsa(key);

                        ekPub = new TpmPublic(ekPubKeyAlg, ekObjAttr, ekSubAttrHandle, parms, keyPub);
                        break;
                    }
                case TbsTcgSpecConstants.TPM_NV_INDEX_EKCERTECC:
                    {
                        // EK certificate (ECC P256) attributes
                        ekObjAttr = ObjectAttr.AdminWithPolicy | ObjectAttr.Restricted | ObjectAttr.Decrypt |
                                    ObjectAttr.FixedTPM | ObjectAttr.FixedParent | ObjectAttr.SensitiveDataOrigin;
                        ekSubAttrHandle = TbsTcgSpecConstants.PolicyHashSha256;
                        ekPubKeyAlg = TpmAlgId.Sha256;

                        // key parameters
                        SymDefObject symDef = new SymDefObject(TpmAlgId.Aes, 128, TpmAlgId.Cfb);
                        parms = new EccParms(symDef,
                                           nullAsym,
                                           EccCurve.NistP256,
                                           new NullKdfScheme());
                        // Two 32-byte zero coordinates match the P256 coordinate size.
                        EccPoint keyPub = new EccPoint(new byte[32], new byte[32]);
                        ekPub = new TpmPublic(ekPubKeyAlg, ekObjAttr, ekSubAttrHandle, parms, keyPub);
                        break;
                    }
                case TbsTcgSpecConstants.TPM_NV_INDEX_EKCERTECC_EXT_384:
                    {
                        // EK certificate (ECC P384) attributes
                        ekObjAttr = ObjectAttr.AdminWithPolicy | ObjectAttr.Restricted |
                                    ObjectAttr.Decrypt | ObjectAttr.FixedParent | ObjectAttr.SensitiveDataOrigin |
                                    ObjectAttr.UserWithAuth | ObjectAttr.FixedTPM;
                        ekSubAttrHandle = TbsTcgSpecConstants.EkPolicyHashSha384;
                        ekPubKeyAlg = TpmAlgId.Sha384;

                        // key parameters
                        SymDefObject symDef = new SymDefObject(TpmAlgId.Aes, 256, TpmAlgId.Cfb);
                        parms = new EccParms(symDef,
                                           nullAsym,
                                           EccCurve.NistP384,
                                           new NullKdfScheme());
                        // The P384 and P521 templates leave the unique point empty rather than
                        // zero-filled.
                        EccPoint keyPub = new EccPoint(Array.Empty<byte>(), Array.Empty<byte>());
                        ekPub = new TpmPublic(ekPubKeyAlg, ekObjAttr, ekSubAttrHandle, parms, keyPub);
                        break;
                    }
                case TbsTcgSpecConstants.TPM_NV_INDEX_EKCERTECC_EXT_521:
                    {
                        // EK certificate (ECC P521) attributes
                        ekObjAttr = ObjectAttr.AdminWithPolicy | ObjectAttr.Restricted |
                                    ObjectAttr.Decrypt | ObjectAttr.FixedParent | ObjectAttr.SensitiveDataOrigin |
                                    ObjectAttr.UserWithAuth | ObjectAttr.FixedTPM;
                        ekSubAttrHandle = TbsTcgSpecConstants.EkPolicyHashSha512;
                        ekPubKeyAlg = TpmAlgId.Sha512;

                        // key parameters
                        SymDefObject symDef = new SymDefObject(TpmAlgId.Aes, 256, TpmAlgId.Cfb);
                        parms = new EccParms(symDef,
                                           nullAsym,
                                           EccCurve.NistP521,
                                           new NullKdfScheme());
                        EccPoint keyPub = new EccPoint(Array.Empty<byte>(), Array.Empty<byte>());
                        ekPub = new TpmPublic(ekPubKeyAlg, ekObjAttr, ekSubAttrHandle, parms, keyPub);
                        break;
                    }
            }

            return ekPub;
        }

        static bool VerifySignature(TpmAlgId tpmAlgId, byte[] data, TpmPublic publicKey, ISignatureUnion actualSig)
        {
            // The data is hashed here with tpmAlgId, and publicKey then checks actualSig against
            // that digest.
            TpmHash tpmHash = TpmHash.FromData(tpmAlgId, data);

            return publicKey.VerifySignatureOverHash((byte[])tpmHash, actualSig);
        }

        /// <returns>Parameters of the key.</returns>
        static IPublicParmsUnion GetTpmKeyParameters(TpmAlgId tpmAlgId, TpmRh hierarchy, ushort size)
        {
            // Configure key parameters according to key type
            IAsymSchemeUnion scheme = new SchemeEcdsa(tpmAlgId);
            SymDef symdef = new SymDef(); // Unnecessary for signing keys, but required.
            // size is cast directly to EccCurve, so callers must pass a TPM curve identifier in
            // it, not a bit length.
            var keyParms = new EccParms(symdef,
                            scheme,
                            (EccCurve)size,
                            new NullKdfScheme());
            return keyParms;
        }

        /// <summary>
        /// Picks the policy digest from the constants by hash algorithm and then key type; any
        /// other algorithm or key type gets an empty policy.
        /// </summary>
        private static byte[] GetKeyPolicyHash(TbsKeyType keyType, TpmAlgId tpmAlgId)
        {
            if (tpmAlgId == TpmAlgId.Sha256)
            {
                return keyType switch
                {
                    TbsKeyType.AK => TbsTcgSpecConstants.AttestKeyPolicyHashSha256,
                    TbsKeyType.DevID => TbsTcgSpecConstants.SignKeyPolicyHashSha256,
                    _ => Array.Empty<byte>(),
                };
            }
            if (tpmAlgId == TpmAlgId.Sha384)
            {
                return keyType switch
                {
                    TbsKeyType.AK => TbsTcgSpecConstants.AttestKeyPolicyHashSha384,
                    TbsKeyType.DevID => TbsTcgSpecConstants.SignKeyPolicyHashSha384,
                    _ => Array.Empty<byte>(),
                };
            }
            if (tpmAlgId == TpmAlgId.Sha512)
            {
                return keyType switch
                {
                    TbsKeyType.AK => TbsTcgSpecConstants.AttestKeyPolicyHashSha512,
                    TbsKeyType.DevID => TbsTcgSpecConstants.SignKeyPolicyHashSha512,
                    _ => Array.Empty<byte>(),
                };
            }
            return Array.Empty<byte>();
        }

        /// <summary>
        /// AK gets Restricted with Sign, so it only signs digests of TPM-generated data such as
        /// quotes. DevID gets SignEncrypt without Restricted, so it can sign outside data. Any
        /// other type yields no attributes.
        /// </summary>
        private static ObjectAttr GetKeyAttributes(TbsKeyType keyType)
        {
            // Configure the attributes for a signing key or an attestation key
            return keyType switch
            {
                TbsKeyType.AK => ObjectAttr.Restricted | ObjectAttr.Sign | ObjectAttr.AdminWithPolicy | ObjectAttr.FixedParent | ObjectAttr.FixedTPM | ObjectAttr.UserWithAuth | ObjectAttr.SensitiveDataOrigin,
                TbsKeyType.DevID => ObjectAttr.SignEncrypt | ObjectAttr.FixedTPM | ObjectAttr.FixedParent | ObjectAttr.UserWithAuth | ObjectAttr.AdminWithPolicy | ObjectAttr.SensitiveDataOrigin,
                _ => 0,
            };
        }


    }
}
