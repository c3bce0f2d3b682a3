namespace IXVEVO.ExternalDisplayControl.Interfaces
{
    /// <summary>
    /// The display controls of DisplayControls.
    /// </summary>
    public interface IDisplayControls
    {
    }
}
