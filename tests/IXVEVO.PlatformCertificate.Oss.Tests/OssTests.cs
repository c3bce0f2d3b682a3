/*
 * Runs the module's cmdlets in-process through PowerShell runspaces against the OssSite server,
 * which xUnit creates once and shares across all tests of this class. Run imports the module into
 * a new runspace, sets the url, id and secret variables plus any per-test ones, and returns the
 * unwrapped output together with the error records. Download adds the output folder and requires
 * exactly one result object and no errors. The tests cover a single device, a purchase order, a
 * list file, a wrong secret, data for the current PC, and chain validation with valid and revoked
 * intermediates.
 */
using System.IO.Compression;
using System.Management.Automation;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using IXVEVO.PlatformCertificate.Validation.Validator.Models;
using IXVEVO.PlatformCertificate.Validation.Validator.Models.Views;
using Xunit;

namespace IXVEVO.PlatformCertificate.Oss.Tests;

/// <summary>
/// The OSS download and the chain validation as pwsh runs them (Import-Module of the built module),
/// against the loopback server on the site of OssSite.
/// </summary>
public class OssTests(OssSite site) : IClassFixture<OssSite>
{
    private static readonly string Bin = AppContext.BaseDirectory;

    private (List<object> Output, List<ErrorRecord> Errors) Run(string script, params (string Name, object Value)[] variables)
    {
        // A new runspace per call, so no module or variable state carries between scripts.
        using var ps = System.Management.Automation.PowerShell.Create();
        ps.AddCommand("Import-Module").AddParameter("Name", Path.Combine(Bin, "IXVEVO.PlatformCertificate.Validation.PowerShell.dll")).Invoke();
        // Clears the Import-Module command so the script is not added to that pipeline.
        ps.Commands.Clear();
        var settings = new (string Name, object Value)[] { ("url", site.Url + "/api/v1/platformCerts"), ("id", OssSite.ClientId), ("secret", OssSite.ClientSecret) };
        // Test variables are set after the defaults, so a variable with the same name would
        // overwrite one of them.
        foreach (var (name, value) in settings.Concat(variables))
        {
            ps.Runspace.SessionStateProxy.SetVariable(name, value);
        }

        var output = ps.AddScript(script).Invoke();
        // Errors are returned rather than asserted, so a test such as the wrong secret can inspect
        // them. Output objects are unwrapped from their PSObject.
        return (output.Select(o => o.BaseObject).ToList(), ps.Streams.Error.ToList());
    }

    private MultiplePlatformCertificatesResult Download(string arguments, string folder, params (string Name, object Value)[] variables)
    {
        var (output, errors) = Run($"Get-HPPlatformCertificates -UseOssIntegration -Url $url -ClientId $id -ClientSecret $secret -OutputFolder $out {arguments}",
            variables.Append(("out", folder)).ToArray());
        Assert.Empty(errors);
        return Assert.IsType<MultiplePlatformCertificatesResult>(Assert.Single(output));
    }

    /// <summary>
    /// A unique folder under the site's folder. Each test's zip checks see only its own downloads,
    /// and Dispose removes the folder.
    /// </summary>
    private string NewFolder() => Directory.CreateDirectory(Path.Combine(site.Folder, Guid.NewGuid().ToString("N"))).FullName;

    private static void AssertPackage(string folder)
    {
        // The package is a zip named <serial>.zip holding one entry, the certificate file OssSite
        // copied into the OSS folder.
        using var zip = ZipFile.OpenRead(Path.Combine(folder, OssSite.Serial + ".zip"));
        Assert.Equal($"ElviNix.{OssSite.Serial}.BASE.cer", Assert.Single(zip.Entries).Name);
    }

    [Fact]
    public void DownloadsThePackageOfASerialAndProductNumber()
    {
        var folder = NewFolder();

        var result = Download("-SerialNumber $sn -ProductNumber $pn", folder, ("sn", OssSite.Serial), ("pn", OssSite.Product));

        var device = Assert.Single(result.Results);
        Assert.True(device.IsSuccess, device.ErrorMessage);
        AssertPackage(folder);
    }

    [Fact]
    public void APurchaseOrderGivesOneResultPerDeviceAndAnUnknownSerialNoPackage()
    {
        var folder = NewFolder();

        var result = Download("-PurchaseOrder PO-1001", folder);

        // The purchase order names two devices, and only Serial has a package on the site.
        Assert.Equal((2, 1), (result.TotalRequested, result.TotalSucceeded));
        var unknown = Assert.Single(result.Results, r => !r.IsSuccess);
        Assert.Equal(("5CG0000000", "PO-1001"), (unknown.SerialNumber, unknown.PurchaseOrder));
        Assert.Contains("NotFound", unknown.ErrorMessage);
        AssertPackage(folder);
        Assert.False(File.Exists(Path.Combine(folder, "5CG0000000.zip")));
    }

    [Fact]
    public void AListFileDownloadsItsDevicesAndReportsABadLine()
    {
        var folder = NewFolder();
        var list = Path.Combine(folder, "devices.txt");
        // The second line is not in serial;product form and should come back as a failed result
        // carrying the whole line as its serial.
        File.WriteAllLines(list, [$"{OssSite.Serial};{OssSite.Product}", "not a device line"]);

        var result = Download("-ListFile $list", folder, ("list", list));

        Assert.Equal((2, 1), (result.TotalRequested, result.TotalSucceeded));
        var bad = Assert.Single(result.Results, r => !r.IsSuccess);
        Assert.Equal("not a device line", bad.SerialNumber);
        Assert.Contains("not in the correct format", bad.ErrorMessage);
        AssertPackage(folder);
    }

    [Fact]
    public void AWrongSecretIsRefused()
    {
        // The literal "wrong" takes the place of $secret, so the call should yield no output and a
        // single authentication error.
        var (output, errors) = Run("Get-HPPlatformCertificates -UseOssIntegration -Url $url -ClientId $id -ClientSecret wrong -SerialNumber $sn -ProductNumber $pn",
            ("sn", OssSite.Serial), ("pn", OssSite.Product));

        Assert.Empty(output);
        Assert.Contains("OSS authentication failed", Assert.IsType<OssAuthenticationException>(Assert.Single(errors).Exception).Message);
    }

    [Fact]
    public void PlatformCertificateDataComesFromOssForThisPc()
    {
        // No serial or product is passed. The expected serial is OssSite.Serial, the device whose
        // package the OSS folder holds.
        var (output, errors) = Run("Get-HPPlatformCertificateData -UseOssIntegration -Url $url -ClientId $id -ClientSecret $secret");

        Assert.Empty(errors);
        var view = Assert.IsType<PlatformCertificateDataView>(Assert.Single(output));
        Assert.Equal(OssSite.Serial, view.PlatCertSystemData.PlatformSerial.Utf8String);
    }

    [Fact]
    public void TheChainOfAPlatformCertificateValidatesWithTheIcaFileOrOnline()
    {
        // Validates the same platform certificate twice: once with the local intermediate file,
        // and once by fetching the chain through AIA and checking the CRLs the site serves.
        foreach (var arguments in new[] { "-Ica $ica", "-UseOnlineCertificateChain -ValidateRevocation" })
        {
            var (output, errors) = Run($"Invoke-HPCertificateChainValidation -PlatformCertificate $p {arguments}", ("p", site.PlatformCertificate), ("ica", site.Ica));

            Assert.Empty(errors);
            var result = Assert.IsType<CertificateChainValidationResult>(Assert.Single(output));
            // The arguments string is the failure message, so a failure shows which way was taken.
            Assert.False(result.HasCriticalMismatches, arguments);
            // the test root is a development root
            Assert.True(result.HasWarningMismatches);
        }
    }

    [Fact]
    public void ARevokedIntermediateIsReportedRevoked()
    {
        // This certificate's intermediate has serial 3, which the root's CRL lists as revoked.
        var (output, errors) = Run("Invoke-HPCertificateChainValidation -PlatformCertificate $p -UseOnlineCertificateChain -ValidateRevocation",
            ("p", site.PlatformCertificateOfRevokedIca));

        Assert.Empty(errors);
        var result = Assert.IsType<CertificateChainValidationResult>(Assert.Single(output));
        Assert.True(result.HasCriticalMismatches);
        Assert.False(result.IcaValidationResult.RevocationResult.Passed);
        Assert.Contains("revoked", result.IcaValidationResult.RevocationResult.ReasonMessage);
        Assert.Contains("ICA certificate is revoked", result.PlatformCertificateValidationResult.RevocationResult.ReasonMessage);
        // Only the intermediate is revoked, so the root's own revocation check still passes.
        Assert.True(result.RootCaValidationResult.RevocationResult.Passed);
    }
}
