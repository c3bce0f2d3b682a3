/*
 * Checks that a CAB file carries a CMS signature whose signed hash matches the file and whose
 * signer chain ends at a certificate with an accepted organization name. IsSignedAndTrusted first
 * finds the signature by scanning the file bytes. It then checks the signature, the file digest
 * and the signer chain in that order, and each check throws on failure. The scan helpers report
 * failure only by returning null or false.
 */
namespace IXVEVO.PlatformCertificate.Validation.Parser.Utilities
{
    using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
    using Serilog;
    using System;
    using System.Buffers.Binary;
    using System.Formats.Asn1;
    using System.IO.Compression;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Security.Cryptography.Pkcs;
    using System.Security.Cryptography.X509Certificates;

    public static class SignatureHelper
    {
        /// <summary>
        /// Returns true or throws; it never returns false. The CMS signature is checked without
        /// chain validation because of CheckSignature(true), the file hash it signs is compared
        /// with the CAB's own hash, and the chain and organization are then checked separately.
        /// </summary>
        public static bool IsSignedAndTrusted(byte[] cabFileData)
        {
            if (cabFileData == null || cabFileData.Length == 0)
            {
                throw TpmCredentialValidationException.CabSignatureError("CAB file data is null or empty");
            }

            // Every failure leaves as CabSignatureError: CryptographicException is wrapped as an
            // invalid signature, errors already of that type pass through, and any other exception
            // is wrapped with its message.
            try
            {
                var signedCms = ExtractSignatureFromCab(cabFileData);
                if (signedCms == null)
                {
                    throw TpmCredentialValidationException.CabSignatureError("CAB file is not signed");
                }

                // This proves only the signature over the CMS content; the digest check that
                // follows ties that content to these CAB bytes.
                signedCms.CheckSignature(true);
                VerifyCabDigest(signedCms, cabFileData);
                VerifyMicrosoftSigner(signedCms);

                return true;
            }
            catch (System.Security.Cryptography.CryptographicException ex)
            {
                Log.Warning("Signature verification failed: {Message}", ex.Message);
                throw TpmCredentialValidationException.CabSignatureError($"Signature is invalid - {ex.Message}", ex);
            }
            catch (TpmCredentialValidationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw TpmCredentialValidationException.CabSignatureError(ex.Message, ex);
            }
        }

        /// <summary>
        /// Compares the DigestInfo of the signed SpcIndirectDataContent with the CAB's Authenticode
        /// hash: the header without reserved1 (bytes 4-7) and bytes 34-55 (iCabinet up to and past
        /// the signature's offset and size in the reserve area), then the rest of the file up to the
        /// signature, whose offset is at byte 44.
        /// </summary>
        private static void VerifyCabDigest(SignedCms signedCms, byte[] cab)
        {
            // The content is a sequence whose first element is skipped whole and whose second is
            // the DigestInfo: an algorithm identifier, of which only the OID is used, then the
            // digest bytes.
            var content = new AsnReader(signedCms.ContentInfo.Content, AsnEncodingRules.BER).ReadSequence();
            content.ReadEncodedValue();
            var digestInfo = content.ReadSequence();
            // An OID that HashAlgorithmName does not know makes FromOid throw
            // CryptographicException.
            var algorithm = HashAlgorithmName.FromOid(digestInfo.ReadSequence().ReadObjectIdentifier());
            var signedDigest = digestInfo.ReadOctetString();

            // Flag 0x0004 (cfhdrRESERVE_PRESENT) says the header has the reserve area.
            int signatureOffset = cab.Length >= 60 && (cab[30] & 4) != 0 ? BinaryPrimitives.ReadInt32LittleEndian(cab.AsSpan(44)) : -1;
            // The lower bound keeps the slice starting at byte 56 valid, and the upper bound keeps
            // the end inside the file.
            if (signatureOffset < 60 || signatureOffset > cab.Length)
            {
                throw TpmCredentialValidationException.CabSignatureError("CAB header has no valid signature offset");
            }

            // Example: a signature offset of 1000 hashes 4 + 26 + 944 = 974 bytes.
            var hashed = cab[..4].Concat(cab[8..34]).Concat(cab[56..signatureOffset]).ToArray();
            if (!CryptographicOperations.HashData(algorithm, hashed).SequenceEqual(signedDigest))
            {
                throw TpmCredentialValidationException.CabSignatureError("CAB file digest does not match the signed digest");
            }
        }

        private static void VerifyMicrosoftSigner(SignedCms signedCms)
        {
            if (signedCms.SignerInfos.Count == 0)
            {
                throw TpmCredentialValidationException.CabSignatureError("No signer information found");
            }


            // Only the first signer is checked, and its certificate must be embedded in the CMS or
            // this throws.
            var signerCert = signedCms.SignerInfos[0].Certificate ?? throw TpmCredentialValidationException.CabSignatureError("Signer certificate not found");
            // Revocation is not checked, so chain building does not look up revocation data.
            var chain = new X509Chain
            {
                ChainPolicy =
                {
                    RevocationMode = X509RevocationMode.NoCheck,
                    RevocationFlag = X509RevocationFlag.ExcludeRoot,
                    VerificationFlags = X509VerificationFlags.NoFlag
                }
            };

            using (chain)
            {
                if (!chain.Build(signerCert))
                {
                    // A failed build still passes when every status is NoError or NotTimeValid, so
                    // expired or not-yet-valid certificates do not stop the check.
                    var criticalStatuses = chain.ChainStatus.Where(s => s.Status != X509ChainStatusFlags.NoError && s.Status != X509ChainStatusFlags.NotTimeValid).ToList();
                    if (criticalStatuses.Any())
                    {
                        var chainErrors = string.Join(", ", criticalStatuses.Select(s => $"{s.Status}: {s.StatusInformation}"));
                        Log.Warning("Certificate chain validation failed: {ChainErrors}", chainErrors);
                        throw TpmCredentialValidationException.CabSignatureError($"Certificate chain validation failed - {chainErrors}");
                    }
                }

                // The organization is read from the top element of the built chain, not from the
                // signer certificate.
                var rootCert = chain.ChainElements[chain.ChainElements.Count - 1].Certificate;
                var subject = new X500DistinguishedName(rootCert.SubjectName.RawData);
                var subjectString = subject.Name;

                string? organization = null;

                // The subject is split on ',' and ';' and the first O= field wins, with quotes and
                // spaces removed; a quoted organization containing a comma is cut at that comma.
                foreach (var part in subjectString.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var trimmed = part.Trim();
                    if (trimmed.StartsWith("O=", StringComparison.OrdinalIgnoreCase))
                    {
                        organization = trimmed.Substring(2).Trim('"', ' ');
                        break;
                    }
                }

                // A missing O= field fails, and otherwise the name must equal one of the two
                // accepted values, ignoring case.
                if (organization == null || (!organization.Equals("Microsoft Corporation", StringComparison.OrdinalIgnoreCase) && !organization.Equals("Microsoft", StringComparison.OrdinalIgnoreCase)))
                {
                    Log.Warning("CAB file not signed by Microsoft. Found: {Organization}", organization ?? "unknown");
                    throw TpmCredentialValidationException.CabSignatureError($"Not signed by Microsoft (found: {organization ?? "unknown"})");
                }
            }

        }

        private static SignedCms? ExtractSignatureFromCab(byte[] fileData)
        {
            try
            {
                // Every 0x30 byte, the DER SEQUENCE tag, is tried from the front of the file, and
                // the first candidate that decodes with a signer wins wherever it lies; the last
                // ten bytes are never tried.
                for (int i = 0; i < fileData.Length - 10; i++)
                {
                    if (fileData[i] == 0x30)
                    {
                        var result = TryExtractSignatureAt(fileData, i);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception other than CryptographicException from any candidate ends the whole
                // scan, and the file is then reported as unsigned.
                Log.Error(ex, "Error extracting signature from CAB file: {Message}", ex.Message);
            }
            return null;
        }

        private static SignedCms? TryExtractSignatureAt(byte[] fileData, int position)
        {
            try
            {
                if (!TryParseAsn1Length(fileData, position, out int signatureLength, out int headerSize))
                {
                    return null;
                }

                if (!IsValidSignatureSize(signatureLength, fileData.Length - position))
                {
                    return null;
                }

                // The parsed length covers only the content, so the header is added before the
                // bounds check and the copy.
                int totalLength = headerSize + signatureLength;
                if (position + totalLength > fileData.Length)
                {
                    return null;
                }

                var signatureBlock = new byte[totalLength];
                Array.Copy(fileData, position, signatureBlock, 0, totalLength);

                var signedCms = new SignedCms();
                // Bytes that are not CMS make Decode throw CryptographicException, so this
                // candidate yields null.
                signedCms.Decode(signatureBlock);

                return signedCms.SignerInfos.Count > 0 ? signedCms : null;
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the DER length after the tag byte. A length byte below 0x80 is the length itself,
        /// with a two-byte header; otherwise its low seven bits give 1 to 4 length bytes read
        /// big-endian, so 30 82 01 F4 gives length 500 and header 4. The indefinite form 0x80, and
        /// length bytes that would run past the data, return false.
        /// </summary>
        private static bool TryParseAsn1Length(byte[] data, int position, out int length, out int headerSize)
        {
            length = 0;
            headerSize = 0;

            if (position + 1 >= data.Length)
            {
                return false;
            }

            byte lengthByte = data[position + 1];

            if (lengthByte < 0x80)
            {
                length = lengthByte;
                headerSize = 2;
                return true;
            }

            int numLengthBytes = lengthByte & 0x7F;
            if (numLengthBytes < 1 || numLengthBytes > 4 || position + 1 + numLengthBytes >= data.Length)
            {
                return false;
            }

            headerSize = 2 + numLengthBytes;
            for (int i = 0; i < numLengthBytes; i++)
            {
                // Four length bytes with the top bit set shift into a negative int, which
                // IsValidSignatureSize then rejects.
                length = (length << 8) | data[position + 2 + i];
            }

            return true;
        }

        private static bool IsValidSignatureSize(int signatureLength, int maxAllowed)
        {
            // maxAllowed is the byte count from the candidate start to the end of the file; the
            // content must also be non-empty and at most 10,485,760 bytes.
            return signatureLength > 0 && signatureLength <= maxAllowed && signatureLength <= 10 * 1024 * 1024;
        }
    }
}
