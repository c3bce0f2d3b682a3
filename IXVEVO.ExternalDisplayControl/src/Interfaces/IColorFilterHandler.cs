namespace IXVEVO.ExternalDisplayControl.Interfaces
{
    /// <summary>
    /// The platform's color filter (ColorFilterHandler).
    /// </summary>
    public interface IColorFilterHandler
    {
    }
}
