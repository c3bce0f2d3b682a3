/*
 * Validates an EpSC attestation package against the ROM boot log and a set of expected register
 * values, returning true only when every stage passes. CheckEpsc first settles the mode flags,
 * then slices the raw evidence into ECR0 and ECR1 models and slices two 64-byte digests from the
 * boot log. It requires the SHA-512 of each raw ECR to equal its boot-log digest, the SHA-384 of
 * the DevID certificate bytes to equal the hash stored in ECR1, and those bytes to load as an
 * X.509 certificate. Last, it builds expected ECR0 and ECR1 structures from constants, relaxes
 * them outside production mode according to the BIOS version string, and compares them field by
 * field. Each failing stage logs an error and ends the chain.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using IXVEVO.PlatformCertificate.Certificate.Creator.EpSC.Constants;
using IXVEVO.PlatformCertificate.Certificate.Creator.EpSC.Models;
using IXVEVO.PlatformCertificate.Certificate.Creator.Logging;
using IXVEVO.PlatformCertificate.Certificate.Creator.Utility;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.EpSC
{
    /// <summary>
    /// Helper class for EPSC related operations.
    /// </summary>
    public static class EpscHelper
    {
        /// <summary>
        /// Checks the EPSC.
        /// </summary>
        /// <param name="epscFiles">Info for product Receipt</param>
        /// <param name="isProductionMode">The is production mode.</param>
        /// <param name="isDevLabMode">The is development lab mode.</param>
        /// <param name="logger">The logger</param>
        /// <returns></returns>
        public static bool CheckEpsc(
            EpscFiles epscFiles,
            bool isProductionMode,
            bool isDevLabMode,
            string systemBiosVersion,
            bool isProdEnv,
            ILoggerAdapter? logger = null)
        {
            // Substitutes NullLoggerAdapter.Instance when no logger is passed, so every private
            // check below receives a non-null log to call.
            var log = logger ?? NullLoggerAdapter.Instance;

            // Mode flags are resolved first because verifyProd and skipVerification steer the
            // structure check at the end; a rejected flag combination returns before any evidence
            // bytes are read.
            if (!CheckVerifyProductionFlag(isProdEnv, isProductionMode, isDevLabMode, out bool verifyProd, out bool skipVerification, log))
            {
                return false;
            }

            // Both parsers slice at fixed offsets. Evidence shorter than 645 bytes, or a boot log
            // shorter than 133 bytes, makes the slicing throw, and that exception propagates out
            // of CheckEpsc instead of becoming false.
            EpscEvidenceObject epscEvidenceObject = ParseEpscEvidence(epscFiles.EpcsEvidence);
            EcrDigestObject epscRomBootlogDigests = ParseEpscRomBootlogDigests(epscFiles.EcrBootlog);

            // Runs before any field comparison, so the raw ECR bytes examined later are known to
            // match the digests recorded in the ROM boot log. In RSA mode Ecr1Raw holds only its
            // first 204 bytes, so the ECR1 digest covers only that prefix.
            if (!CheckFirmwareDigests(epscEvidenceObject.EpscEvidence.Ecr0Raw, epscEvidenceObject.EpscEvidence.Ecr1Raw, epscRomBootlogDigests.Ecr0, epscRomBootlogDigests.Ecr1, log))
            {
                return false;
            }

            // Hashes the whole DevID certificate blob. The result is compared with the 48-byte
            // DevIdCertHash field from ECR1 and is then reused as the expected DevIdCertHash in
            // the structure check.
            var epscDevIdHash = Utility.Helper.ComputeSha384Hash(epscFiles.EpscDevId);

            if (!CheckEpscDevIdCertificate(epscFiles.EpscDevId, epscDevIdHash, epscEvidenceObject.Ecr1.DevIdCertHash, log))
            {
                return false;
            }

            // By this point the computed hash equals the stored one, so placing it in the expected
            // ECR1 keeps that field consistent with the evidence.
            if (!CheckEpscWithExpectedStructures(epscDevIdHash, epscEvidenceObject, verifyProd, systemBiosVersion, skipVerification, log))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks firmware digests from EPSC evidence match with BootLog digests
        /// </summary>
        /// <param name="ecr0RawEvidence">Ecr0 raw evidence bytes</param>
        /// <param name="ecr1RawEvidence">Ecr1 raw evidence bytes</param>
        /// <param name="ecr0DigestObj">Ecr0 HASH bytes from EPSC BootLog.</param>
        /// <param name="ecr1DigestObj">Ecr1 HASH bytes from EPSC BootLog.</param>
        /// <returns></returns>
        private static bool CheckFirmwareDigests(
            byte[] ecr0RawEvidence,
            byte[] ecr1RawEvidence,
            byte[] ecr0DigestObj,
            byte[] ecr1DigestObj,
            ILoggerAdapter log)
        {
            // Each raw ECR is hashed with SHA-512 and compared with the boot-log digest at the
            // same index.
            var epscLogEcr0CalcDigest = Utility.Helper.ComputeSha512Hash(ecr0RawEvidence);
            var epscLogEcr1CalcDigest = Utility.Helper.ComputeSha512Hash(ecr1RawEvidence);

            // ECR0 is checked first; a mismatch there returns without testing ECR1, so at most one
            // error is logged.
            if (!epscLogEcr0CalcDigest.SequenceEqual(ecr0DigestObj))
            {
                log.Error(EpscConstants.EpscErrorMessage, "Ecr0 Digest does not match");
                return false;
            }

            if (!epscLogEcr1CalcDigest.SequenceEqual(ecr1DigestObj))
            {
                log.Error(EpscConstants.EpscErrorMessage, "Ecr1 Digest does not match");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the epsc dev identifier certificate.
        /// </summary>
        /// <param name="epscDevId">The epsc dev identifier.</param>
        /// <param name="epscDevIdHash">The epsc dev identifier hash.</param>
        /// <param name="epscDevIdCertHash">The epsc dev identifier cert hash.</param>
        /// <param name="log">The logger</param>
        /// <returns></returns>
        private static bool CheckEpscDevIdCertificate(
            byte[] epscDevId,
            byte[] epscDevIdHash,
            byte[] epscDevIdCertHash,
            ILoggerAdapter log)
        {
            // The byte comparison runs before parsing. The certificate object is built only to
            // prove the bytes decode as X.509 and is discarded immediately.
            if (!epscDevIdHash.SequenceEqual(epscDevIdCertHash))
            {
                log.Error(EpscConstants.EpscErrorMessage, "EpSC DevID certificate does not match");
                return false;
            }

            try
            {
                _ = new X509Certificate2(epscDevId);
            }
            catch (Exception ex)
            {
                // Any parse exception is logged with its details and turned into false instead of
                // escaping to the caller.
                log.Error(ex, EpscConstants.EpscErrorMessage, "Failed to parse EpSC DevID certificate to x509");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the epsc with expected structures.
        /// </summary>
        /// <param name="epscDevIdHash">The epsc dev identifier hash.</param>
        /// <param name="epscEvidenceObject">The epsc evidence object.</param>
        /// <param name="verifyProd">if set to <c>true</c> [verify prod].</param>
        /// <param name="systemBiosVersion">The system bios version.</param>
        /// <param name="skipVerification">Should bypass of device security modes triggered by lab mode.</param>
        /// <param name="log">The logger</param>
        /// <returns></returns>
        private static bool CheckEpscWithExpectedStructures(
            byte[] epscDevIdHash,
            EpscEvidenceObject epscEvidenceObject,
            bool verifyProd,
            string systemBiosVersion,
            bool skipVerification,
            ILoggerAdapter log)
        {
            // Creating with expected structure
            Ecr0 expectedEcr0 = CreateExpectedEcr0();
            // The expected ECR1 copies L1Hash from the evidence itself and takes the freshly
            // computed DevID hash. Neither field can therefore cause the final comparison to fail.
            Ecr1 expectedEcr1 = CreateExpectedEcr1(epscDevIdHash, epscEvidenceObject.Ecr1);

            // Update structures based on Productmode and BIOS version
            if (verifyProd)
            {
                // In production mode the expected structures keep their constant values. This
                // early rejection fires only when both lifecycle and AuthConfig differ from those
                // constants; a single mismatch is left for the full comparison below.
                if (epscEvidenceObject.Ecr0.Lifecycle != EpscConstants.Ecr0Constants.Lifecycle && epscEvidenceObject.Ecr1.AuthConfig != EpscConstants.Ecr1Constants.AuthConfig)
                {
                    log.Information("Sure Start Production mode is Locked, but ROM bootlogs lifecycle and authConfig don't match. EC Reset Required");
                    log.Error(EpscConstants.EpscErrorMessage, "Ecr lifecycle and authConfig do not match production mode");
                    return false;
                }
            }
            else
            {
                // Outside production mode the BIOS version string decides how far the expectations
                // are relaxed. An unparsable string yields null, and then only lifecycle and
                // AuthConfig are overridden.
                var biosMajorVersion = GetBiosMajorVersion(systemBiosVersion);
                UpdateExpectedStructures(epscEvidenceObject.Ecr1, expectedEcr0, expectedEcr1, biosMajorVersion);
            }

            // Workaround for old ROM bootlog RoT Hash is incomplete
            if (!epscEvidenceObject.Ecr0.RomHash.SequenceEqual(expectedEcr0.RomHash))
            {
                // When the evidence ROM hash differs from the primary expected value, the
                // alternative constant becomes the expectation. ECR0 therefore passes with either
                // ROM hash and fails with any other.
                expectedEcr0.RomHash = Utility.Helper.ConvertHexStringToByteArray(EpscConstants.EcrAditionalConstants.RomHashQs1);
            }

            // Check ECRs match
            if (!epscEvidenceObject.Ecr0.Equals(expectedEcr0))
            {
                log.Error(EpscConstants.EpscErrorMessage, "Ecr0 evidence does not match with the expected structure");
                return false;
            }

            // skipVerification is handed to Ecr1's own comparison overload. ECR0 is compared
            // first, and a mismatch there stops before ECR1 is examined.
            if (!epscEvidenceObject.Ecr1.Equals(expectedEcr1, skipVerification))
            {
                log.Error(EpscConstants.EpscErrorMessage, "Ecr1 evidence does not match with the expected structure");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Parses the epsc evidence.
        /// </summary>
        /// <param name="epscEvidenceArray">The epsc evidence in byte array</param>
        /// <returns></returns>
        private static EpscEvidenceObject ParseEpscEvidence(byte[] epscEvidenceArray)
        {
            // ECR0
            byte[] ecr0Raw = epscEvidenceArray[1..153];

            // Actual BootLog byte[] to model object
            Ecr0 ecr0 = new()
            {
                Tag = ecr0Raw[0..4],
                Size = ecr0Raw[4..6],
                Version = ecr0Raw[6],
                Lifecycle = ecr0Raw[7],
                RomHash = ecr0Raw[8..72],
                L0Hash = ecr0Raw[72..136],
                Acr0Tag = ecr0Raw[136..140],
                Acr0Size = ecr0Raw[140..142],
                Acr0Version = ecr0Raw[142],
                Acr0JtagEnable1 = ecr0Raw[143],
                Acr0JtagEnable2 = ecr0Raw[144],
                Acr0UdsWrProtect = ecr0Raw[145],
                Acr0UdvWrProtect = ecr0Raw[146],
                Acr0L0bypass = ecr0Raw[147],
                Acr0UdsValid = ecr0Raw[148],
                Acr0UdvValid = ecr0Raw[149],
                Acr0L0hmacValid = ecr0Raw[150],
                Acr0TestInterface = ecr0Raw[151]
            };

            // ECR1
            byte[] ecr1Raw = epscEvidenceArray[153..453];

            // Actual BootLog byte[] to model object
            Ecr1 ecr1 = new()
            {
                Tag = ecr1Raw[0..4],
                Size = ecr1Raw[4..6],
                Version = ecr1Raw[6],
                AuthConfig = ecr1Raw[7],
                HeaderVersion = ecr1Raw[8],
                Reserved = ecr1Raw[9..12],
                DevIdCertHash = ecr1Raw[12..60],
                L1Hash = ecr1Raw[60..108],
                RsaPubKey1Hash = ecr1Raw[108..156],
                RsaPubKey2Hash = ecr1Raw[156..204],
                HssPubKey1Hash = ecr1Raw[204..252],
                HssPubKey2Hash = ecr1Raw[252..300]
            };

            // AuthConfig bit 0 clear means the RSA layout. The raw copy kept for digest checking
            // is cut to its first 204 bytes, dropping the two trailing 48-byte HSS hashes, while
            // the parsed Ecr1 model still carries every field.
            if ((ecr1.AuthConfig & 0x01) == 0)
            {
                // RSA Mode, Skip LMS Binding
                ecr1Raw = ecr1Raw[0..204];
            }

            // Evidence layout in bytes: 0 version, 1–152 ECR0 (152), 153–452 ECR1 (300), 453–484
            // nonce (32), 485–532 attestation cert digest (48), 533–548 UUID (16), 549–644
            // signature (96); anything past 644 is ignored. ECR0 is tag 4, size 2, version,
            // lifecycle, ROM hash 64, L0 hash 64, ACR0 tag 4, ACR0 size 2, then ten single flag
            // bytes. ECR1 is tag 4, size 2, version, AuthConfig, header version, reserved 3, then
            // six 48-byte hashes.
            var epscEvidenceObject = new EpscEvidenceObject
            {
                EpscEvidence = new EpscEvidence
                {
                    Version = epscEvidenceArray[0],
                    Ecr0Raw = ecr0Raw,
                    Ecr1Raw = ecr1Raw,
                    Nonce = epscEvidenceArray[453..485],
                    AttestationCertDigest = epscEvidenceArray[485..533],
                    Uuid = epscEvidenceArray[533..549],
                    Signature = epscEvidenceArray[549..645]
                },
                Ecr0 = ecr0,
                Ecr1 = ecr1
            };

            return epscEvidenceObject;
        }

        /// <summary>
        /// Parses the EPSC ROM based log digests.
        /// </summary>
        /// <param name="byteArray">The byte array</param>
        /// <returns></returns>
        private static EcrDigestObject ParseEpscRomBootlogDigests(byte[] byteArray)
        {
            // Boot log layout: byte 0 register count, bytes 1–2 ECR0 length, bytes 3–66 ECR0
            // digest, bytes 67–68 ECR1 length, bytes 69–132 ECR1 digest. Lengths are decoded by
            // BitConverter in host byte order, which is little-endian on common hardware. The
            // digest slices are always 64 bytes, whatever the decoded lengths are.
            return new EcrDigestObject
            {
                RegisterCount = byteArray[0],
                Ecr0Length = BitConverter.ToUInt16(new byte[] { byteArray[1], byteArray[2] }, 0),
                Ecr0 = new ArraySegment<byte>(byteArray, 3, 64).ToArray(),
                Ecr1Length = BitConverter.ToUInt16(new byte[] { byteArray[67], byteArray[68] }, 0),
                Ecr1 = new ArraySegment<byte>(byteArray, 69, 64).ToArray()
            };
        }

        /// <summary>
        /// Creates the expected ecr0.
        /// </summary>
        /// <returns></returns>
        private static Ecr0 CreateExpectedEcr0()
        {
            // Every field comes from constants. Lifecycle and RomHash may later be overwritten by
            // CheckEpscWithExpectedStructures and UpdateExpectedStructures.
            return new Ecr0
            {
                Tag = EpscConstants.Ecr0Constants.Tag.ConvertHexStringToByteArray(),
                Size = EpscConstants.Ecr0Constants.Size.ConvertHexStringToByteArray(),
                Version = EpscConstants.Ecr0Constants.Version,
                Lifecycle = EpscConstants.Ecr0Constants.Lifecycle,
                RomHash = EpscConstants.Ecr0Constants.RomHashQs2.ConvertHexStringToByteArray(),
                L0Hash = EpscConstants.Ecr0Constants.L0Hash.ConvertHexStringToByteArray(),
                Acr0Tag = EpscConstants.Ecr0Constants.Acr0Tag.ConvertHexStringToByteArray(),
                Acr0Size = EpscConstants.Ecr0Constants.Acr0Size.ConvertHexStringToByteArray(),
                Acr0Version = EpscConstants.Ecr0Constants.Acr0Version,
                Acr0JtagEnable1 = EpscConstants.Ecr0Constants.Acr0JtagEnable1,
                Acr0JtagEnable2 = EpscConstants.Ecr0Constants.Acr0JtagEnable2,
                Acr0UdsWrProtect = EpscConstants.Ecr0Constants.Acr0UdsWrProtect,
                Acr0UdvWrProtect = EpscConstants.Ecr0Constants.Acr0UdvWrProtect,
                Acr0L0bypass = EpscConstants.Ecr0Constants.Acr0L0bypass,
                Acr0UdsValid = EpscConstants.Ecr0Constants.Acr0UdsValid,
                Acr0UdvValid = EpscConstants.Ecr0Constants.Acr0UdvValid,
                Acr0L0hmacValid = EpscConstants.Ecr0Constants.Acr0L0hmacValid,
                Acr0TestInterface = EpscConstants.Ecr0Constants.Acr0TestInterface
            };
        }

        /// <summary>
        /// Creates the expected ecr1.
        /// </summary>
        /// <param name="calcCertDigest">The calculate certificate digest.</param>
        /// <param name="targetEcr1">The target ecr1.</param>
        /// <returns></returns>
        private static Ecr1 CreateExpectedEcr1(byte[] calcCertDigest, Ecr1 targetEcr1)
        {
            // Every field comes from constants except DevIdCertHash, which is the caller's
            // computed hash, and L1Hash, which is copied from the evidence.
            Ecr1 expectedEcr1 = new()
            {
                Tag = EpscConstants.Ecr1Constants.Tag.ConvertHexStringToByteArray(),
                Size = EpscConstants.Ecr1Constants.Size.ConvertHexStringToByteArray(),
                Version = EpscConstants.Ecr1Constants.Version,
                AuthConfig = EpscConstants.Ecr1Constants.AuthConfig,
                HeaderVersion = EpscConstants.Ecr1Constants.HeaderVersion,
                Reserved = EpscConstants.Ecr1Constants.Reserved.ConvertHexStringToByteArray(),
                DevIdCertHash = calcCertDigest,
                L1Hash = targetEcr1.L1Hash,
                RsaPubKey1Hash = EpscConstants.Ecr1Constants.RsaPubKey1Hash.ConvertHexStringToByteArray(),
                RsaPubKey2Hash = EpscConstants.Ecr1Constants.RsaPubKey2Hash.ConvertHexStringToByteArray(),
                HssPubKey1Hash = EpscConstants.Ecr1Constants.HssPubKey1Hash.ConvertHexStringToByteArray(),
                HssPubKey2Hash = EpscConstants.Ecr1Constants.HssPubKey2Hash.ConvertHexStringToByteArray()
            };

            // The three arrays are accepted alternatives for the second HSS key hash. If the
            // evidence carries any one of them, that array becomes the expectation; otherwise the
            // default HssPubKey2Hash constant stays.
            byte[] expectedHssKey2B = EpscConstants.Ecr1Constants.hssL2Prod0.ConvertHexStringToByteArray(); //09-12-2021
            byte[] commonFipHss1Key2Rev01 = EpscConstants.Ecr1Constants.hssL2Prod1.ConvertHexStringToByteArray(); //11_19_2019
            byte[] expectedHssKey2Rev09_28 = EpscConstants.Ecr1Constants.hssL2Prod2.ConvertHexStringToByteArray(); //09-28-2021

            if (expectedHssKey2B.SequenceEqual(targetEcr1.HssPubKey2Hash))
            {
                expectedEcr1.HssPubKey2Hash = expectedHssKey2B;
            }
            else if (commonFipHss1Key2Rev01.SequenceEqual(targetEcr1.HssPubKey2Hash))
            {
                expectedEcr1.HssPubKey2Hash = commonFipHss1Key2Rev01;
            }
            else if (expectedHssKey2Rev09_28.SequenceEqual(targetEcr1.HssPubKey2Hash))
            {
                expectedEcr1.HssPubKey2Hash = expectedHssKey2Rev09_28;
            }

            // Rsa Key. Skip LMS binding password.
            if ((expectedEcr1.AuthConfig & 0x01) == 0)
            {
                // With AuthConfig bit 0 clear, the Size2 constant is expected, matching the
                // RSA-mode layout handled in ParseEpscEvidence. AuthConfig here is still the
                // constant, so this branch depends only on constant values.
                expectedEcr1.Size = EpscConstants.Ecr1Constants.Size2.ConvertHexStringToByteArray();
            }

            return expectedEcr1;
        }

        /// <summary>
        /// Update the expected values in the given models object
        /// </summary>
        /// <param name="targetEcr1">In bios need to update the configurations of ecr0&ecr1</param>
        /// <param name="ecr0">Model object of ecr0</param>
        /// <param name="ecr1">Model object of ecr1</param>
        /// <param name="biosMajorVersion">BIOS major version </param>
        private static void UpdateExpectedStructures(Ecr1 targetEcr1, Ecr0 ecr0, Ecr1 ecr1, byte? biosMajorVersion)
        {
            // Outside production mode the lifecycle and AuthConfig expectations are always
            // replaced, whatever the BIOS version.
            ecr0.Lifecycle = EpscConstants.EcrAditionalConstants.Ecr0Lifecycle; // Force bypass lifecycle
            ecr1.AuthConfig = EpscConstants.EcrAditionalConstants.Ecr1AuthConfig; // Force bypass ecr1.AuthConfig

            if (biosMajorVersion.HasValue)
            {
                // Passes when the version byte is zero or its high nibble is 8. For example,
                // "01.00.05" gives 0x00 and "01.85.00" gives 0x85, and both pass. "01.12.00" gives
                // 0x12 and keeps the constant RSA and HSS expectations.
                if (biosMajorVersion == 0 || (biosMajorVersion & 0xf0) == 0x80)
                {
                    ecr1.RsaPubKey1Hash = EpscConstants.EcrAditionalConstants.Ecr1RsaPubKey1Hash.ConvertHexStringToByteArray();
                    // Both expected RSA slots refer to the same array, so the two expected key
                    // hashes hold one value.
                    ecr1.RsaPubKey2Hash = ecr1.RsaPubKey1Hash; // Force bypass RSA check

                    // Follows the same accept-if-present pattern as CreateExpectedEcr1, with a
                    // different set of three values. No match leaves whatever HssPubKey2Hash was
                    // already expected.
                    byte[] modeBase_2019Key2B = EpscConstants.EcrAditionalConstants.Ecr1HssL2Test0.ConvertHexStringToByteArray(); //07_24_2019
                    byte[] commonFipHss1Key2Rev09 = EpscConstants.EcrAditionalConstants.Ecr1HssL2Test1.ConvertHexStringToByteArray(); //07_22_2020
                    byte[] basenScanCoreHssKeyB = EpscConstants.EcrAditionalConstants.Ecr1HssL2Test2.ConvertHexStringToByteArray(); //07-26-2021

                    if (modeBase_2019Key2B.SequenceEqual(targetEcr1.HssPubKey2Hash))
                    {
                        ecr1.HssPubKey2Hash = modeBase_2019Key2B;
                    }
                    else if (commonFipHss1Key2Rev09.SequenceEqual(targetEcr1.HssPubKey2Hash))
                    {
                        ecr1.HssPubKey2Hash = commonFipHss1Key2Rev09;
                    }
                    else if (basenScanCoreHssKeyB.SequenceEqual(targetEcr1.HssPubKey2Hash))
                    {
                        ecr1.HssPubKey2Hash = basenScanCoreHssKeyB;
                    }

                    // Sizes are read as 16-bit values from the first two bytes in host order. When
                    // the evidence declares a smaller ECR1 than expected, its size is adopted and
                    // both HSS hashes are expected as zeros.
                    if (BitConverter.ToUInt16(targetEcr1.Size, 0) < BitConverter.ToUInt16(ecr1.Size, 0))
                    {
                        ecr1.AuthConfig = EpscConstants.EcrAditionalConstants.Ecr1AuthConfig;
                        ecr1.Size = targetEcr1.Size;

                        // Add padding
                        ecr1.HssPubKey1Hash = new byte[48];
                        // 48 zero bytes match the width of the hash fields sliced by
                        // ParseEpscEvidence.
                        ecr1.HssPubKey2Hash = new byte[48];
                    }
                }
            }
        }

        /// <summary>
        /// Gets the BIOS major version.
        /// </summary>
        /// <param name="systemBiosVersion">The system bios version.</param>
        /// <returns></returns>
        private static byte? GetBiosMajorVersion(string systemBiosVersion)
        {
            // Finds tokens made of three two-digit groups joined by dots, such as the "02.15.00"
            // in "Ver. 02.15.00".
            var regex = new Regex(@"\b\d{2}\.\d{2}\.\d{2}\b");
            var matches = regex.Matches(systemBiosVersion);
            if (matches.Count > 0)
            {
                // The middle group of the first match is read as hexadecimal, so "02.15.00" yields
                // 0x15 (21). Only digits can match, so the largest result is 0x99 (153) and
                // Convert.ToByte cannot overflow.
                return Convert.ToByte(matches[0].Value.Split('.')[1].Trim(), 16);
            }

            // With no matching token, UpdateExpectedStructures skips its version-dependent part.
            return null;
        }

        /// <summary>
        /// Checks the verify production flag.
        /// </summary>
        /// <param name="isProdEnv">if set to <c>true</c> [is prod env].</param>
        /// <param name="isProductionMode">if set to <c>true</c> [is production mode].</param>
        /// <param name="isDevLabMode">if set to <c>true</c> [is development lab mode].</param>
        /// <param name="verifyProd">if set to <c>true</c> [verify prod].</param>
        /// <param name="skipVerification">if set to <c>true</c> [skip verification].</param>
        /// <param name="log">The log.</param>
        /// <returns></returns>
        private static bool CheckVerifyProductionFlag(bool isProdEnv, bool isProductionMode, bool isDevLabMode, out bool verifyProd, out bool skipVerification, ILoggerAdapter log)
        {
            // verifyProd mirrors isProductionMode on every return path, including the failing
            // ones.
            verifyProd = isProductionMode;
            skipVerification = false;

            // A production environment must be production-locked, and isDevLabMode is ignored
            // there. Elsewhere either production mode or dev-lab mode is required. Dev-lab mode
            // outside production sets skipVerification even when production mode is also on.
            // Example: isProdEnv=false, isProductionMode=true, isDevLabMode=true returns true with
            // verifyProd and skipVerification both true.
            if (isProdEnv && !isProductionMode)
            {
                log.Error(EpscConstants.EpscErrorMessage, "Production system is not production locked");
                return false;
            }
            else if (!isProdEnv && !isProductionMode && !isDevLabMode)
            {
                log.Error(EpscConstants.EpscErrorMessage, "System is not in lab mode");
                return false;
            }
            else if (!isProdEnv && isDevLabMode)
            {
                // NGP lab mode has certificate expired. Skip verification
                skipVerification = true;
            }

            return true;
        }
    }
}
