namespace IXVEVO.CMSLHelper
{
    using System;

    /// <summary>
    /// Values are bit flags, but Auth (3) is the union of SureRun and SureRecover, so
    /// HasFlag(Auth) is true whenever both of those bits are set.
    /// </summary>
    [Flags]
    public enum secureplatform_features_t : uint
    {
        None = 0,
        SureRun = 1,
        SureRecover = 2,
        Auth = 3,
        SureAdmin = 4,
    }
}
