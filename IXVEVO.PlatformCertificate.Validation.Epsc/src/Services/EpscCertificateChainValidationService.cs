using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Constants;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.Views;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;
using IXVEVO.PlatformCertificate.Validation.Epsc.Constants;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports.CertificateChainInfo;
using IXVEVO.PlatformCertificate.Validation.Epsc.Utilities;
using IXVEVO.PlatformCertificate.Validation.Parser.Models;
using IXVEVO.PlatformCertificate.Validation.Parser.Services;
using Serilog;
using CertificateInfo = IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports.CertificateChainInfo.CertificateInfo;
using Tests = IXVEVO.PlatformCertificate.Validation.Epsc.Constants.EpscValidationConstants.TestNames;

namespace IXVEVO.PlatformCertificate.Validation.Epsc.Services;

/// <summary>
/// Checks the EpSC certificate chain (the Device ID certificate is self-signed and issues the
/// Attestation certificate), the evidence signature made with the Attestation key, the certificate
/// digests the evidence carries, and the EpSC values held in the Platform Certificate. Each check
/// is written to a new report as passed, failed or skipped.
/// </summary>
/// <param name="certificateReadWriteService">Optional reader of the Platform Certificate's properties.</param>
public class EpscCertificateChainValidationService(ICertificateReadWriteService? certificateReadWriteService = null) : IEpscCertificateChainValidationService
{
    /// <summary>
    /// Created on first use, so a run without a Platform Certificate never builds it.
    /// </summary>
    private ICertificateReadWriteService? _certificateReadWriteService = certificateReadWriteService;

    /// <inheritdoc/>
    public EpscBootloaderEvidenceReport DoCertificateChainValidation(EpscBootlogEvidenceValidationDataInputs inputs, LoadedCertificateData loadedCertificateData)
    {
        var report = new EpscBootloaderEvidenceReport { TrustAnchor = EpscValidationConstants.ReportDefaults.TrustAnchorNone };
        var evidence = inputs.EvidenceObject ?? new EpscBootlogEvidenceView();
        var certificates = inputs.CertsObject ?? [];
        var deviceIdView = FindCertificate(certificates, EpscCertificateConstants.DeviceIdCertificateName);
        var attestationView = FindCertificate(certificates, EpscCertificateConstants.AttestationCertificateName);
        var deviceIdCert = deviceIdView?.Certificate;
        var attestationCert = attestationView?.Certificate;

        ValidateChain(report, deviceIdCert, attestationCert);

        // The Attestation certificate signs the evidence and its digest is in the evidence.
        if (attestationCert == null)
        {
            var skipMessage = attestationView == null
                ? EpscValidationConstants.TestSkippedMessage.AttestationNotProvided
                : EpscValidationConstants.TestSkippedMessage.AttestationCertSkipped;
            report.EvidenceSignatureValid = Skip(report, Tests.ValidationTests.EvidenceSignatureValid, skipMessage);
            report.AttestationCertDigestMatchesEvidence = Skip(report, Tests.ValidationTests.AttestationCertDigestMatchesEvidence, skipMessage);
        }
        else
        {
            report.EvidenceSignatureValid = Check(report, Tests.ValidationTests.EvidenceSignatureValid, VerifyEvidenceSignature(evidence, attestationCert));
            report.AttestationCertDigestMatchesEvidence = Check(report, Tests.ValidationTests.AttestationCertDigestMatchesEvidence,
                ByteUtility.FixedTimeEquals(EpscCommonUtility.ComputeSha384Hash(attestationCert.RawData), evidence.AttestationCertDigest));
        }

        if (deviceIdCert == null)
        {
            report.DeviceIdCertDigestMatchesEvidence = Skip(report, Tests.ValidationTests.DeviceIdCertDigestMatchesEvidence, EpscValidationConstants.TestSkippedMessage.EpscCertValidationSkipped);
        }
        else
        {
            var ecr1 = evidence.Ecr1 as EpscEcr1Data;
            report.DeviceIdCertDigestMatchesEvidence = Check(report, Tests.ValidationTests.DeviceIdCertDigestMatchesEvidence,
                ByteUtility.FixedTimeEquals(EpscCommonUtility.ComputeSha384Hash(deviceIdCert.RawData), ecr1?.DevIdCertHash));
        }

        ValidatePlatformCertificate(report, inputs, evidence, deviceIdCert, loadedCertificateData);
        return report;
    }

    /// <summary>
    /// Certificates are found by their report name, else by their place in the EpSC order.
    /// </summary>
    private static EpscCertificatesView? FindCertificate(EpscCertificatesView?[] certificates, string name)
    {
        return certificates.FirstOrDefault(c => c != null && string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase))
            ?? certificates.Where((c, index) => c != null && EpscCertificateConstants.GetCertificateName(index) == name).FirstOrDefault();
    }

    /// <summary>
    /// The Device ID certificate must be its own issuer and signer; the Attestation certificate
    /// must name it as issuer (subject and key identifier) and carry its signature.
    /// </summary>
    private static void ValidateChain(EpscBootloaderEvidenceReport report, X509Certificate2? deviceIdCert, X509Certificate2? attestationCert)
    {
        if (deviceIdCert == null || attestationCert == null)
        {
            report.EpscCertChainTests = Skip(report, Tests.ValidationTests.EpscCertChainTests, EpscValidationConstants.TestSkippedMessage.EpscCertValidationSkipped);
            if (deviceIdCert != null)
            {
                report.CertificateChainEvaluated.DeviceIdCert = ToCertificateInfo(EpscValidationConstants.ReportDefaults.HPEpscDeviceIdCertificate, deviceIdCert, false);
            }

            return;
        }

        var rootIssuerSameAsSubject = deviceIdCert.SubjectName.RawData.AsSpan().SequenceEqual(deviceIdCert.IssuerName.RawData);
        var rootCertSignatureValid = IsSignedBy(deviceIdCert, deviceIdCert);
        var leafIssuedByDeviceIdCert = attestationCert.IssuerName.RawData.AsSpan().SequenceEqual(deviceIdCert.SubjectName.RawData) && IsKeyIdentifierMatch(attestationCert, deviceIdCert);
        var leafCertSignatureValid = IsSignedBy(attestationCert, deviceIdCert);
        var rootValid = rootIssuerSameAsSubject && rootCertSignatureValid;
        var leafValid = leafIssuedByDeviceIdCert && leafCertSignatureValid;
        var result = new CertificateChainValidationResult
        {
            RootIssuerSameAsSubject = rootIssuerSameAsSubject,
            RootCertSignatureValid = rootCertSignatureValid,
            LeafIssuedByDeviceIdCert = leafIssuedByDeviceIdCert,
            LeafCertSignatureValid = leafCertSignatureValid,
            HasErrors = !(rootValid && leafValid)
        };

        Check(report, Tests.CertificateChainTest.EpSCDeviceIdCertIssuerSameAsSubject, result.RootIssuerSameAsSubject);
        Check(report, Tests.CertificateChainTest.EpscDeviceIdCertSignatureValid, result.RootCertSignatureValid);
        Check(report, Tests.CertificateChainTest.EpscAttestationCertIssuedByDeviceIdCert, result.LeafIssuedByDeviceIdCert);
        Check(report, Tests.CertificateChainTest.EpscAttestationCertSignatureValid, result.LeafCertSignatureValid);

        report.EpscCertChainTests = Check(report, Tests.ValidationTests.EpscCertChainTests, !result.HasErrors);
        report.CertificateChainEvaluated.DeviceIdCert = ToCertificateInfo(EpscValidationConstants.ReportDefaults.HPEpscDeviceIdCertificate, deviceIdCert, rootValid);
        report.CertificateChainEvaluated.AttestationCert = ToCertificateInfo(EpscValidationConstants.ReportDefaults.HPEpscAttestationCertificate, attestationCert, rootValid && leafValid);
        if (rootValid)
        {
            report.TrustAnchor = deviceIdCert.Thumbprint;
        }
    }

    /// <summary>
    /// The signature is 96 bytes, r and s of ECDSA P-384, over the signed part of the evidence.
    /// </summary>
    private static bool VerifyEvidenceSignature(EpscBootlogEvidenceView evidence, X509Certificate2 attestationCert)
    {
        try
        {
            using var key = attestationCert.GetECDsaPublicKey();
            if (key == null || evidence.SignedData == null || evidence.Signature == null)
            {
                return false;
            }

            return key.VerifyData(evidence.SignedData, evidence.Signature, HashAlgorithmName.SHA384, DSASignatureFormat.IeeeP1363FixedFieldConcatenation);
        }
        catch (CryptographicException ex)
        {
            Log.Warning("EpSC evidence signature could not be verified: {Message}", ex.Message);
            return false;
        }
    }

    /// <summary>
    /// Compares the Device ID digest and the UUIDs with the Platform Certificate's properties.
    /// </summary>
    private void ValidatePlatformCertificate(EpscBootloaderEvidenceReport report, EpscBootlogEvidenceValidationDataInputs inputs, EpscBootlogEvidenceView evidence,
        X509Certificate2? deviceIdCert, LoadedCertificateData? loadedCertificateData)
    {
        var info = new PlatformCertificateInfo { Name = EpscValidationConstants.ReportDefaults.HPPlatformCertificate };
        report.CertificateChainEvaluated.PlatformCert = info;
        if (loadedCertificateData?.Certificate == null)
        {
            const string skipped = EpscValidationConstants.TestSkippedMessage.PlatformCertificateValidationSkipped;
            info.EpscDeviceIdCertDigestInPlatCert = Skip(report, Tests.ValidationTests.EpscDeviceIdCertDigestInPlatCert, skipped);
            info.EpscEvidenceUuidInPlatCert = Skip(report, Tests.ValidationTests.EvidenceUuidInPlatCert, skipped);
            info.InputUuidInPlatCert = Skip(report, Tests.ValidationTests.ReferenceUuidInPlatCert, skipped);
            return;
        }

        var certificate = loadedCertificateData.Certificate;
        info.CertificateValidity = EpscValidationConstants.ReportMessages.PlatformCertificateValidityPending;
        try
        {
            info.Issuers = EpscCommonUtility.GetIssuers(certificate);
            _certificateReadWriteService ??= new CertificateReadWriteService();
            var properties = _certificateReadWriteService.GetPlatformCertificateProperties(certificate.GetAttributes());
            info.EpscDevIdCertSha384DigestProperty = properties.FirstOrDefault(p => p.PropertyName == DevicePropertyNames.EpscDeviceId)?.PropertyValue ?? string.Empty;
            info.PlatCertUuidProperty = properties.FirstOrDefault(p => p.PropertyName == DevicePropertyNames.Uuid)?.PropertyValue ?? string.Empty;
        }
        catch (Exception ex)
        {
            Log.Warning("Unable to read the Platform Certificate {Filename}: {Message}", loadedCertificateData.Filename, ex.Message);
            Check(report, Tests.ValidationTests.PlatformCertificateLoadError, false);
        }

        info.EpscDeviceIdCertDigestInPlatCert = deviceIdCert == null
            ? Skip(report, Tests.ValidationTests.EpscDeviceIdCertDigestInPlatCert, EpscValidationConstants.TestSkippedMessage.DeviceIdDigestSkipped)
            : Check(report, Tests.ValidationTests.EpscDeviceIdCertDigestInPlatCert,
                string.Equals(info.EpscDevIdCertSha384DigestProperty, EpscCommonUtility.ComputeSha384HashString(deviceIdCert.RawData), StringComparison.OrdinalIgnoreCase));
        info.EpscEvidenceUuidInPlatCert = string.IsNullOrEmpty(evidence.Uuid)
            ? Skip(report, Tests.ValidationTests.EvidenceUuidInPlatCert, EpscValidationConstants.TestSkippedMessage.DefaultSkipped)
            : Check(report, Tests.ValidationTests.EvidenceUuidInPlatCert, string.Equals(info.PlatCertUuidProperty, evidence.Uuid, StringComparison.OrdinalIgnoreCase));
        info.InputUuidInPlatCert = string.IsNullOrEmpty(inputs.Uuid)
            ? Skip(report, Tests.ValidationTests.ReferenceUuidInPlatCert, EpscValidationConstants.TestSkippedMessage.UuidSkipped)
            : Check(report, Tests.ValidationTests.ReferenceUuidInPlatCert, string.Equals(info.PlatCertUuidProperty, inputs.Uuid, StringComparison.OrdinalIgnoreCase));
    }

    private static bool IsSignedBy(X509Certificate2 certificate, X509Certificate2 issuer)
    {
        try
        {
            return new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(certificate.RawData)
                .IsSignatureValid(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(issuer.RawData).GetPublicKey());
        }
        catch (Exception ex)
        {
            Log.Warning("Signature check of {Subject} failed: {Message}", certificate.Subject, ex.Message);
            return false;
        }
    }

    /// <summary>
    /// The child's authority key identifier must equal the parent's subject key identifier; a
    /// child without one is matched by name alone.
    /// </summary>
    private static bool IsKeyIdentifierMatch(X509Certificate2 child, X509Certificate2 parent)
    {
        var authorityKeyId = child.Extensions.OfType<X509AuthorityKeyIdentifierExtension>().FirstOrDefault()?.KeyIdentifier;
        if (authorityKeyId == null)
        {
            return true;
        }

        var subjectKeyId = parent.Extensions.OfType<X509SubjectKeyIdentifierExtension>().FirstOrDefault()?.SubjectKeyIdentifierBytes;
        return subjectKeyId != null && authorityKeyId.Value.Span.SequenceEqual(subjectKeyId.Value.Span);
    }

    private static CertificateInfo ToCertificateInfo(string name, X509Certificate2 certificate, bool isValid)
    {
        return new CertificateInfo
        {
            Name = name,
            Subject = certificate.Subject,
            Issuer = certificate.Issuer,
            ThumbPrint = certificate.Thumbprint,
            Sha384Digest = EpscCommonUtility.ComputeSha384HashString(certificate.RawData),
            CertificateValid = isValid
        };
    }

    /// <summary>
    /// Records a failed check under its test name and gives the report value.
    /// </summary>
    private static object Check(EpscBootloaderEvidenceReport report, string testName, bool passed)
    {
        var outcome = passed ? ValidationCheckOutcome.Passed : ValidationCheckOutcome.Failed;
        if (!passed)
        {
            report.AddFailure(testName);
        }

        return outcome.ToReportValue(string.Empty);
    }

    /// <summary>
    /// Records a skipped check and gives its message as the report value.
    /// </summary>
    private static object Skip(EpscBootloaderEvidenceReport report, string testName, string message)
    {
        report.SkippedTests.AddSkippedTest(testName);
        return ValidationCheckOutcome.Skipped.ToReportValue(message);
    }
}
