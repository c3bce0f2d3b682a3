namespace IXVEVO.ExternalDisplayControl.Enumerations
{
    /// <summary>
    /// State of a monitor's web cam; Default until it has been read.
    /// </summary>
    public enum WebCamStatus
    {
        Default,
        Enabled,
        Disabled,
        Unsupported
    }
}
