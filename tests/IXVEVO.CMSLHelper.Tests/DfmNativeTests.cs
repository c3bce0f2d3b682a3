/*
 * Sets a SureRecover OS-recovery failover through the opaque-payload route and reads the stored
 * configuration back. The native code keeps its state in a fresh temporary folder, which it finds
 * through the process environment.
 */
using System.Runtime.InteropServices;
using IXVEVO.CMSLHelper;
using Xunit;

namespace IXVEVO.CMSLHelper.Tests
{
    public class DfmNativeTests
    {
        // .NET on Linux keeps its own copy of the environment; the native stand-in reads the process's.
        [DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);

        [Fact]
        public void FailoverSetThroughItsOpaqueIsReadBack()
        {
            string state = Directory.CreateTempSubdirectory().FullName;
            setenv("IXVEVO_BIOS_STATE", state, 1);
            int ext = 0, len = 0;
            var blob = new opaque4096_t { raw = new byte[4096] };

            // The opaque call fills blob.raw and len, and the set call is given that buffer and
            // length; the test counts 0 from each call as success.
            Assert.Equal(0, DfmNativeSureRecover.get_surerecover_failover_opaque64(7, 1, 2, "agent", "pw", "http://recovery.example/image", ref blob, ref len, ref ext));
            Assert.Equal(0, DfmNativeSureRecover.set_surerecover_osr_failover64(blob.raw, len, ref ext));
            var failover = new surerecover_failover_configuration_t();
            Assert.Equal(0, DfmNativeSureRecover.get_surerecover_failover_configuration64(false, 2, ref failover, ref ext));

            // The version, user name and URL given to the opaque call are expected back unchanged
            // after the set and the read.
            Assert.Equal((1, "agent", "http://recovery.example/image"), (failover.version, failover.username, failover.url));
            Directory.Delete(state, true);
        }
    }
}
