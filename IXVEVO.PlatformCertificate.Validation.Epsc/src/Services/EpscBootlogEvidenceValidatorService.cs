/*
 * Checks a bootlog evidence object against reference inputs and fixed expected values, and builds
 * one report per call. ValidateEpscBootlogEvidence starts from the report returned by the
 * certificate chain service. It then either records a structure failure when the ECR0/ECR1 records
 * are absent, or runs the nonce, UUID, security posture, digest and part revision steps in that
 * order. Every private helper writes into the shared _epscBootloaderEvidenceReport field, adding
 * failure or skipped test names, so they only work after that field is set for the current call.
 * FinalizeReport runs last on both paths to deduplicate the names and derive the summary flags.
 */
namespace IXVEVO.PlatformCertificate.Validation.Epsc.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;
    using IXVEVO.PlatformCertificate.Validation.Commons.Models.Views;
    using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;
    using IXVEVO.PlatformCertificate.Validation.Epsc.Constants;
    using IXVEVO.PlatformCertificate.Validation.Epsc.Models;
    using IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports;
    using IXVEVO.PlatformCertificate.Validation.Epsc.Utilities;
    using IXVEVO.PlatformCertificate.Validation.Parser.Models;
    using Serilog;

    /// <summary>
    /// Validates IXVEVO EPSC bootlog evidence.
    /// </summary>
    /// <param name="epscCertificateChainValidationService">Optional certificate chain service.</param>
    public class EpscBootlogEvidenceValidatorService(
        IEpscCertificateChainValidationService? epscCertificateChainValidationService = null) : IEpscBootlogEvidenceValidatorService
    {
        /// <summary>
        /// A default chain validation service is built when none is injected, so the parameterless
        /// constructor still runs the certificate checks before the evidence checks.
        /// </summary>
        private readonly IEpscCertificateChainValidationService _epscCertificateChainValidationService = epscCertificateChainValidationService ?? new EpscCertificateChainValidationService();
        /// <summary>
        /// Starting placeholder only; ValidateEpscBootlogEvidence replaces it at the start of each
        /// call, and every helper below reads and writes this field instead of taking the report as
        /// a parameter.
        /// </summary>
        private EpscBootloaderEvidenceReport _epscBootloaderEvidenceReport = new EpscBootloaderEvidenceReport();

        /// <summary>
        /// Validates EPSC bootlog evidence against expected metadata, nonce, and evidence checks.
        /// </summary>
        /// <param name="inputs">The EPSC bootlog evidence validation inputs containing metadata, nonce, and evidence object.</param>
        /// <param name="loadedCertificateData">The loaded certificate data including device certificate, certificate chain, and trusted certificates.</param>
        /// <returns>An EpscBootloaderEvidenceReport containing the EPSC evidence validation report.</returns>
        public EpscBootloaderEvidenceReport ValidateEpscBootlogEvidence(EpscBootlogEvidenceValidationDataInputs inputs, LoadedCertificateData loadedCertificateData)
        {
            // The chain validation report becomes the base report, so any failures it already
            // holds stay in FailedTests and count against AllTestsPassed. A null result falls back
            // to an empty report so the steps below never write to null.
            _epscBootloaderEvidenceReport = _epscCertificateChainValidationService.DoCertificateChainValidation(inputs, loadedCertificateData) ?? new EpscBootloaderEvidenceReport();

            // A missing evidence object is replaced by an empty view, so the code below can read
            // its fields without null checks.
            var epscBootlogEvidenceView = inputs.EvidenceObject ?? new EpscBootlogEvidenceView();
            // The patterns both check the types and bind ecr0 and ecr1 for the later steps. If
            // either record is null or of another type, none of the content checks run.
            if (epscBootlogEvidenceView.Ecr0 is not EpscEcr0Data ecr0 || epscBootlogEvidenceView.Ecr1 is not EpscEcr1Data ecr1)
            {
                Log.Warning("EpSC evidence object does not include valid ECR0/ECR1 data structures.");
                // Only the structure failure is recorded on this path, along with whatever the
                // chain report already held. The nonce and UUID checks are not run, so their
                // report values are set to false directly.
                _epscBootloaderEvidenceReport.AddFailure("EpscEvidenceStructureInvalid");
                // Set before FinalizeReport, which ANDs this flag with an empty-failure check.
                // Setting it false here keeps the result failed even if the failure list were
                // empty.
                _epscBootloaderEvidenceReport.AllTestsPassed = false;
                _epscBootloaderEvidenceReport.ReferenceNonceInEvidence = false;
                _epscBootloaderEvidenceReport.ReferenceUuidInEvidence = false;
                // The identifying values are still copied on the failure path so the report shows
                // what the evidence claimed, even though nothing was compared.
                _epscBootloaderEvidenceReport.ReferenceUuid = inputs.Uuid ?? string.Empty;
                _epscBootloaderEvidenceReport.EpscEvidenceUuid = epscBootlogEvidenceView.Uuid ?? string.Empty;
                _epscBootloaderEvidenceReport.EpscEvidenceNonce = EpscCommonUtility.ToHex(epscBootlogEvidenceView.Nonce);
                _epscBootloaderEvidenceReport.AttestationCertDigestInEvidence = EpscCommonUtility.ToHex(epscBootlogEvidenceView.AttestationCertDigest);
                // FinalizeReport runs on both exit paths so the failure and skipped lists are
                // always deduplicated and sorted when returned.
                FinalizeReport();
                return _epscBootloaderEvidenceReport;
            }

            // The chain service may leave TrustAnchor empty; "None" is written so the report never
            // shows a blank anchor on the full-check path.
            if (string.IsNullOrEmpty(_epscBootloaderEvidenceReport.TrustAnchor))
            {
                _epscBootloaderEvidenceReport.TrustAnchor = "None";
            }

            _epscBootloaderEvidenceReport.ReferenceUuid = inputs.Uuid ?? string.Empty;
            _epscBootloaderEvidenceReport.EpscEvidenceUuid = epscBootlogEvidenceView.Uuid ?? string.Empty;
            _epscBootloaderEvidenceReport.EpscEvidenceNonce = EpscCommonUtility.ToHex(epscBootlogEvidenceView.Nonce);
            _epscBootloaderEvidenceReport.AttestationCertDigestInEvidence = EpscCommonUtility.ToHex(epscBootlogEvidenceView.AttestationCertDigest);

            // Each Verify call runs against the report set above and may add a failure or a
            // skipped name before ToReportValue turns its outcome into the report field. The text
            // passed alongside labels the case where no reference value was given.
            var nonceOutcome = VerifyNonce(epscBootlogEvidenceView.Nonce, inputs.Nonce);
            _epscBootloaderEvidenceReport.ReferenceNonceInEvidence = ValidationCheckOutcomeExtensions.ToReportValue(nonceOutcome, "Not Run - No reference nonce provided");
            var uuidOutcome = VerifyUuid(epscBootlogEvidenceView.Uuid, inputs.Uuid);
            _epscBootloaderEvidenceReport.ReferenceUuidInEvidence = ValidationCheckOutcomeExtensions.ToReportValue(uuidOutcome, "Not Run - No reference UUID provided");
            // The posture step must run before SetDigestFields, which copies its digest pass flags
            // into the report, and DeterminePartRevision reads the same ROM hash separately.
            var securityResult = EvaluateSecurityPosture(ecr0, ecr1);
            SetDigestFields(ecr0, ecr1, securityResult);
            DeterminePartRevision(ecr0);
            FinalizeReport();
            return _epscBootloaderEvidenceReport;
        }

        /// <summary>
        /// Verifies the nonce from the evidence object against the expected nonce provided in inputs.
        /// </summary>
        /// <param name="evidenceNonce">The nonce retrieved from the evidence object.</param>
        /// <param name="nonce">The expected nonce from inputs.</param>
        /// <returns>Passed if the nonce matches; Skipped if no nonce is provided; Failed if nonce validation fails.</returns>
        private ValidationCheckOutcome VerifyNonce(byte[]? evidenceNonce, byte[]? nonce)
        {
            // A null or empty reference nonce means the caller asked for no nonce check. It is
            // recorded as skipped, not failed, which later makes AllTestsRun false.
            if (nonce == null || nonce.Length == 0)
            {
                _epscBootloaderEvidenceReport.SkippedTests.AddSkippedTest("ReferenceNonceInEvidence");
                return ValidationCheckOutcome.Skipped;
            }

            // The reference is written to the report before the size and content checks, so a
            // rejected reference still appears in the output.
            _epscBootloaderEvidenceReport.ReferenceNonce = EpscCommonUtility.ToHex(nonce);

            // Three ways to fail: the reference length differs from RequiredNonceSize, the
            // evidence has no nonce, or the bytes differ. A reference of the wrong size therefore
            // fails even when the evidence holds the same bytes.
            if (nonce.Length != EpscCertificateConstants.RequiredNonceSize || evidenceNonce == null || !ByteUtility.FixedTimeEquals(evidenceNonce, nonce))
            {
                _epscBootloaderEvidenceReport.AddFailure("ReferenceNonceInEvidence");
                return ValidationCheckOutcome.Failed;
            }

            return ValidationCheckOutcome.Passed;
        }

        /// <summary>
        /// Verifies the UUID from the evidence object against the expected UUID provided in inputs.
        /// </summary>
        /// <param name="evidenceUuid">The UUID retrieved from the evidence object.</param>
        /// <param name="referenceUuid">The expected UUID from inputs.</param>
        /// <returns>Passed if the UUID matches; Skipped if no UUID is provided; Failed if UUID validation fails.</returns>
        private ValidationCheckOutcome VerifyUuid(string? evidenceUuid, string? referenceUuid)
        {
            // Same skip rule as the nonce: a null or empty reference UUID records a skipped test
            // and leaves the result as Skipped.
            if (string.IsNullOrEmpty(referenceUuid))
            {
                _epscBootloaderEvidenceReport.SkippedTests.AddSkippedTest("ReferenceUuidInEvidence");
                return ValidationCheckOutcome.Skipped;
            }

            // The comparison ignores letter case, so "ABC-1" matches "abc-1". A null evidence UUID
            // is compared as empty text and so fails against any non-empty reference.
            if (!string.Equals(evidenceUuid ?? string.Empty, referenceUuid, StringComparison.OrdinalIgnoreCase))
            {
                _epscBootloaderEvidenceReport.AddFailure("ReferenceUuidInEvidence");
                return ValidationCheckOutcome.Failed;
            }

            return ValidationCheckOutcome.Passed;
        }

        /// <summary>
        /// Performs all IXVEVO EPSC security tests.
        /// </summary>
        /// <param name="ecr0">The EPSC ECR0 data.</param>
        /// <param name="ecr1">The EPSC ECR1 data.</param>
        /// <returns>Security evaluation results.</returns>
        private SecurityEvaluationResult EvaluateSecurityPosture(EpscEcr0Data ecr0, EpscEcr1Data ecr1)
        {
            // The expected ROM hash depends on which known revision the evidence ROM hash matches,
            // so it is chosen before the digest checks use it.
            var expectedRomHash = DetermineExpectedRomHash(ecr0);
            var digestResults = EvaluateDigests(ecr0, ecr1, expectedRomHash);
            bool generalTest = EvaluateRecordStructure(ecr0, ecr1);
            // The auth config step returns the overall comparison result plus three posture flags
            // that are derived from the same byte.
            var (authConfigTest, isQuantumSafe, isTestSignedFirmware, isDeveloperModeEnabled) = EvaluateAuthConfig(ecr1);
            bool debugInterfaceTest = EvaluateDebugInterfaces(ecr0);
            bool deviceIdentityAssetsTest = EvaluateDeviceIdentityAssets(ecr0);
            var (softRomPolicyTest, testInterfacesTest, lifecycleFuseTest) = EvaluateFirmwareIntegrity(ecr0);

            // The posture entries take the raw flags. The quantum-safe, test-signed and
            // developer-mode entries come from authConfig bits, not from pass or fail comparisons.
            _epscBootloaderEvidenceReport.EpscFirmwareSecurityPosture.QuantumSafe.TestPassed = isQuantumSafe;
            _epscBootloaderEvidenceReport.EpscFirmwareSecurityPosture.TestSignedFirmware.TestPassed = isTestSignedFirmware;
            _epscBootloaderEvidenceReport.EpscFirmwareSecurityPosture.DeveloperMode.TestPassed = isDeveloperModeEnabled;
            _epscBootloaderEvidenceReport.EpscFirmwareSecurityPosture.DebugInterfaces.TestPassed = debugInterfaceTest;
            _epscBootloaderEvidenceReport.EpscFirmwareSecurityPosture.DeviceIdentityAssets.TestPassed = deviceIdentityAssetsTest;
            _epscBootloaderEvidenceReport.EpscFirmwareSecurityPosture.SoftRomLocked.TestPassed = softRomPolicyTest;
            _epscBootloaderEvidenceReport.EpscFirmwareSecurityPosture.ManufacturingTestInterfaces.TestPassed = testInterfacesTest;
            _epscBootloaderEvidenceReport.EpscFirmwareSecurityPosture.LifecycleProductionMode.TestPassed = lifecycleFuseTest;

            // Collects every check result in one object. SetDigestFields reads the digest-related
            // members (RomTest, SoftRomDigestTest and the four key tests).
            return new SecurityEvaluationResult
            {
                GeneralTest = generalTest,
                AuthConfigTest = authConfigTest,
                DebugInterfaceTest = debugInterfaceTest,
                DeviceIdentityAssetsTest = deviceIdentityAssetsTest,
                RomTest = digestResults.RomDigestPassed,
                SoftRomPolicyTest = softRomPolicyTest,
                SoftRomDigestTest = digestResults.SoftRomDigestPassed,
                TestInterfacesTest = testInterfacesTest,
                LifecycleFuseTest = lifecycleFuseTest,
                RsaK1Test = digestResults.RsaKey1DigestPassed,
                RsaK2Test = digestResults.RsaKey2DigestPassed,
                HssK1Test = digestResults.HssKey1DigestPassed,
                HssK2Test = digestResults.HssKey2DigestPassed,
                QuantumSafe = isQuantumSafe,
                TestSignedFirmware = isTestSignedFirmware,
                DeveloperMode = isDeveloperModeEnabled,
            };
        }

        /// <summary>
        /// Determines the expected ROM hash based on the ECR0 data.
        /// </summary>
        /// <param name="ecr0">The EPSC ECR0 data.</param>
        /// <returns>The expected ROM hash.</returns>
        private static byte[] DetermineExpectedRomHash(EpscEcr0Data ecr0)
        {
            // Only an exact B2 match selects the B2 hash. A null ROM hash, or one matching neither
            // revision, is judged against B1, so an unknown ROM fails the ROM digest check that
            // follows.
            if (ecr0.RomHash is null || !ByteUtility.FixedTimeEquals(ecr0.RomHash, EpscBootlogExpectedValues.Ecr0.RomHashB2))
            {
                return EpscBootlogExpectedValues.Ecr0.RomHashB1;
            }
            else
            {
                return EpscBootlogExpectedValues.Ecr0.RomHashB2;
            }
        }

        /// <summary>
        /// Evaluates digest-related tests for ROM, SoftROM, and RSA/HSS keys.
        /// </summary>
        /// <param name="ecr0">The EPSC ECR0 data.</param>
        /// <param name="ecr1">The EPSC ECR1 data.</param>
        /// <param name="expectedRomHash">The expected ROM hash.</param>
        /// <returns>The digest validation results.</returns>
        private DigestValidationResult EvaluateDigests(EpscEcr0Data ecr0, EpscEcr1Data ecr1, byte[] expectedRomHash)
        {
            // Every digest except the second HSS key is checked against a single candidate. Each
            // call records its own failure name, so one bad digest does not hide the others.
            bool romDigestPassed = IsExpectedByteArrayMatch(
                ecr0.RomHash,
                [expectedRomHash],
                "Ecr0.romHash");

            bool softRomDigestPassed = IsExpectedByteArrayMatch(
                ecr0.L0Hash,
                [EpscBootlogExpectedValues.Ecr0.L0Hash],
                "Ecr0.L0Hash");

            bool rsaKey1DigestPassed = IsExpectedByteArrayMatch(
                ecr1.RsaPubKey1Hash,
                [EpscBootlogExpectedValues.Ecr1.RsaPubKey1Hash],
                "Ecr1.rsaPubKey1Hash");

            bool rsaKey2DigestPassed = IsExpectedByteArrayMatch(
                ecr1.RsaPubKey2Hash,
                [EpscBootlogExpectedValues.Ecr1.RsaPubKey2Hash],
                "Ecr1.rsaPubKey2Hash");

            bool hssKey1DigestPassed = IsExpectedByteArrayMatch(
                ecr1.HssPubKey1Hash,
                [EpscBootlogExpectedValues.Ecr1.HssPubKey1Hash],
                "Ecr1.hssPubKey1Hash");

            // The second HSS key hash is accepted if it equals any entry in ValidHssPubKey2Hashes,
            // the only check here with several allowed values.
            bool hssKey2DigestPassed = IsExpectedByteArrayMatch(
                ecr1.HssPubKey2Hash,
                EpscBootlogExpectedValues.ValidHssPubKey2Hashes,
                "Ecr1.hssPubKey2Hash");

            return new DigestValidationResult
            {
                RomDigestPassed = romDigestPassed,
                SoftRomDigestPassed = softRomDigestPassed,
                RsaKey1DigestPassed = rsaKey1DigestPassed,
                RsaKey2DigestPassed = rsaKey2DigestPassed,
                HssKey1DigestPassed = hssKey1DigestPassed,
                HssKey2DigestPassed = hssKey2DigestPassed
            };
        }

        /// <summary>
        /// Evaluates authentication configuration tests.
        /// </summary>
        /// <param name="ecr1">The EPSC ECR1 data.</param>
        /// <returns>Tuple containing (authConfigTest, isQuantumSafe, isTestSignedFirmware, isDeveloperModeEnabled).</returns>
        private (bool authConfigTest, bool isQuantumSafe, bool isTestSignedFirmware, bool isDeveloperModeEnabled) EvaluateAuthConfig(EpscEcr1Data ecr1)
        {
            // The whole byte must equal 0x03, which is bits 0 and 1 set and bit 2 clear. The field
            // name and report are passed so the comparison can be recorded under
            // "Ecr1.authConfig".
            bool authConfigTest = EpscBootlogValidationUtilities.CompareSingleByte(
                _epscBootloaderEvidenceReport,
                "Ecr1.authConfig",
                ecr1.AuthConfig,
                0x03);

            // The flags start true because an authConfig of exactly 0x03 already means bit 0 set,
            // bit 1 set and bit 2 clear, which the bit tests below would also give.
            bool isQuantumSafe = true;
            bool isTestSignedFirmware = true;
            bool isDeveloperModeEnabled = true;

            // On a mismatch each flag is read from its own bit. For example 0x05 gives
            // quantum-safe true (bit 0 set), test-signed false (bit 1 clear) and developer-mode
            // false (bit 2 set). 0x07 keeps the first two true but sets developer-mode false.
            if (!authConfigTest)
            {
                isQuantumSafe = (ecr1.AuthConfig & 0x01) == 0x01; // Bit[0] Revocation state
                isTestSignedFirmware = (ecr1.AuthConfig & 0x02) == 0x02; // Bit[1] Active key color
                isDeveloperModeEnabled = (ecr1.AuthConfig & 0x04) == 0x00; // Bit[2] Attestation mode
            }

            return (authConfigTest, isQuantumSafe, isTestSignedFirmware, isDeveloperModeEnabled);
        }

        /// <summary>
        /// Evaluates ECR structure and reserved field tests.
        /// </summary>
        /// <param name="ecr0">The EPSC ECR0 data.</param>
        /// <param name="ecr1">The EPSC ECR1 data.</param>
        /// <returns>True if all record structure checks pass; false otherwise.</returns>
        private bool EvaluateRecordStructure(EpscEcr0Data ecr0, EpscEcr1Data ecr1)
        {
            // The checks use &= rather than && so every comparison runs and can record its own
            // field name even after an earlier one has failed.
            bool isRecordStructureValid = true;

            isRecordStructureValid &= EpscBootlogValidationUtilities.CompareByteArray(_epscBootloaderEvidenceReport, "Ecr0.tag", ecr0.Tag, EpscBootlogExpectedValues.Ecr0.Tag);
            isRecordStructureValid &= EpscBootlogValidationUtilities.CompareByteArray(_epscBootloaderEvidenceReport, "Ecr0.size", ecr0.Size, EpscBootlogExpectedValues.Ecr0.Size);
            // Version bytes for ECR0, ACR0 and ECR1 must all be 0x00, while ECR1's header version
            // below must be 0x01.
            isRecordStructureValid &= EpscBootlogValidationUtilities.CompareSingleByte(_epscBootloaderEvidenceReport, "Ecr0.version", ecr0.Version, 0x00);
            isRecordStructureValid &= EpscBootlogValidationUtilities.CompareByteArray(_epscBootloaderEvidenceReport, "Ecr0.Acr0_tag", ecr0.Acr0Tag, EpscBootlogExpectedValues.Acr0.Tag);
            isRecordStructureValid &= EpscBootlogValidationUtilities.CompareByteArray(_epscBootloaderEvidenceReport, "Ecr0.Acr0_size", ecr0.Acr0Size, EpscBootlogExpectedValues.Acr0.Size);
            isRecordStructureValid &= EpscBootlogValidationUtilities.CompareSingleByte(_epscBootloaderEvidenceReport, "Ecr0.Acr0_version", ecr0.Acr0Version, 0x00);
            isRecordStructureValid &= EpscBootlogValidationUtilities.CompareByteArray(_epscBootloaderEvidenceReport, "Ecr1.tag", ecr1.Tag, EpscBootlogExpectedValues.Ecr1.Tag);
            isRecordStructureValid &= EpscBootlogValidationUtilities.CompareByteArray(_epscBootloaderEvidenceReport, "Ecr1.size", ecr1.Size, EpscBootlogExpectedValues.Ecr1.Size);
            isRecordStructureValid &= EpscBootlogValidationUtilities.CompareSingleByte(_epscBootloaderEvidenceReport, "Ecr1.version", ecr1.Version, 0x00);
            isRecordStructureValid &= EpscBootlogValidationUtilities.CompareSingleByte(_epscBootloaderEvidenceReport, "Ecr1.headerVersion", ecr1.HeaderVersion, 0x01);
            isRecordStructureValid &= EpscBootlogValidationUtilities.CompareByteArray(_epscBootloaderEvidenceReport, "Ecr1.Reserved", ecr1.Reserved, EpscBootlogExpectedValues.Ecr1.Reserved);
            return isRecordStructureValid;
        }

        /// <summary>
        /// Evaluates debug interface tests.
        /// </summary>
        /// <param name="ecr0">The EPSC ECR0 data.</param>
        /// <returns>True if debug interface checks pass; false otherwise.</returns>
        private bool EvaluateDebugInterfaces(EpscEcr0Data ecr0)
        {
            // Both comparisons are stored in locals before the && so the second still runs, and
            // can record its result, when the first fails.
            bool debugInterfaceTest1 = EpscBootlogValidationUtilities.CompareSingleByte(_epscBootloaderEvidenceReport, "Ecr0.Acr0_jtagEnable1", ecr0.Acr0JtagEnable1, 0x66);
            bool debugInterfaceTest2 = EpscBootlogValidationUtilities.CompareSingleByte(_epscBootloaderEvidenceReport, "Ecr0.Acr0_jtagEnable2", ecr0.Acr0JtagEnable2, 0x06);
            return debugInterfaceTest1 && debugInterfaceTest2;
        }

        /// <summary>
        /// Evaluates device identity asset tests.
        /// </summary>
        /// <param name="ecr0">The EPSC ECR0 data.</param>
        /// <returns>True if device identity asset checks pass; false otherwise.</returns>
        private bool EvaluateDeviceIdentityAssets(EpscEcr0Data ecr0)
        {
            // All four comparisons run before the combined && for the same reason. Write-protect
            // bytes expect 0x0F and 0xFF, and both validity bytes expect 0x3A.
            bool deviceIdentityWriteLockTest1 = EpscBootlogValidationUtilities.CompareSingleByte(_epscBootloaderEvidenceReport, "Ecr0.Acr0_udsWrProtect", ecr0.Acr0UdsWrProtect, 0x0F);
            bool deviceIdentityWriteLockTest2 = EpscBootlogValidationUtilities.CompareSingleByte(_epscBootloaderEvidenceReport, "Ecr0.Acr0_udvWrProtect", ecr0.Acr0UdvWrProtect, 0xFF);
            bool deviceIdentityAssetsTest1 = EpscBootlogValidationUtilities.CompareSingleByte(_epscBootloaderEvidenceReport, "Ecr0.Acr0_udsValid", ecr0.Acr0UdsValid, 0x3A);
            bool deviceIdentityAssetsTest2 = EpscBootlogValidationUtilities.CompareSingleByte(_epscBootloaderEvidenceReport, "Ecr0.Acr0_udvValid", ecr0.Acr0UdvValid, 0x3A);
            return deviceIdentityWriteLockTest1 && deviceIdentityWriteLockTest2 && deviceIdentityAssetsTest1 && deviceIdentityAssetsTest2;
        }

        /// <summary>
        /// Evaluates firmware integrity tests.
        /// </summary>
        /// <param name="ecr0">The EPSC ECR0 data.</param>
        /// <returns>Tuple containing (softRomPolicyTest, testInterfacesTest, lifecycleFuseTest).</returns>
        private (bool softRomPolicyTest, bool testInterfacesTest, bool lifecycleFuseTest) EvaluateFirmwareIntegrity(EpscEcr0Data ecr0)
        {
            // The SoftROM policy passes only when the bypass byte is 0xF0 and the HMAC validity
            // byte is 0x3A. The test interface and lifecycle bytes are each expected to be 0x66.
            bool softRomPolicyTestPolicyTest = EpscBootlogValidationUtilities.CompareSingleByte(_epscBootloaderEvidenceReport, "Ecr0.Acr0_L0bypass", ecr0.Acr0L0Bypass, 0xF0);
            bool softRomPolicyTestHmacTest = EpscBootlogValidationUtilities.CompareSingleByte(_epscBootloaderEvidenceReport, "Ecr0.Acr0_L0hmacValid", ecr0.Acr0L0HmacValid, 0x3A);
            bool softRomPolicyTest = softRomPolicyTestPolicyTest && softRomPolicyTestHmacTest;
            bool testInterfacesTest = EpscBootlogValidationUtilities.CompareSingleByte(_epscBootloaderEvidenceReport, "Ecr0.Acr0_testInterface", ecr0.Acr0TestInterface, 0x66);
            bool lifecycleFuseTest = EpscBootlogValidationUtilities.CompareSingleByte(_epscBootloaderEvidenceReport, "Ecr0.lifecycle", ecr0.Lifecycle, 0x66);
            return (softRomPolicyTest, testInterfacesTest, lifecycleFuseTest);
        }

        /// <summary>
        /// Sets digest fields in the EPSC evidence report.
        /// </summary>
        /// <param name="ecr0">The EPSC ECR0 data.</param>
        /// <param name="ecr1">The EPSC ECR1 data.</param>
        /// <param name="securityResult">Security evaluation results.</param>
        private void SetDigestFields(EpscEcr0Data ecr0, EpscEcr1Data ecr1, SecurityEvaluationResult securityResult)
        {
            // Each digest entry pairs the hex text of the evidence value with the pass flag
            // computed in EvaluateDigests, so the two always describe the same bytes.
            _epscBootloaderEvidenceReport.DigestsInEvidence.Rom.Sha512Digest = EpscCommonUtility.ToHex(ecr0.RomHash);
            _epscBootloaderEvidenceReport.DigestsInEvidence.Rom.TestPassed = securityResult.RomTest;

            _epscBootloaderEvidenceReport.DigestsInEvidence.SoftRom.Sha512Digest = EpscCommonUtility.ToHex(ecr0.L0Hash);
            _epscBootloaderEvidenceReport.DigestsInEvidence.SoftRom.TestPassed = securityResult.SoftRomDigestTest;

            _epscBootloaderEvidenceReport.DigestsInEvidence.DeviceIdCert.Sha384Digest = EpscCommonUtility.ToHex(ecr1.DevIdCertHash);
            // The device ID certificate result comes from the chain validation report, not from
            // this class. When that value is null the pass flag stays null rather than becoming
            // false.
            if (_epscBootloaderEvidenceReport.DeviceIdCertDigestMatchesEvidence is bool deviceIdCertMatchesEvidence)
            {
                _epscBootloaderEvidenceReport.DigestsInEvidence.DeviceIdCert.TestPassed = deviceIdCertMatchesEvidence;
            }
            else
            {
                _epscBootloaderEvidenceReport.DigestsInEvidence.DeviceIdCert.TestPassed = null;
            }

            // The firmware digest is only copied as hex; no pass flag is set for it here.
            _epscBootloaderEvidenceReport.DigestsInEvidence.Firmware.Sha384Digest = EpscCommonUtility.ToHex(ecr1.L1Hash);

            // The hex string is computed once and reused both as the stored digest and as the key
            // used to look up the public key description.
            var rootRsaHash = EpscCommonUtility.ToHex(ecr1.RsaPubKey1Hash);
            _epscBootloaderEvidenceReport.DigestsInEvidence.RootRsaKey.Sha384Digest = rootRsaHash;
            _epscBootloaderEvidenceReport.DigestsInEvidence.RootRsaKey.TestPassed = securityResult.RsaK1Test;
            _epscBootloaderEvidenceReport.DigestsInEvidence.RootRsaKey.PublicKey = EpscBootlogValidationUtilities.GetPublicKeyDescription(rootRsaHash);

            var fwRsaHash = EpscCommonUtility.ToHex(ecr1.RsaPubKey2Hash);
            _epscBootloaderEvidenceReport.DigestsInEvidence.FwRsaKey.Sha384Digest = fwRsaHash;
            _epscBootloaderEvidenceReport.DigestsInEvidence.FwRsaKey.TestPassed = securityResult.RsaK2Test;
            _epscBootloaderEvidenceReport.DigestsInEvidence.FwRsaKey.PublicKey = EpscBootlogValidationUtilities.GetPublicKeyDescription(fwRsaHash);

            var rootHssHash = EpscCommonUtility.ToHex(ecr1.HssPubKey1Hash);
            _epscBootloaderEvidenceReport.DigestsInEvidence.RootHssKey.Sha384Digest = rootHssHash;
            _epscBootloaderEvidenceReport.DigestsInEvidence.RootHssKey.TestPassed = securityResult.HssK1Test;
            _epscBootloaderEvidenceReport.DigestsInEvidence.RootHssKey.PublicKey = EpscBootlogValidationUtilities.GetPublicKeyDescription(rootHssHash);

            var fwHssHash = EpscCommonUtility.ToHex(ecr1.HssPubKey2Hash);
            _epscBootloaderEvidenceReport.DigestsInEvidence.FwHssKey.Sha384Digest = fwHssHash;
            _epscBootloaderEvidenceReport.DigestsInEvidence.FwHssKey.TestPassed = securityResult.HssK2Test;
            _epscBootloaderEvidenceReport.DigestsInEvidence.FwHssKey.PublicKey = EpscBootlogValidationUtilities.GetPublicKeyDescription(fwHssHash);
        }

        /// <summary>
        /// Determines the part revision based on ROM hash.
        /// </summary>
        /// <param name="ecr0">The EPSC ECR0 data.</param>
        private void DeterminePartRevision(EpscEcr0Data ecr0)
        {
            // B2 is tested before B1, matching DetermineExpectedRomHash. A null ROM hash or one
            // matching neither constant gives "Unknown".
            if (ecr0.RomHash != null && ByteUtility.FixedTimeEquals(ecr0.RomHash, EpscBootlogExpectedValues.Ecr0.RomHashB2))
            {
                _epscBootloaderEvidenceReport.EpscPartRevision = "B2";
            }
            else if (ecr0.RomHash != null && ByteUtility.FixedTimeEquals(ecr0.RomHash, EpscBootlogExpectedValues.Ecr0.RomHashB1))
            {
                _epscBootloaderEvidenceReport.EpscPartRevision = "B1";
            }
            else
            {
                _epscBootloaderEvidenceReport.EpscPartRevision = "Unknown";
            }
        }

        /// <summary>
        /// Finalizes the report by setting test counters, deduplicating results, and logging.
        /// </summary>
        private void FinalizeReport()
        {
            // Failure and skipped names may repeat, since several steps and the chain service can
            // add the same name. They are deduplicated and sorted ordinally, so ["b","A","b"]
            // becomes ["A","b"].
            _epscBootloaderEvidenceReport.FailedTests = [.. _epscBootloaderEvidenceReport.FailedTests.Distinct(StringComparer.Ordinal).OrderBy(x => x, StringComparer.Ordinal)];
            _epscBootloaderEvidenceReport.SkippedTests = [.. _epscBootloaderEvidenceReport.SkippedTests.Distinct(StringComparer.Ordinal).OrderBy(x => x, StringComparer.Ordinal)];
            // AllTestsRun is derived only from the skipped list, so a missing reference nonce or
            // UUID alone makes it false.
            _epscBootloaderEvidenceReport.AllTestsRun = _epscBootloaderEvidenceReport.SkippedTests.Count == 0;
            // The earlier value of AllTestsPassed is kept in the AND, so a false set by the chain
            // report or by the structure-invalid path stays false even when no failure names
            // exist.
            _epscBootloaderEvidenceReport.AllTestsPassed = _epscBootloaderEvidenceReport.AllTestsPassed && _epscBootloaderEvidenceReport.FailedTests.Count == 0;

            if (_epscBootloaderEvidenceReport.AllTestsPassed)
            {
                Log.Information("All HPEpscEvidence Evaluations Passed");
            }
            else
            {
                Log.Warning("One or more HPEpscEvidence Evaluations Failed");
            }

            if (!_epscBootloaderEvidenceReport.AllTestsRun)
            {
                Log.Warning("One or more tests were not run");
            }
        }

        /// <summary>
        /// Validates a set of nullable byte arrays against a set of expected byte arrays.
        /// </summary>
        /// <param name="actual">The actual byte array.</param>
        /// <param name="expectedCandidates">The expected byte arrays.</param>
        /// <param name="failureName">The name of the failure to log if validation fails.</param>
        /// <returns>True if the actual byte array matches any of the expected byte arrays; otherwise, false.</returns>
        private bool IsExpectedByteArrayMatch(byte[]? actual, IEnumerable<byte[]> expectedCandidates, string failureName)
        {
            // A null or empty actual value always fails and records the failure name, without
            // looking at the candidates.
            if (actual == null || actual.Length == 0)
            {
                _epscBootloaderEvidenceReport.AddFailure(failureName);
                return false;
            }

            // Null candidates are ignored, and Any stops at the first candidate whose bytes match
            // exactly.
            if (expectedCandidates.Any(candidate => candidate is not null && ByteUtility.FixedTimeEquals(actual, candidate)))
            {
                return true;
            }

            // The failure name is recorded only when no candidate matched, so a passing check adds
            // nothing to the report.
            _epscBootloaderEvidenceReport.AddFailure(failureName);
            return false;
        }
    }
}
