using IXVEVO.ExternalDisplayControl.ColorCalibration.Struct;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Common
{
}
