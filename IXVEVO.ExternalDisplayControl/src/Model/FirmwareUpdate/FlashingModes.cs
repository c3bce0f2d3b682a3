namespace IXVEVO.ExternalDisplayControl.Model.FirmwareUpdate
{
    /// <summary>
    /// Defines how flashing will happen. 
    /// </summary>
    public enum FlashingModes
    {
        /// <summary>
        /// Interactive mode - User will be asked before flashing. 
        /// </summary>
        Interactive = 1,

        /// <summary>
        /// Flashes without user intervention.
        /// </summary>
        NonInteractive = 2,

        /// <summary>
        /// Flashes without user intervention no notifications will be displayed.
        /// </summary>
        Silent = 3,

        /// <summary>
        /// Flashes in Disconnected state 
        /// </summary>
        Disconnected = 4
    }
}
