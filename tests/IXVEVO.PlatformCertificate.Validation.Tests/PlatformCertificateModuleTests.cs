/*
 * Imports the built PowerShell module into runspaces and checks its EpSC and platform certificate
 * cmdlets on fixed data files, plus the command-line program on the same files. Run fails the test
 * on any PowerShell error, using the error text as the message. Validate reads the certificates
 * and evidence and runs the evidence validation with nonce bytes 0 to 31 and EvidenceUuid, both of
 * which the first test checks against the evidence file. A one-bit flip must fail only the
 * signature check. A platform certificate freshly made by Certificate.Creator must read back with
 * the platform, component and UUID it was built from.
 */
using System.Diagnostics;
using System.Management.Automation;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using IXVEVO.PlatformCertificate.Certificate.Creator.EpSC.Models;
using IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.Views;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports;
using IXVEVO.PlatformCertificate.Validation.Validator.Models.Views;
using Xunit;
using Platform = IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent.Platform;

namespace IXVEVO.PlatformCertificate.Validation.Tests;

/// <summary>
/// Runs the module's cmdlets in a PowerShell runspace after Import-Module of the built assembly,
/// on the EpSC data that data/make-epsc.sh makes.
/// </summary>
public class PlatformCertificateModuleTests
{
    private static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");
    private static readonly string CertsFile = Path.Combine(Data, "epsc-certs.pem");
    private static readonly string EvidenceFile = Path.Combine(Data, "epsc-evidence.bin");
    /// <summary>
    /// Must equal the UUID stored in the evidence file, as the first test asserts. The platform
    /// certificate test also reuses it as the UUID it builds into the certificate.
    /// </summary>
    private const string EvidenceUuid = "6F9619FF-8B86-D011-B42D-00C04FC964FF";

    private static List<object> Run(string script, params (string Name, object Value)[] variables)
    {
        using var ps = System.Management.Automation.PowerShell.Create();
        ps.AddCommand("Import-Module").AddParameter("Name", Path.Combine(AppContext.BaseDirectory, "IXVEVO.PlatformCertificate.Validation.PowerShell.dll")).Invoke();
        ps.Commands.Clear();
        foreach (var (name, value) in variables)
        {
            ps.Runspace.SessionStateProxy.SetVariable(name, value);
        }

        var output = ps.AddScript(script).Invoke();
        // The error records are joined into the assertion message, so a failing cmdlet shows why.
        Assert.False(ps.HadErrors, string.Join(Environment.NewLine, ps.Streams.Error));
        return output.Select(o => o.BaseObject).ToList();
    }

    private static EpscBootloaderEvidenceReport Validate(string evidenceFile)
    {
        return Assert.IsType<EpscBootloaderEvidenceReport>(Assert.Single(Run(
            "$certs = Get-HPEpscCerts -InFile $c; $evidence = Get-HPEpscBootlogEvidence -InFile $e; " +
            "Invoke-HPEpscBootlogEvidenceValidation -HPEpscEvidence $evidence -HPEpscCerts $certs -Nonce ([byte[]](0..31)) -Uuid $u",
            ("c", CertsFile), ("e", evidenceFile), ("u", EvidenceUuid))));
    }

    [Fact]
    public void EpscCertsAndEvidenceAreReadFromFiles()
    {
        var certs = Assert.IsType<EpscCertificatesView[]>(Assert.Single(Run("Get-HPEpscCerts -InFile $c", ("c", CertsFile))));
        Assert.Equal(new[] { "IXVEVO EpSC Device ID Certificate", "IXVEVO EpSC Attestation Certificate", "IXVEVO EpSC Device Authentication Certificate" }, certs.Select(c => c.Name));
        // Each certificate view's name must equal its certificate's common name.
        Assert.Equal(certs.Select(c => c.Name), certs.Select(c => c.Certificate!.GetNameInfo(X509NameType.SimpleName, false)));

        var evidence = Assert.IsType<EpscBootlogEvidenceView>(Assert.Single(Run("Get-HPEpscBootlogEvidence -InFile $e", ("e", EvidenceFile))));
        // Checks the raw data length, UUID and signature length parsed from the fixed evidence
        // file.
        Assert.Equal((645, EvidenceUuid, 96), (evidence.RawData!.Length, evidence.Uuid, evidence.Signature!.Length));
        Assert.Equal(Enumerable.Range(0, 32).Select(i => (byte)i), evidence.Nonce!);
    }

    [Fact]
    public void EvidenceValidationPassesOnTheDataItWasMadeWith()
    {
        var report = Validate(EvidenceFile);

        Assert.True(report.AllTestsPassed, string.Join(", ", report.FailedTests));
        Assert.Equal(true, report.EvidenceSignatureValid);
        Assert.Equal(true, report.EpscCertChainTests);
        Assert.Equal(true, report.DeviceIdCertDigestMatchesEvidence);
        Assert.Equal(true, report.AttestationCertDigestMatchesEvidence);
        Assert.Equal("B1", report.EpscPartRevision);
        // Only the Platform Certificate checks are left without a certificate.
        Assert.Equal(new[] { "EpscDeviceIdCertDigestInPlatCert", "EvidenceUuidInPlatCert", "ReferenceUuidInPlatCert" }, report.SkippedTests);
    }

    [Fact]
    public void EvidenceValidationFailsTheSignatureOnAFlippedByte()
    {
        // Byte 230 is in the firmware digest, which no other check reads.
        var evidence = File.ReadAllBytes(EvidenceFile);
        // XOR with 0x01 flips the lowest bit of the byte, so nothing but the signature should
        // fail.
        evidence[230] ^= 0x01;
        var tampered = Path.GetTempFileName();
        File.WriteAllBytes(tampered, evidence);

        var report = Validate(tampered);

        Assert.False(report.AllTestsPassed);
        Assert.Equal(false, report.EvidenceSignatureValid);
        // The tampered evidence must fail exactly one test, the signature check.
        Assert.Equal(new[] { "EvidenceSignatureValid" }, report.FailedTests);
        File.Delete(tampered);
    }

    [Fact]
    public void PlatformCertificateDataIsReadFromACertificateMadeByTheCertificateCreator()
    {
        // An RSA key serves as the endorsement key certificate. The creator only needs a
        // certificate to take the holder from.
        using var ekKey = RSA.Create(2048);
        using var ekCert = new CertificateRequest("CN=EK Issuer", ekKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
            .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
        var device = new DeviceComponent(
            new Platform("IXVEVO", "EliteBook 860", "1.0", "5CG1234XYZ"),
            new List<Component> { new(new ComponentClass("2.23.133.18.3.1", "00030003"), "IXVEVO", "", "8A22", "PKABC123", "false", "KBC 1.0", null) },
            new List<Property>());
        var certificate = new Certificate.Creator.PlatformCertificate().GenerateBaseCertificate(
            device, ekCert, "CN=Platform CA", "1A2B", $"Feature Byte\n3X47\nUniversally Unique Identifier (UUID)\n{EvidenceUuid}\n", false, new EpscFiles(), false, Array.Empty<byte>());
        var file = Path.GetTempFileName();
        File.WriteAllBytes(file, certificate.GetEncoded());

        var view = Assert.IsType<PlatformCertificateDataView>(Assert.Single(Run("Get-HPPlatformCertificateData -PlatformCertificate $p", ("p", file))));

        var system = view.PlatCertSystemData;
        Assert.Equal(("IXVEVO", "EliteBook 860", "5CG1234XYZ"), (system.PlatformManufacturer.Utf8String, system.PlatformModel.Utf8String, system.PlatformSerial.Utf8String));
        var baseboard = Assert.Single(system.Components);
        // The component given with the class values above is expected back as a Baseboard, with
        // its model and serial unchanged.
        Assert.Equal(("Baseboard", "8A22", "PKABC123"), (baseboard.Type, baseboard.ComponentModel, baseboard.ComponentSerial));
        Assert.Contains(system.PlatformProperties, p => p.PropertyName == "UUID" && p.PropertyValue == EvidenceUuid);
        // Read again, the data compares equal.
        Assert.Equal(view, Assert.Single(Run("Get-HPPlatformCertificateData -PlatformCertificate $p", ("p", file))));
        File.Delete(file);
    }

    [Fact]
    public void CommandLineValidatesTheEvidenceFiles()
    {
        // Runs the command-line program as a separate dotnet process. ArgumentList passes each
        // path as its own argument, with no manual quoting.
        var program = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (var argument in new[] { Path.Combine(AppContext.BaseDirectory, "IXVEVO.PlatformCertificate.Validation.Cli.dll"),
            "-ValidateEpscBootlogEvidence", "-EpscEvidenceFilepath", EvidenceFile, "-EpscCertsFilepath", CertsFile })
        {
            program.ArgumentList.Add(argument);
        }

        using var process = Process.Start(program)!;
        // Standard output is read to the end before WaitForExit, so the child cannot stall on a
        // full output pipe.
        var output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();

        // The message combines standard output and standard error, so a non-zero exit shows what
        // the program printed.
        Assert.True(process.ExitCode == 0, output + process.StandardError.ReadToEnd());
        // Both checks match the program's JSON text.
        Assert.Contains("\"EvidenceSignatureValid\": true", output);
        Assert.Contains("\"AllTestsPassed\": true", output);
    }
}
