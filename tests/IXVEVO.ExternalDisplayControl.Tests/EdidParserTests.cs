using System.Reflection;
using IXVEVO.ExternalDisplayControl.Edid;
using IXVEVO.ExternalDisplayControl.Model;
using Xunit;

namespace IXVEVO.ExternalDisplayControl.Tests
{
    /// <summary>
    /// Decoding of a 128-byte base EDID block. FillEdidData writes into a MonitorInfo, which holds
    /// a WPF Rect and can't be loaded without WPF, so the decoding steps are called directly.
    /// </summary>
    public class EdidParserTests
    {
        /// <summary>
        /// A base block with the fixed header and, in the first descriptor slot, the 1920x1080 at
        /// 60 Hz timing (148.5 MHz) of a 527 x 296 mm panel.
        /// </summary>
        private static byte[] CreateEdid()
        {
            var edid = new byte[128];
            new byte[] { 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00 }.CopyTo(edid, 0);
            new byte[] { 0x02, 0x3A, 0x80, 0x18, 0x71, 0x38, 0x2D, 0x40, 0x58, 0x2C, 0x45, 0x00, 0x0F, 0x28, 0x21, 0x00, 0x00, 0x1E }.CopyTo(edid, 54);
            return edid;
        }

        private static object Invoke(string name, params object[] args)
        {
            var parser = new EdidParser(new NullLogger());
            MethodInfo method = typeof(EdidParser).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            return method.Invoke(parser, args);
        }

        [Fact]
        public void DetailedTimingDecodesResolutionClockPorchesAndSize()
        {
            var timing = (DetailedTiming)Invoke("DecodeDetailedTiming", CreateEdid(), 54);

            Assert.Equal(148_500_000, timing.PixelClock);
            Assert.Equal((1920, 280, 1080, 45), (timing.Haddr, timing.Hblank, timing.Vaddr, timing.Vblank));
            Assert.Equal((88, 44, 4, 5), (timing.Hfrontporch, timing.Hsync, timing.Vfrontporch, timing.Vsync));
            Assert.Equal((527, 296), (timing.Widthmm, timing.Heightmm));
            Assert.Equal(1, timing.DigitalSync);
        }

        /// <summary>Byte 17 of a descriptor: bits 6-5 and 0 give the stereo mode, bit 3 set is separate digital sync.</summary>
        [Theory]
        [InlineData(0x3E, "FIELD_RIGHT")]
        [InlineData(0x5F, "TWO_WAY_LEFT_ON_EVEN")]
        [InlineData(0x7F, "SIDE_BY_SIDE")]
        public void FlagsByteGivesStereoModeAndSyncType(byte flags, string stereo)
        {
            byte[] edid = CreateEdid();
            edid[54 + 17] = flags;
            var timing = (DetailedTiming)Invoke("DecodeDetailedTiming", edid, 54);

            Assert.Equal(stereo, timing.Stereo);
            Assert.Equal(0, timing.AdDigitalComposite);
        }

        [Fact]
        public void HeaderMustBeTheFixedPattern()
        {
            byte[] edid = CreateEdid();
            Assert.True((bool)Invoke("DecodeHeader", edid));
            edid[7] = 0xFF;
            Assert.False((bool)Invoke("DecodeHeader", edid));
        }
    }
}
