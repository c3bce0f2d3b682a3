// Stand-in for the MediaFoundation .NET wrapper: the objects behind its interfaces, and the
// MF / MFExtern entry points the display library calls.
using System.Runtime.InteropServices;
using MediaFoundation.ReadWrite;

namespace MediaFoundation
{
    public class MFAttributes : IMFMediaType, IMFActivate, IMFMediaEvent
    {
        internal readonly Dictionary<Guid, object> Items = new Dictionary<Guid, object>();

        public HResult GetGUID(Guid guidKey, out Guid pguidValue) => Get(guidKey, out pguidValue);

        public HResult GetUINT64(Guid guidKey, out long punValue) => Get(guidKey, out punValue);

        public HResult GetAllocatedString(Guid guidKey, ref string ppwszValue, out int pcchLength)
        {
            HResult hr = Get(guidKey, out string value);
            if (hr == HResult.S_OK)
            {
                ppwszValue = value;
            }
            pcchLength = value?.Length ?? 0;
            return hr;
        }

        public HResult GetUnknown(Guid guidKey, out object ppv) => Get(guidKey, out ppv);

        public HResult SetGUID(Guid guidKey, Guid guidValue) => Set(guidKey, guidValue);

        public HResult SetUINT32(Guid guidKey, int unValue) => Set(guidKey, unValue);

        public HResult SetUINT64(Guid guidKey, long unValue) => Set(guidKey, unValue);

        public HResult SetString(Guid guidKey, string wszValue) => Set(guidKey, wszValue);

        public HResult SetUnknown(Guid guidKey, object pUnknown) => Set(guidKey, pUnknown);

        public HResult CopyAllItems(IMFAttributes pDest)
        {
            if (pDest is not MFAttributes dest)
            {
                return HResult.E_INVALIDARG;
            }
            foreach (KeyValuePair<Guid, object> item in Items)
            {
                dest.Items[item.Key] = item.Value;
            }
            return HResult.S_OK;
        }

        private HResult Set(Guid key, object value)
        {
            Items[key] = value;
            return HResult.S_OK;
        }

        /// <summary>
        /// A stored value of another .NET type counts as absent here, so a key set with SetUINT32
        /// and read with GetUINT64 gives MF_E_ATTRIBUTENOTFOUND, where Media Foundation answers
        /// MF_E_INVALIDTYPE.
        /// </summary>
        private HResult Get<T>(Guid key, out T value)
        {
            if (Items.TryGetValue(key, out object item) && item is T typed)
            {
                value = typed;
                return HResult.S_OK;
            }
            value = default;
            return HResult.MF_E_ATTRIBUTENOTFOUND;
        }
    }

    /// <summary>
    /// A buffer in unmanaged memory, as the callers lock it and copy from its pointer.
    /// </summary>
    public sealed class MFMemoryBuffer : IMFMediaBuffer
    {
        internal MFMemoryBuffer(int maxLength)
        {
            MaxLength = maxLength;
            Data = Marshal.AllocHGlobal(maxLength);
        }

        ~MFMemoryBuffer()
        {
            Marshal.FreeHGlobal(Data);
        }

        internal IntPtr Data { get; }

        internal int MaxLength { get; }

        internal int CurrentLength { get; set; }

        public HResult Lock(out IntPtr ppbBuffer, out int pcbMaxLength, out int pcbCurrentLength)
        {
            ppbBuffer = Data;
            pcbMaxLength = MaxLength;
            pcbCurrentLength = CurrentLength;
            return HResult.S_OK;
        }

        public HResult Unlock() => HResult.S_OK;
    }

    public sealed class MFSample : MFAttributes, IMFSample
    {
        internal readonly List<MFMemoryBuffer> Buffers = new List<MFMemoryBuffer>();

        internal long Time { get; set; }

        public HResult AddBuffer(IMFMediaBuffer pBuffer)
        {
            if (pBuffer is not MFMemoryBuffer buffer)
            {
                return HResult.E_INVALIDARG;
            }
            Buffers.Add(buffer);
            return HResult.S_OK;
        }

        /// <summary>
        /// This always copies into a new buffer, even for a sample with one buffer, which Media
        /// Foundation hands back unchanged.
        /// </summary>
        public HResult ConvertToContiguousBuffer(out IMFMediaBuffer ppBuffer)
        {
            var contiguous = new MFMemoryBuffer(Buffers.Sum(b => b.CurrentLength));
            foreach (MFMemoryBuffer part in Buffers)
            {
                var bytes = new byte[part.CurrentLength];
                Marshal.Copy(part.Data, bytes, 0, bytes.Length);
                Marshal.Copy(bytes, 0, contiguous.Data + contiguous.CurrentLength, bytes.Length);
                contiguous.CurrentLength += bytes.Length;
            }
            ppBuffer = contiguous;
            return HResult.S_OK;
        }
    }

    public static class MF
    {
        /// <summary>
        /// This does nothing here, whereas Media Foundation must be started before its other calls
        /// work.
        /// </summary>
        public static void Startup()
        {
        }

        public static void CreateAttributes(int cInitialSize, out IMFAttributes ppMFAttributes)
        {
            ppMFAttributes = new MFAttributes();
        }

        public static IMFMediaType CreateMediaType() => new MFAttributes();

        public static IMFSample CreateSample() => new MFSample();

        public static IMFMediaBuffer CreateMemoryBuffer(int cbMaxLength) => new MFMemoryBuffer(cbMaxLength);

        /// <summary>
        /// Opens the simulated camera with that symbolic link; throws for an unknown one, as a
        /// device that is gone does.
        /// </summary>
        public static void CreateVideoDeviceSource(string symbolicLink, out IMFMediaSource ppSource)
        {
            SimulatedCamera camera = SimulatedCamera.All().FirstOrDefault(c => string.Equals(c.SymbolicLink, symbolicLink, StringComparison.OrdinalIgnoreCase))
                ?? throw new COMException("No video capture device " + symbolicLink, unchecked((int)0x80070002));
            ppSource = new SimulatedMediaSource(camera);
        }

        public static void CreateSourceReaderFromMediaSource(IMFMediaSource pMediaSource, IMFAttributes pAttributes, out IMFSourceReader ppSourceReader)
        {
            object callback = null;
            pAttributes?.GetUnknown(MFAttributesClsid.MF_SOURCE_READER_ASYNC_CALLBACK, out callback);
            ppSourceReader = new SimulatedSourceReader((SimulatedMediaSource)pMediaSource, callback as IMFSourceReaderCallback);
        }
    }

    public static class MFExtern
    {
        public static HResult MFCreateAttributes(out IMFAttributes ppMFAttributes, int cInitialSize)
        {
            ppMFAttributes = new MFAttributes();
            return HResult.S_OK;
        }

        /// <summary>
        /// Lists the simulated cameras when video capture devices are asked for.
        /// </summary>
        public static HResult MFEnumDeviceSources(IMFAttributes pAttributes, out IMFActivate[] pppSourceActivate, out int pcSourceActivate)
        {
            // Only video capture is simulated: any other source type, audio capture included, gets
            // an empty list and S_OK.
            pAttributes.GetGUID(MFAttributesClsid.MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE, out Guid type);
            pppSourceActivate = type == CLSID.MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE_VIDCAP_GUID
                ? SimulatedCamera.All().Select(c => (IMFActivate)c.CreateActivate()).ToArray()
                : Array.Empty<IMFActivate>();
            pcSourceActivate = pppSourceActivate.Length;
            return HResult.S_OK;
        }
    }
}
