namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces
{
    /// <summary>
    /// The primaries of the color presets.
    /// </summary>
    public interface IColorPrimaries
    {
        void SetCurentPrimariesStandard();
    }
}
