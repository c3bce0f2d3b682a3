using System.Management.Automation;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.Views;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports;
using IXVEVO.PlatformCertificate.Validation.Validator.Models;
using IXVEVO.PlatformCertificate.Validation.Validator.Models.Views;
using Xunit;

namespace IXVEVO.PlatformCertificate.Device.Tests;

/// <summary>
/// Runs the module's cmdlets as pwsh does, on the device stand-ins: a copy of the WMI repository
/// (BIOS settings and EpSC call), a copy of the simulated TPM (EK certificate from data/make-device.sh),
/// a folder of UEFI variables and a working folder holding the ESP that MSFT_Partition's
/// AccessPaths names (the relative path \\?\Volume{…}\). The tests of this class run one after another.
/// </summary>
public sealed class DeviceJobsTests : IDisposable
{
    /// <summary>
    /// The UUID the repository reports for this PC; evidence and certificate results are expected
    /// to carry it.
    /// </summary>
    private const string Uuid = "B6E1D2A4-7C3F-4E58-9A21-3F0D8C6B5E17";
    private const string UefiVariable = "HpPlatformCertificateBase-B44ED025-A047-4312-9E62-A1C3ACC8684D.bin";
    private static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");
    /// <summary>
    /// Made per instance, so each fact starts from its own copies and Dispose removes them.
    /// </summary>
    private readonly string _folder = Directory.CreateTempSubdirectory("device-").FullName;
    private readonly string _uefi;
    private readonly string _esp;

    [DllImport("libc", EntryPoint = "setenv")]
    private static extern int NativeSetEnvironmentVariable(string name, string value, int overwrite);

    public DeviceJobsTests()
    {
        _uefi = Directory.CreateDirectory(Path.Combine(_folder, "uefi")).FullName;
        // Where backslash is not a path separator, the volume path and EFI\tcg\cert\platform are
        // each a single folder name under _folder. This is the file the module reaches through the
        // relative AccessPaths once Start sets the location, and only tests create it.
        _esp = Path.Combine(_folder, @"\\?\Volume{3d6e9b1a-42c7-4f0e-9a5d-8c21f7b04e93}\", @"EFI\tcg\cert\platform", "ElviNix.5CG4127HXT.BASE.cer");
        Directory.CreateDirectory(Path.Combine(_folder, "tpm"));
        // Tests work on copies, so they can overwrite the NV certificate or the repository without
        // touching the shared data files.
        File.Copy(Path.Combine(Data, "tpm", "nv-01C00002.bin"), Path.Combine(_folder, "tpm", "nv-01C00002.bin"));
        File.Copy(Path.Combine(Data, "repository.json"), Path.Combine(_folder, "repository.json"));
        Set("IXVEVO_WMI_REPOSITORY", Path.Combine(_folder, "repository.json"));
        Set("IXVEVO_TPM_STATE", Path.Combine(_folder, "tpm"));
        Set("IXVEVO_UEFI_STATE", _uefi);
    }

    public void Dispose() => Directory.Delete(_folder, true);

    /// <summary>Managed code reads .NET's copy of the environment, the native stand-ins libc's.</summary>
    private static void Set(string name, string value)
    {
        Environment.SetEnvironmentVariable(name, value);
        // The overwrite flag 1 replaces any value left by an earlier test in the native
        // environment.
        NativeSetEnvironmentVariable(name, value, 1);
    }

    private PowerShell Start(string script, params (string Name, object Value)[] variables)
    {
        var ps = PowerShell.Create();
        // Relative paths in the module, such as the ESP access path, resolve against this working
        // folder.
        ps.AddCommand("Set-Location").AddParameter("Path", _folder).Invoke();
        // Clearing after each Invoke keeps the setup commands out of the pipeline that later runs
        // the script.
        ps.Commands.Clear();
        ps.AddCommand("Import-Module").AddParameter("Name", Path.Combine(AppContext.BaseDirectory, "IXVEVO.PlatformCertificate.Validation.PowerShell.dll")).Invoke();
        ps.Commands.Clear();
        foreach (var (name, value) in variables)
        {
            // Each pair becomes a session variable that the script reads as $name.
            ps.Runspace.SessionStateProxy.SetVariable(name, value);
        }

        ps.AddScript(script);
        // Returned without being invoked; callers invoke it and dispose it.
        return ps;
    }

    private List<object> Run(string script, params (string Name, object Value)[] variables)
    {
        using var ps = Start(script, variables);
        var output = ps.Invoke();
        // Any error record fails the test, with all error texts as the message.
        Assert.False(ps.HadErrors, string.Join(Environment.NewLine, ps.Streams.Error));
        // BaseObject unwraps the PSObject, so callers can type-check the cmdlet's own object.
        return output.Select(o => o.BaseObject).ToList();
    }

    /// <summary>
    /// Requires exactly one output object of type T, so a cmdlet that returns an array here must
    /// emit the array as one object.
    /// </summary>
    private T RunOne<T>(string script, params (string Name, object Value)[] variables) => Assert.IsType<T>(Assert.Single(Run(script, variables)));

    private string RunError(string script, params (string Name, object Value)[] variables)
    {
        using var ps = Start(script, variables);
        ps.Invoke();
        // Output is ignored; exactly one error record is required, and its text is returned.
        return Assert.Single(ps.Streams.Error).ToString();
    }

    private static string DataFile(string name) => Path.Combine(Data, name);

    [Fact]
    public void EpscCertsAreReadFromTheBiosAndSaved()
    {
        var outFile = Path.Combine(_folder, "certs.pem");
        // OutFile saves the certificates that InFile later loads without the BIOS, and the
        // thumbprints must match in order.
        var certs = RunOne<EpscCertificatesView[]>("Get-HPEpscCerts -OutFile $o", ("o", outFile));

        Assert.Equal(new[] { "IXVEVO EpSC Device ID Certificate", "IXVEVO EpSC Attestation Certificate", "IXVEVO EpSC Device Authentication Certificate" },
            certs.Select(c => c.Certificate!.GetNameInfo(X509NameType.SimpleName, false)));
        var saved = RunOne<EpscCertificatesView[]>("Get-HPEpscCerts -InFile $o", ("o", outFile));
        Assert.Equal(certs.Select(c => c.Certificate!.Thumbprint), saved.Select(c => c.Certificate!.Thumbprint));
    }

    [Fact]
    public void BootlogEvidenceFromTheBiosCarriesTheNonceAndTheUuid()
    {
        var nonce = Enumerable.Range(100, 32).Select(i => (byte)i).ToArray();
        var evidence = RunOne<EpscBootlogEvidenceView>("Get-HPEpscBootlogEvidence -Nonce $n", ("n", nonce));
        // With nonce bytes 100 to 131, the evidence is 645 bytes long and the nonce fills offsets
        // 453 to 484.
        Assert.Equal((645, Uuid), (evidence.RawData!.Length, evidence.Uuid));
        Assert.Equal(nonce, evidence.RawData[453..485]);

        // Without -Nonce the cmdlet makes its own nonce, reports it in Nonce and places it at the
        // same offset.
        var generated = RunOne<EpscBootlogEvidenceView>("Get-HPEpscBootlogEvidence");
        Assert.Equal(generated.Nonce, generated.RawData![453..485]);
        Assert.NotEqual(nonce, generated.Nonce);

        // A 16-byte nonce is rejected with an error naming the required length of 32.
        Assert.Contains("32", RunError("Get-HPEpscBootlogEvidence -Nonce ([byte[]](1..16))"));
    }

    [Fact]
    public void EvidenceValidationReadsBothFromTheBios()
    {
        var nonce = Enumerable.Range(7, 32).Select(i => (byte)i).ToArray();
        var report = RunOne<EpscBootloaderEvidenceReport>("Invoke-HPEpscBootlogEvidenceValidation -Uuid $u -Nonce $n", ("u", Uuid), ("n", nonce));

        // On failure the message lists the names of the failed tests.
        Assert.True(report.AllTestsPassed, string.Join(", ", report.FailedTests));
        Assert.Equal(true, report.EvidenceSignatureValid);
        Assert.Equal(true, report.EpscCertChainTests);
        Assert.Equal(true, report.ReferenceUuidInEvidence);
        Assert.Equal(true, report.ReferenceNonceInEvidence);
    }

    [Fact]
    public void LocalPlatformCertificateIsReadFromTheEspElseTheUefiVariable()
    {
        const string script = "Get-HPPlatformCertificateData -UseLocalPlatformCertificate";
        // With no certificate in either the ESP or the UEFI variable, the load fails and names
        // both sources.
        Assert.Contains("Failed to load certificate from both EFI partition and UEFI variable", RunError(script));

        // Only the UEFI variable holds a certificate, so its serial is reported.
        File.Copy(DataFile("platform.cer"), Path.Combine(_uefi, UefiVariable));
        Assert.Equal("5CG4127HXT", RunOne<PlatformCertificateDataView>(script).PlatCertSystemData.PlatformSerial.Utf8String);

        File.Delete(Path.Combine(_uefi, UefiVariable));
        Directory.CreateDirectory(Path.GetDirectoryName(_esp)!);
        // Now only the ESP holds one, a certificate for another serial, and that serial is
        // reported.
        File.Copy(DataFile("platform-other.cer"), _esp);
        Assert.Equal("5CG0000ABC", RunOne<PlatformCertificateDataView>(script).PlatCertSystemData.PlatformSerial.Utf8String);

        // Another TPM: its EK certificate is not the holder of the certificate.
        File.Copy(DataFile("tpm-ica.cer"), Path.Combine(_folder, "tpm", "nv-01C00002.bin"), true);
        Assert.Contains("Certificate holder data (EK) does not match", RunError(script));
    }

    [Fact]
    public void IntegrityCheckInstallsAndValidatesTheCertificateOfThisPc()
    {
        var result = RunOne<PlatformCertificateValidationResult>("Invoke-HPPlatformIntegrityCheck -PlatformCertificate $p", ("p", DataFile("platform.cer")));

        Assert.False(result.HasCriticalMismatches);
        Assert.All(result.PlatformAttributesValidationResult.AttributeFieldsValidationResults, f => Assert.True(f.IsEqual, f.Type));
        // A component without field results counts as having none.
        Assert.All(result.ComponentValidationResults, c => Assert.All(c.FieldValidationResults ?? [], f => Assert.True(f.IsEqual, $"{c.Type} {f.Type}")));
        Assert.Contains(result.HPCustomAttributesValidationResult.HPCustomAttributeFieldsValidationResults, f => f.Type == "UUID" && f.IsEqual && f.ActualValue == Uuid);
        var installed = File.ReadAllBytes(DataFile("platform.cer"));
        // Without -NoInstallPlatformCertificate the certificate is written byte for byte to both
        // the ESP path and the UEFI variable.
        Assert.Equal(installed, File.ReadAllBytes(_esp));
        Assert.Equal(installed, File.ReadAllBytes(Path.Combine(_uefi, UefiVariable)));
    }

    [Fact]
    public void IntegrityCheckOfAnotherSerialFailsOnTheSerialAndInstallsNothing()
    {
        var result = RunOne<PlatformCertificateValidationResult>("Invoke-HPPlatformIntegrityCheck -PlatformCertificate $p -NoInstallPlatformCertificate", ("p", DataFile("platform-other.cer")));

        Assert.True(result.HasCriticalMismatches);
        // Only the serial differs: the expected value comes from the certificate and the actual
        // one from this PC.
        var failed = Assert.Single(result.PlatformAttributesValidationResult.AttributeFieldsValidationResults, f => !f.IsEqual);
        Assert.Equal(("Serial", "5CG0000ABC", "5CG4127HXT"), (failed.Type, failed.ExpectedValue, failed.ActualValue));
        // With -NoInstallPlatformCertificate neither location is written.
        Assert.False(File.Exists(_esp));
        Assert.Empty(Directory.GetFiles(_uefi));
    }

    [Fact]
    public void PlatformDataComesFromThisPcAfterAttestation()
    {
        var data = RunOne<PlatformCertificateSystemDataView>("Get-HPPlatformData");

        Assert.Equal(("IXVEVO", "IXVEVO Notebook 14 G3", "5CG4127HXT"), (data.PlatformManufacturer.Utf8String, data.PlatformModel.Utf8String, data.PlatformSerial.Utf8String));
        Assert.Contains(data.PlatformProperties, p => p.PropertyName == "UUID" && p.PropertyValue == Uuid);
    }

    [Fact]
    public void TpmCredentialsAreValidatedAgainstAChainOfFiles()
    {
        const string script = "Invoke-HPTPMCredentialValidation -TpmCertificateChain $c";
        var result = RunOne<TpmCredentialsValidationResult>(script, ("c", new[] { DataFile("tpm-ica.cer"), DataFile("tpm-root.cer") }));
        Assert.False(result.HasCriticalMismatches);
        // With the ICA and then the root given, one ICA is validated.
        Assert.Single(result.IcaValidationResults);

        // The root did not issue the EK certificate.
        var rootOnly = RunOne<TpmCredentialsValidationResult>(script, ("c", new[] { DataFile("tpm-root.cer") }));
        // With only the root, the EK certificate has no issuer in the chain and is flagged
        // critical.
        Assert.True(rootOnly.EndorsementCertificateValidationResult.HasCriticalMismatches);

        // Four files exceed the limit of three.
        Assert.Contains("maximum of 3 certificates", RunError(script, ("c", Enumerable.Repeat(DataFile("tpm-root.cer"), 4).ToArray())));
    }

    [Fact]
    public void TpmCredentialsAreValidatedAgainstTheVendorCertificatesOfASignedCab()
    {
        const string script = "Invoke-HPTPMCredentialValidation -CabFile $c";
        var cab = ("c", (object)DataFile("tpm-chain.cab"));
        // Chain validation fails while the CAB's root is not yet trusted.
        Assert.Contains("Certificate chain validation failed", RunError(script, cab));

        using var root = X509CertificateLoader.LoadCertificateFromFile(DataFile("cab-root.cer"));
        using var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
        store.Open(OpenFlags.ReadWrite);
        // The CAB root is trusted in the current user's root store for the rest of the test, and
        // finally removes it even when an assertion fails.
        store.Add(root);
        try
        {
            var result = RunOne<TpmCredentialsValidationResult>(script, cab);
            Assert.False(result.HasCriticalMismatches);
            Assert.Equal("CN=Test TPM Root CA, O=IXVEVO Test", Assert.Single(result.IcaValidationResults).FieldValidationResults.Single(f => f.Type == "Authority Issuer").ActualValue);

            // The same CAB with its first file's date (in the CFFILE entry at 0x44) changed after signing.
            var altered = File.ReadAllBytes(DataFile("tpm-chain.cab"));
            // A single flipped bit must surface as a digest mismatch.
            altered[0x50] ^= 1;
            File.WriteAllBytes(Path.Combine(_folder, "altered.cab"), altered);
            Assert.Contains("digest does not match", RunError(script, ("c", (object)Path.Combine(_folder, "altered.cab"))));
        }
        finally
        {
            store.Remove(root);
        }
    }
}
