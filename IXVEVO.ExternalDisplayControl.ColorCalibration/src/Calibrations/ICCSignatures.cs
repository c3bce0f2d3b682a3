namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations
{
    /// <summary>
    /// ICC profile/device class signatures (four characters as a big-endian number).
    /// </summary>
    public enum icProfileClassSignature : uint
    {
        icSigDisplayClass = 0x6D6E7472, // 'mntr'
    }

    /// <summary>
    /// ICC color space signatures, for the data space and the PCS.
    /// </summary>
    public enum icColorSpaceSignature : uint
    {
        icSigXYZData = 0x58595A20, // 'XYZ '
        icSigRgbData = 0x52474220, // 'RGB '
    }

    /// <summary>
    /// ICC primary platform signatures.
    /// </summary>
    public enum icPlatformSignature : uint
    {
        icSigMicrosoft = 0x4D534654, // 'MSFT'
    }
}
