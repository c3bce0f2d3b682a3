/*
 * Internal enums for signature-check options. Members after an explicit start count up by one, so
 * NoUi is 2 and Catalog is 2.
 */
namespace IXVEVO.ExternalDisplayControl.DigitalSignature
{
    internal enum AllocMethod
    {
        /// <summary>
        /// With no explicit values, HGlobal is 0 and CoTaskMem is 1.
        /// </summary>
        HGlobal,
        CoTaskMem
    };
    internal enum UiChoice
    {
        All = 1,
        NoUi,
        NoBad,
        NoGood
    };
    internal enum RevocationCheckFlags
    {
        None = 0,
        WholeChain
    };
    internal enum StateAction
    {
        Ignore = 0,
        Verify,
        Close,
        AutoCache,
        AutoCacheFlush
    };
    internal enum UnionChoice
    {
        File = 1,
        Catalog,
        Blob,
        Signer,
        Cert
    };
    internal enum UiContext
    {
        Execute = 0,
        Install = 1
    };
}
