using System.Reflection;
using IXVEVO.ExternalDisplayControl.CapabilityString;
using Xunit;

namespace IXVEVO.ExternalDisplayControl.Tests
{
    /// <summary>
    /// The capability parse starts by cutting the vcp section out of the monitor's capability
    /// string. Its public entry points take a MonitorInfo, which holds a WPF Rect and can't be
    /// loaded without WPF, so the section step is called directly.
    /// </summary>
    public class CapabilityParserTests
    {
        private static string GetVcpString(string capabilityString)
        {
            var parser = new CapabilityParser(new NullLogger());
            MethodInfo method = typeof(CapabilityParser).GetMethod("GetVcpString", BindingFlags.NonPublic | BindingFlags.Instance);
            return (string)method.Invoke(parser, new object[] { capabilityString });
        }

        [Fact]
        public void VcpSectionEndsAtTheNextKeywordWithoutWhitespace()
        {
            const string capabilities = "(prot(monitor)type(LCD)model(X27q)cmds(01 02 03 0C E3 F3)vcp(02 04 10 12 14(05 08 0B) 60(0F 11 12) DC(07(00 01)))mswhql(1)mccs_ver(2.2))";

            Assert.Equal("0204101214(05080B)60(0F1112)DC(07(0001))", GetVcpString(capabilities));
            Assert.Equal(string.Empty, GetVcpString("(prot(monitor)type(LCD)cmds(01 02))"));
        }

        [Fact]
        public void LastPlainCodeOfTheVcpSectionIsKept()
        {
            var parser = new CapabilityParser(new NullLogger());
            MethodInfo method = typeof(CapabilityParser).GetMethod("MakeVCPData", BindingFlags.NonPublic | BindingFlags.Instance);
            var codes = (Dictionary<string, Dictionary<string, List<string>>>)method.Invoke(parser,
                new object[] { "021060", new Dictionary<string, string>(), new Dictionary<string, Dictionary<string, string>>() });

            Assert.Equal(new[] { "02", "10", "60" }, codes.Keys);
        }
    }
}
