// Stand-in for the MediaFoundation .NET wrapper: only the members the display library calls,
// over a simulated camera (see SimulatedCamera.cs). Attribute keys are this stand-in's own.
using System.Security.Cryptography;
using System.Text;

namespace MediaFoundation
{
    public enum HResult
    {
        S_OK = 0,
        S_FALSE = 1,
        E_INVALIDARG = unchecked((int)0x80070057),
        MF_E_ATTRIBUTENOTFOUND = unchecked((int)0xC00D36E6),
        MF_E_INVALIDMEDIATYPE = unchecked((int)0xC00D36B4),
        MF_E_TRANSFORM_NEED_MORE_INPUT = unchecked((int)0xC00D6D72),
        MF_E_TRANSFORM_TYPE_NOT_SET = unchecked((int)0xC00D6D60),
    }

    public static class HResultExtensions
    {
        public static bool Succeeded(this HResult hr) => hr >= 0;
    }

    /// <summary>
    /// Attribute keys used by the callers.
    /// </summary>
    public static class MFAttributesClsid
    {
        public static readonly Guid MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE = Key(nameof(MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE));
        public static readonly Guid MF_DEVSOURCE_ATTRIBUTE_FRIENDLY_NAME = Key(nameof(MF_DEVSOURCE_ATTRIBUTE_FRIENDLY_NAME));
        public static readonly Guid MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE_VIDCAP_SYMBOLIC_LINK = Key(nameof(MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE_VIDCAP_SYMBOLIC_LINK));
        public static readonly Guid MF_MT_SUBTYPE = Key(nameof(MF_MT_SUBTYPE));
        public static readonly Guid MF_MT_FRAME_SIZE = Key(nameof(MF_MT_FRAME_SIZE));
        public static readonly Guid MF_MT_FRAME_RATE = Key(nameof(MF_MT_FRAME_RATE));
        public static readonly Guid MF_MT_DEFAULT_STRIDE = Key(nameof(MF_MT_DEFAULT_STRIDE));
        public static readonly Guid MF_MT_SAMPLE_SIZE = Key(nameof(MF_MT_SAMPLE_SIZE));
        public static readonly Guid MF_READWRITE_DISABLE_CONVERTERS = Key(nameof(MF_READWRITE_DISABLE_CONVERTERS));
        public static readonly Guid MF_SOURCE_READER_ASYNC_CALLBACK = Key(nameof(MF_SOURCE_READER_ASYNC_CALLBACK));

        /// <summary>
        /// Each key here, and the one in CLSID, is the MD5 digest of the member's name read as a
        /// Guid. That gives the same value on every run, but it is not the fixed GUID that Media
        /// Foundation defines for that attribute in the real wrapper.
        /// </summary>
        internal static Guid Key(string name) => new Guid(MD5.HashData(Encoding.UTF8.GetBytes(name)));
    }

    public static class CLSID
    {
        public static readonly Guid MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE_VIDCAP_GUID = MFAttributesClsid.Key(nameof(MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE_VIDCAP_GUID));
    }

    /// <summary>
    /// Video subtypes, named by their FOURCC (callers look a subtype's name up by reflection).
    /// </summary>
    public static class MFMediaType
    {
        public static readonly Guid YUY2 = FourCC("YUY2");
        public static readonly Guid RGB24 = new Guid(20, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xAA, 0x00, 0x38, 0x9B, 0x71);

        private static Guid FourCC(string code) =>
            new Guid(BitConverter.ToInt32(Encoding.ASCII.GetBytes(code)), 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xAA, 0x00, 0x38, 0x9B, 0x71);
    }

    /// <summary>
    /// A key/value store, the base of media types, activation objects and samples.
    /// </summary>
    public interface IMFAttributes
    {
        HResult GetGUID(Guid guidKey, out Guid pguidValue);
        HResult GetUINT64(Guid guidKey, out long punValue);
        HResult GetAllocatedString(Guid guidKey, ref string ppwszValue, out int pcchLength);
        HResult SetGUID(Guid guidKey, Guid guidValue);
        HResult SetUINT32(Guid guidKey, int unValue);
        HResult SetUINT64(Guid guidKey, long unValue);
        HResult SetString(Guid guidKey, string wszValue);
        HResult SetUnknown(Guid guidKey, object pUnknown);
        HResult GetUnknown(Guid guidKey, out object ppv);
        HResult CopyAllItems(IMFAttributes pDest);
    }

    public interface IMFActivate : IMFAttributes
    {
    }

    public interface IMFMediaType : IMFAttributes
    {
    }

    public interface IMFMediaEvent : IMFAttributes
    {
    }

    public interface IMFMediaBuffer
    {
        HResult Lock(out IntPtr ppbBuffer, out int pcbMaxLength, out int pcbCurrentLength);
        HResult Unlock();
    }

    public interface IMFSample : IMFAttributes
    {
        HResult AddBuffer(IMFMediaBuffer pBuffer);
        HResult ConvertToContiguousBuffer(out IMFMediaBuffer ppBuffer);
    }

    public interface IMFMediaTypeHandler
    {
        HResult GetMediaTypeCount(out int pdwTypeCount);
        HResult GetMediaTypeByIndex(int dwIndex, out IMFMediaType ppType);
        HResult SetCurrentMediaType(IMFMediaType pMediaType);
    }

    public interface IMFStreamDescriptor
    {
        HResult GetMediaTypeHandler(out IMFMediaTypeHandler ppMediaTypeHandler);
    }

    public interface IMFPresentationDescriptor
    {
        HResult GetStreamDescriptorCount(out int pdwDescriptorCount);
        HResult GetStreamDescriptorByIndex(int dwIndex, out bool pfSelected, out IMFStreamDescriptor ppDescriptor);
    }

    public interface IMFMediaSource
    {
        HResult CreatePresentationDescriptor(out IMFPresentationDescriptor ppPresentationDescriptor);
        HResult Stop();
        HResult Shutdown();
    }
}
