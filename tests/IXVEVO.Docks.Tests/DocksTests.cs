/*
 * Each test works on its own copy of the repository JSON, named by IXVEVO_WMI_REPOSITORY. Every
 * script runs in a fresh PowerShell session, and the dock's stored values are read straight from
 * the JSON to see what the module wrote. The DockSite fixture is built before any test instance,
 * so the site variables are already set when the constructor runs.
 */
using System.Management.Automation;
using System.Text.Json.Nodes;
using Xunit;

namespace IXVEVO.Docks.Tests
{
    /// <summary>
    /// The module's cmdlets as pwsh runs them, on a copy of the WMI repository with one dock
    /// (firmware 1.1.0.0; the site offers 1.2.0.0) and the loopback dock site.
    /// </summary>
    public class DocksTests : IClassFixture<DockSite>, IDisposable
    {
        private static readonly string Bin = AppContext.BaseDirectory;
        /// <summary>
        /// xUnit makes a new instance per test, so every test gets its own temporary folder.
        /// </summary>
        private readonly string _repository = Path.Combine(Directory.CreateTempSubdirectory().FullName, "repository.json");

        public DocksTests(DockSite site)
        {
            // A fresh copy per test keeps one test's writes, such as a password, from reaching
            // another.
            File.Copy(Path.Combine(Bin, "repository.json"), _repository);
            Environment.SetEnvironmentVariable("IXVEVO_WMI_REPOSITORY", _repository);
        }

        public void Dispose()
        {
            Directory.Delete(Path.GetDirectoryName(_repository), true);
            // Get-HPDock -AutoInstallWmiProvider downloads sp1002.exe into the binaries folder;
            // File.Delete does nothing when it is absent.
            File.Delete(Path.Combine(Bin, "sp1002.exe"));
        }

        /// <summary>Runs the script in a session where the module is imported and the location is the module's folder, as its start command does.</summary>
        private static (List<PSObject> Output, List<ErrorRecord> Errors) Run(string script)
        {
            using var ps = PowerShell.Create();
            // The pw helper turns plain text into the SecureString that the password parameters
            // take.
            ps.AddScript($"Import-Module '{Path.Combine(Bin, "IXVEVO.Docks.dll")}'; Set-Location '{Bin}'\n"
                         + "function pw($text) { ConvertTo-SecureString $text -AsPlainText -Force }\n" + script);
            // Non-terminating cmdlet errors don't throw; they are collected from the error stream
            // and returned beside the output.
            var output = ps.Invoke().ToList();
            return (output, ps.Streams.Error.ToList());
        }

        /// <summary>
        /// Reads the "string" field of a property of the first hp_dockaccessory instance. It fails
        /// if the namespace, class, instance or property is missing.
        /// </summary>
        private string Dock(string property) =>
            (string)JsonNode.Parse(File.ReadAllText(_repository))!["root\\IXVEVO\\InstrumentedServices\\v1"]!["hp_dockaccessory"]![0]![property]!["string"];

        [Fact]
        public void GetHPDockReadsTheDockAndWithTheIndexItsSettings()
        {
            var basic = Run("Get-HPDock").Output.Single();
            Assert.Equal("5CD0A01XYZ", basic.Properties["SerialNumber"].Value);
            Assert.Equal(new Version(1, 1, 0, 0), basic.Properties["FirmwareVersion"].Value);
            // Without the provider switch, the settings properties are absent, so the lookup gives
            // null.
            Assert.Null(basic.Properties["WlanCapability"]);

            // With the switch, the full object comes back together with exactly one error from the
            // provider softpaq.
            var (output, errors) = Run("Get-HPDock -AutoInstallWmiProvider");
            var full = output.Single();
            Assert.Equal(("EnableAll", "DockNet", "Enabled", "Disabled", "Near"),
                ((string)full.Properties["WlanCapability"].Value, (string)full.Properties["RouterSSID"].Value, (string)full.Properties["BluetoothEnable"].Value,
                 (string)full.Properties["InstaDockEnable"].Value, (string)full.Properties["InstaDockDistance"].Value));
            // the provider's softpaq is downloaded; this machine can't check or run it
            Assert.Equal("InvalidSoftPaqCopyright", errors.Single().FullyQualifiedErrorId.Split(',')[0]);
            Assert.True(File.Exists(Path.Combine(Bin, "sp1002.exe")));
        }

        [Fact]
        public void SetHPDockChangesTheDockOnlyWithItsAdminPassword()
        {
            // A password is set first, so every later Set-HPDock must authenticate.
            Run("Set-HPDockAdminPassword -AdminPassword (pw 'secret1')");

            var wrong = Run("Set-HPDock -Bluetooth Disable -AdminPassword (pw 'wrong11')");
            Assert.Contains("Failed to authenticate", wrong.Errors.Single().Exception.Message);
            // A failed authentication leaves the stored value at "true".
            Assert.Equal("true", Dock("BluetoothEnable"));

            // A serial number no dock has yields no output and no change.
            Assert.Empty(Run("Set-HPDock -SerialNumber 5CD0A99XYZ -Bluetooth Disable -AdminPassword (pw 'secret1')").Output);
            Assert.Equal("true", Dock("BluetoothEnable"));

            var right = Run("Set-HPDock -SerialNumber 5CD0A01XYZ -Bluetooth Disable -AdminPassword (pw 'secret1')");
            Assert.Empty(right.Errors);
            // The success message is the last item of the output.
            Assert.Equal("Set dock properties successfully.", right.Output.Last().BaseObject);
            Assert.Equal("false", Dock("BluetoothEnable"));
        }

        [Fact]
        public void SetHPDockAdminPasswordSetsAndChangesWithTheCurrentOne()
        {
            Assert.Equal("Set password successfully.", Run("Set-HPDockAdminPassword -AdminPassword (pw 'secret1')").Output.Single().BaseObject);
            Assert.Equal("secret1", Dock("AdminPassword"));

            // Once a password exists, a wrong current password and a missing one each give one
            // error, and the stored password stays secret1.
            Assert.Single(Run("Set-HPDockAdminPassword -AdminPassword (pw 'secret2') -CurrentPassword (pw 'wrong11')").Errors);
            Assert.Single(Run("Set-HPDockAdminPassword -AdminPassword (pw 'secret2')").Errors);
            Assert.Equal("secret1", Dock("AdminPassword"));

            Assert.Empty(Run("Set-HPDockAdminPassword -AdminPassword (pw 'secret2') -CurrentPassword (pw 'secret1')").Errors);
            Assert.Equal("secret2", Dock("AdminPassword"));
        }

        [Fact]
        public void PasswordsAndSsidWithXmlCharactersReachTheDockAsTyped()
        {
            // & and < pass through as typed, not as escaped text, both in the password and in the
            // SSID.
            Assert.Empty(Run("Set-HPDockAdminPassword -AdminPassword (pw 'a&b<c1')").Errors);
            Assert.Equal("a&b<c1", Dock("AdminPassword"));

            Assert.Empty(Run("Set-HPDock -WifiSSID 'Lab&<Net>' -AdminPassword (pw 'a&b<c1')").Errors);
            Assert.Equal("Lab&<Net>", Dock("RouterSSID"));
        }

        [Fact]
        public void GetHPDockFirmwareUpdateCheckComparesTheConnectedDockWithTheLatestRelease()
        {
            Assert.Equal(false, Run("Get-HPDockFirmwareUpdate -Check").Output.Single().BaseObject);

            File.WriteAllText(_repository, File.ReadAllText(_repository).Replace("1.1.0.0", "1.2.0.0"));
            Assert.Equal(true, Run("Get-HPDockFirmwareUpdate -DockModel HPUSB-CDockG5 -Check").Output.Single().BaseObject);

            // a 280W dock is listed under the index's combined 180W/280W entry
            File.WriteAllText(_repository, File.ReadAllText(_repository).Replace("HP USB-C Dock G5", "HP Thunderbolt 4 Ultra 280W G6 Dock").Replace("PID_0A01", "PID_0A03"));
            Assert.Equal(true, Run("Get-HPDockFirmwareUpdate -Check").Output.Single().BaseObject);
            // -DockModel takes the model name without spaces.
            Assert.Equal(true, Run("Get-HPDockFirmwareUpdate -DockModel HPThunderbolt4Ultra280WG6Dock -Check").Output.Single().BaseObject);
        }

        [Fact]
        public void GetHPDockFirmwareUpdateDownloadsTheLatestSoftpaq()
        {
            // The folder lies inside the test's temporary folder, which Dispose removes.
            var folder = Path.Combine(Path.GetDirectoryName(_repository), "fw");
            Assert.Empty(Run($"Get-HPDockFirmwareUpdate -Download -SaveAs '{folder}'").Errors);
            // The saved softpaq must match the site's file byte for byte.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Bin, "site/pub/softpaq/sp1001.exe")), File.ReadAllBytes(Path.Combine(folder, "sp1001.exe")));
        }

        [Fact]
        public void UpdateHPDockFirmwareGetsAsFarAsCheckingTheDownloadedSoftpaq()
        {
            // the softpaq's version resource and signature can't be read here, so the update stops there
            var error = Run("Update-HPDockFirmware").Errors.Single();
            // FullyQualifiedErrorId has the form "id,command", so the first part is the error id.
            // TargetObject names the latest firmware softpaq that was downloaded.
            Assert.Equal(("InvalidSoftPaqCopyright", "sp1001.exe"), (error.FullyQualifiedErrorId.Split(',')[0], error.TargetObject));
        }
    }
}
