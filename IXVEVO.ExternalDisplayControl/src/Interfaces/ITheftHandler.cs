namespace IXVEVO.ExternalDisplayControl.Interfaces
{
    /// <summary>
    /// Theft deterrence of a monitor (TheftHandler).
    /// </summary>
    public interface ITheftHandler
    {
    }
}
