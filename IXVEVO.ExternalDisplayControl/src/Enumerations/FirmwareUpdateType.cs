namespace IXVEVO.ExternalDisplayControl.Enumerations
{
    /// <summary>
    /// The firmware server selected by the FWUPDATETYPE registry value.
    /// </summary>
    public enum FirmwareUpdateType
    {
        Production = 0,
        Development = 1,
        Stage = 2
    }
}
