/*
 * Imports the IXVEVO.Displays module into an in-process PowerShell session and checks its command
 * table: the cmdlet names, their parameter sets and chosen parameters. The second test leaves
 * PowerShell aside. VCPCodeHandler turns raw reply bytes into sub-functions, and GetHPDisplay's
 * wording methods are called on them, so decoding and wording are checked together without a
 * monitor.
 */
using System.Management.Automation;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.VCPManager;
using Xunit;

namespace IXVEVO.Displays.Tests
{
    /// <summary>
    /// The module as pwsh loads it. Its cmdlets reach a display through WPF and the Windows monitor
    /// APIs, which don't run here, so only what comes before the first display call is run.
    /// </summary>
    public class DisplaysTests
    {
        /// <summary>
        /// The module assembly is expected next to the test binaries in the output folder.
        /// </summary>
        private static readonly string Module = Path.Combine(AppContext.BaseDirectory, "IXVEVO.Displays.dll");

        [Fact]
        public void TheModuleImportsWithItsFiveCmdletsAndTheirParameterSets()
        {
            using var ps = PowerShell.Create();
            // For a binary module, Get-Command lists CmdletInfo objects. The cast on the next line
            // fails if the module exports anything else, and ToDictionary fails on a repeated
            // name.
            ps.AddScript($"Import-Module '{Module}'; Get-Command -Module IXVEVO.Displays");
            var commands = ps.Invoke().Select(o => (CmdletInfo)o.BaseObject).ToDictionary(c => c.Name);
            // Import failures go to the error stream rather than throwing, so the stream is
            // checked explicitly.
            Assert.Empty(ps.Streams.Error);

            // The keys are sorted, so the check does not depend on dictionary order.
            Assert.Equal(new[] { "Get-HPDisplay", "Get-HPDisplayCalibrationReport", "Invoke-HPDisplayFactoryReset", "Set-HPDisplay", "Update-HPDisplayFirmware" },
                commands.Keys.Order());
            Assert.Equal(new[] { "ConnectedUpdates", "DisconnectedUpdates" }, commands["Update-HPDisplayFirmware"].ParameterSets.Select(s => s.Name).Order());
            // PowerShell names the single set "__AllParameterSets" when a cmdlet declares no
            // parameter sets.
            foreach (var name in new[] { "Get-HPDisplay", "Get-HPDisplayCalibrationReport", "Invoke-HPDisplayFactoryReset", "Set-HPDisplay" })
                Assert.Equal("__AllParameterSets", commands[name].ParameterSets.Single().Name);

            // Maps each of the firmware cmdlet's two sets to its parameter names. SerialNumber is
            // in both, Experience is kept out of DisconnectedUpdates and Stage out of
            // ConnectedUpdates.
            var firmware = commands["Update-HPDisplayFirmware"].ParameterSets.ToDictionary(s => s.Name, s => s.Parameters.Select(p => p.Name).ToList());
            Assert.Contains("SerialNumber", firmware["ConnectedUpdates"]);
            Assert.Contains("SerialNumber", firmware["DisconnectedUpdates"]);
            Assert.DoesNotContain("Experience", firmware["DisconnectedUpdates"]);
            Assert.DoesNotContain("Stage", firmware["ConnectedUpdates"]);
            Assert.True(commands["Get-HPDisplayCalibrationReport"].Parameters["CalibrationPreset"].Attributes.OfType<ParameterAttribute>().Single().Mandatory);
            // Common parameters such as Verbose are excluded, so 30 counts only Set-HPDisplay's
            // own parameters. Adding or removing one changes this number.
            Assert.Equal(30, commands["Set-HPDisplay"].Parameters.Keys.Count(k => !Cmdlet.CommonParameters.Contains(k)));
        }

        /// <summary>Get-HPDisplay's wording of what ExternalDisplayControl decodes from a monitor's VCP replies.</summary>
        [Fact]
        public void GetHPDisplayWordsTheDecodedReplies()
        {
            var decode = new VCPCodeHandler();
            var get = new GetHPDisplay();
            // Builds the sub-function that a monitor reply carrying this value byte decodes to for
            // the given feature.
            VCPSubFunction Reply(VCPMasterFunction feature, int value) => decode.GetVCPSubFunctionOfByte(value, feature);

            Assert.Equal("VGA1", get.GetStandardInputSelectValue(Reply(VCPMasterFunction.InputSelect, 0x01)));
            Assert.Equal("DP2", get.GetStandardInputSelectValue(Reply(VCPMasterFunction.InputSelect, 0x10)));
            Assert.Equal("USBCVideo2Thunderbolt4", get.GetStandardInputSelectValue(Reply(VCPMasterFunction.InputSelect, 0x16)));
            Assert.Equal(true, get.GetStandardAutoInputEnabledValue(Reply(VCPMasterFunction.InputAutoSwitch, 0x01)));
            Assert.Equal(false, get.GetStandardAutoInputEnabledValue(Reply(VCPMasterFunction.InputAutoSwitch, 0x00)));
            Assert.Equal("PerformanceMode", get.GetStandardPowerManagementValue(Reply(VCPMasterFunction.PowerModeStatus, 0x01)));
            Assert.Equal("Level6", get.GetStandardResponseTime(Reply(VCPMasterFunction.ResponseTimeCurrentSettingStatus, 0x06)));
            // The sense is reversed here: 0x00 reads as restricted (true), while for auto input
            // 0x00 reads as false.
            Assert.Equal(true, get.GetStandardRestrictFileXfer(Reply(VCPMasterFunction.DeviceBridgeFileTransfer, 0x00)));
            Assert.Equal("On", get.GetStandardSinglePowerOnMessage(Reply(VCPMasterFunction.OSDMessagesPowerButtonSPOSyncMessageStatus, 0x01)));
            Assert.Equal("Disabled", get.GetStandardSpeakers(Reply(VCPMasterFunction.ITAdminSpeakerStatus, 0x00)));
            Assert.Equal("Enabled", get.GetStandardElectronicCalibrationSupportStatus(Reply(VCPMasterFunction.CalibrationReportStatus, 0x01)));
            // 0x7F matches none of the known input values, and it is worded as "N/A" rather than
            // throwing.
            Assert.Equal("N/A", get.GetStandardInputSelectValue(Reply(VCPMasterFunction.InputSelect, 0x7F)));
        }
    }
}
