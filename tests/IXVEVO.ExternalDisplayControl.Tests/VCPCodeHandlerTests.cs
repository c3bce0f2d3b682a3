/*
 * Checks the VCPCodeHandler lookups in both directions. A VCPMasterFunction becomes its feature
 * type, VCP code and, for some features, a sub-code, and that byte or byte pair maps back to the
 * same feature. A sub-function likewise maps to its value and back.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.VCPManager;
using Xunit;

namespace IXVEVO.ExternalDisplayControl.Tests
{
    /// <summary>
    /// The MCCS code tables: a feature goes out as its VCP byte (and sub-code) and a monitor's reply
    /// comes back as the same feature.
    /// </summary>
    public class VCPCodeHandlerTests
    {
        /// <summary>
        /// One handler serves the facts of an instance, and xUnit makes a new instance for each
        /// fact.
        /// </summary>
        private readonly VCPCodeHandler _handler = new VCPCodeHandler();

        [Fact]
        public void MasterFunctionMapsToItsCodeAndBack()
        {
            _handler.GetHexValueOfVCPMasterFunction(VCPMasterFunction.Brightness, out bool isSubCode, out FeatureType type, out byte code, out _);
            Assert.False(isSubCode);
            Assert.Equal(FeatureType.Continuous, type);
            Assert.Equal(0x10, code);
            Assert.Equal(VCPMasterFunction.Brightness, _handler.GetVCPMasterFunctionOfByte(code));
        }

        [Fact]
        public void SubCodeFeatureMapsToCodeAndSubCodeAndBack()
        {
            // HdrCalibrationStatus is found again only from both bytes, so the reverse lookup
            // takes the sub-code as well.
            _handler.GetHexValueOfVCPMasterFunction(VCPMasterFunction.HdrCalibrationStatus, out bool isSubCode, out _, out byte code, out byte subCode);
            Assert.True(isSubCode);
            Assert.Equal((0xDC, 0x09), (code, subCode));
            Assert.Equal(VCPMasterFunction.HdrCalibrationStatus, _handler.GetVCPMasterFunctionOfByte(code, subCode));
        }

        [Fact]
        public void SubFunctionMapsToItsValueAndBack()
        {
            Assert.True(_handler.GetHexValueOfVCPSubFunction(VCPMasterFunction.InputSelect, VCPSubFunction.InputSelectHDMIOne, out int value));
            Assert.Equal(0x11, value);
            Assert.Equal(VCPSubFunction.InputSelectHDMIOne, _handler.GetVCPSubFunctionOfByte(value, VCPMasterFunction.InputSelect));
            // A value with no sub-function under InputSelect, 0xFE here, yields Default rather
            // than failing.
            Assert.Equal(VCPSubFunction.Default, _handler.GetVCPSubFunctionOfByte(0xFE, VCPMasterFunction.InputSelect));
        }
    }
}
