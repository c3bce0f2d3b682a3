using System.Security;

namespace IXVEVO.CMSLHelper
{
    /// <summary>
    /// Values after Fast are numbered implicitly from their order, 0 to 4. Inserting a member would
    /// renumber the ones after it and break the mapping of the Mode field. Unknown is the all-ones
    /// sentinel.
    /// </summary>
    public enum RetailSmartDockMode : uint
    {
        Fast = 0,                                         // fast mode - temporarily unclipped
        Pin,                                              // non-secure PIN mode - hardware clamp cycled once upon correct PIN entry
        FastSecure,                                       // fast mode - secure                                      
        PinSecure,                                        // fast PIN mode - secure, both regular and provisioning PINs are supported
        Application,                                      // application control mode
        Unknown = 0xFFFFFFFF
    }

    /// <summary>
    /// Members are numbered implicitly, so Jammed is 2, and order matters for the same reason.
    /// </summary>
    public enum RetailSmartDockState : uint
    {
        Undocked = 0,                                     // laptop is not docked
        Docked,                                           // laptop is docked in a smart dock
        Jammed,
        Unknown = 0xFFFFFFFF
    }

    /// <summary>
    /// The order sets the values 0, 1 and 2 used by HubState.
    /// </summary>
    public enum RetailSmartDockHubState : uint
    {
        None = 0,                                         // laptop is currently not docked
        AdvancedConnectivtyBase,                          // laptop is currently docked in an advanced connectivity base
        BasicConnectivityBase,                            // laptop is currently docked in a basic connectivity base
        Unknown = 0xFFFFFFFF
    }
}
