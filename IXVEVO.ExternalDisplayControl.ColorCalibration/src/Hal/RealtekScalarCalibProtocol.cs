namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Hal
{
}
