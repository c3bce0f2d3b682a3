// Stand-in for the camera behind the MediaFoundation .NET wrapper. The cameras are named by the
// environment variable IXVEVO_SIM_CAMERAS: entries "friendly name|symbolic link" separated by
// ';'. Each offers YUY2 at 640x360 and 1280x720, 30 frames a second, and streams a moving grey
// ramp.
using System.Runtime.InteropServices;
using MediaFoundation.Alt;
using MediaFoundation.ReadWrite;

namespace MediaFoundation
{
    internal sealed class SimulatedCamera
    {
        internal const string Setting = "IXVEVO_SIM_CAMERAS";
        internal const int FramesPerSecond = 30;
        private static readonly (int Width, int Height)[] Sizes = { (640, 360), (1280, 720) };

        internal string FriendlyName { get; private init; }

        internal string SymbolicLink { get; private init; }

        internal static IEnumerable<SimulatedCamera> All()
        {
            string setting = Environment.GetEnvironmentVariable(Setting) ?? string.Empty;
            foreach (string entry in setting.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                string[] parts = entry.Split('|');
                if (parts.Length == 2)
                {
                    yield return new SimulatedCamera { FriendlyName = parts[0], SymbolicLink = parts[1] };
                }
            }
        }

        internal MFAttributes CreateActivate()
        {
            MFAttributes activate = new MFAttributes();
            activate.SetString(MFAttributesClsid.MF_DEVSOURCE_ATTRIBUTE_FRIENDLY_NAME, FriendlyName);
            activate.SetString(MFAttributesClsid.MF_DEVSOURCE_ATTRIBUTE_SOURCE_TYPE_VIDCAP_SYMBOLIC_LINK, SymbolicLink);
            return activate;
        }

        internal static List<IMFMediaType> MediaTypes()
        {
            List<IMFMediaType> types = new List<IMFMediaType>();
            foreach ((int width, int height) in Sizes)
            {
                IMFMediaType type = new MFAttributes();
                type.SetGUID(MFAttributesClsid.MF_MT_SUBTYPE, MFMediaType.YUY2);
                type.SetUINT64(MFAttributesClsid.MF_MT_FRAME_SIZE, ((long)width << 32) | (uint)height);
                type.SetUINT64(MFAttributesClsid.MF_MT_FRAME_RATE, ((long)FramesPerSecond << 32) | 1);
                types.Add(type);
            }
            return types;
        }
    }

    /// <summary>
    /// The camera's media source with its one video stream.
    /// </summary>
    internal sealed class SimulatedMediaSource : IMFMediaSource, IMFPresentationDescriptor, IMFStreamDescriptor, IMFMediaTypeHandler
    {
        private readonly List<IMFMediaType> _types = SimulatedCamera.MediaTypes();

        internal SimulatedMediaSource(SimulatedCamera camera)
        {
            Camera = camera;
            CurrentType = _types[0];
        }

        internal SimulatedCamera Camera { get; }

        internal IMFMediaType CurrentType { get; private set; }

        internal bool Stopped { get; private set; }

        public HResult CreatePresentationDescriptor(out IMFPresentationDescriptor ppPresentationDescriptor)
        {
            ppPresentationDescriptor = this;
            return HResult.S_OK;
        }

        public HResult Stop()
        {
            Stopped = true;
            return HResult.S_OK;
        }

        public HResult Shutdown() => Stop();

        public HResult GetStreamDescriptorCount(out int pdwDescriptorCount)
        {
            pdwDescriptorCount = 1;
            return HResult.S_OK;
        }

        public HResult GetStreamDescriptorByIndex(int dwIndex, out bool pfSelected, out IMFStreamDescriptor ppDescriptor)
        {
            pfSelected = dwIndex == 0;
            ppDescriptor = dwIndex == 0 ? this : null;
            return dwIndex == 0 ? HResult.S_OK : HResult.E_INVALIDARG;
        }

        public HResult GetMediaTypeHandler(out IMFMediaTypeHandler ppMediaTypeHandler)
        {
            ppMediaTypeHandler = this;
            return HResult.S_OK;
        }

        public HResult GetMediaTypeCount(out int pdwTypeCount)
        {
            pdwTypeCount = _types.Count;
            return HResult.S_OK;
        }

        public HResult GetMediaTypeByIndex(int dwIndex, out IMFMediaType ppType)
        {
            ppType = null;
            if (dwIndex < 0 || dwIndex >= _types.Count)
            {
                return HResult.E_INVALIDARG;
            }
            ppType = new MFAttributes();
            _types[dwIndex].CopyAllItems(ppType);
            return HResult.S_OK;
        }

        public HResult SetCurrentMediaType(IMFMediaType pMediaType)
        {
            pMediaType.GetGUID(MFAttributesClsid.MF_MT_SUBTYPE, out Guid subtype);
            pMediaType.GetUINT64(MFAttributesClsid.MF_MT_FRAME_SIZE, out long size);
            if (!_types.Any(t => t.GetUINT64(MFAttributesClsid.MF_MT_FRAME_SIZE, out long s) == HResult.S_OK && s == size) || subtype != MFMediaType.YUY2)
            {
                return HResult.MF_E_INVALIDMEDIATYPE;
            }
            CurrentType = pMediaType;
            return HResult.S_OK;
        }

        /// <summary>
        /// One YUY2 frame (Y0 U Y1 V per pixel pair): a grey ramp that moves with the frame number.
        /// </summary>
        internal MFSample ReadFrame(long frameNumber)
        {
            CurrentType.GetUINT64(MFAttributesClsid.MF_MT_FRAME_SIZE, out long size);
            int width = (int)(size >> 32);
            int height = (int)(size & 0xffffffff);
            byte[] frame = new byte[width * height * 2];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int at = ((y * width) + x) * 2;
                    frame[at] = (byte)(16 + (((x + y + frameNumber) % 256) * 219 / 255));
                    frame[at + 1] = 128;
                }
            }
            MFMemoryBuffer buffer = new MFMemoryBuffer(frame.Length) { CurrentLength = frame.Length };
            Marshal.Copy(frame, 0, buffer.Data, frame.Length);
            MFSample sample = new MFSample { Time = frameNumber * 10_000_000 / SimulatedCamera.FramesPerSecond };
            sample.AddBuffer(buffer);
            return sample;
        }
    }

    /// <summary>
    /// Answers each ReadSample with the next frame through the callback, one frame time later.
    /// </summary>
    internal sealed class SimulatedSourceReader : IMFSourceReader, IMFSourceReaderAsync
    {
        private readonly SimulatedMediaSource _source;
        private readonly IMFSourceReaderCallback _callback;
        private long _frameNumber;

        internal SimulatedSourceReader(SimulatedMediaSource source, IMFSourceReaderCallback callback)
        {
            _source = source;
            _callback = callback;
        }

        /// <summary>
        /// The stream index, the control flags and the four pointers are all ignored. Without a
        /// callback the call fails with E_INVALIDARG, where Media Foundation would read
        /// synchronously and fill the pointers.
        /// </summary>
        public HResult ReadSample(int dwStreamIndex, int dwControlFlags, IntPtr pdwActualStreamIndex, IntPtr pdwStreamFlags, IntPtr pllTimestamp, IntPtr ppSample)
        {
            if (_callback == null)
            {
                return HResult.E_INVALIDARG;
            }
            Task.Run(async () =>
            {
                await Task.Delay(1000 / SimulatedCamera.FramesPerSecond);
                if (_source.Stopped)
                {
                    _callback.OnReadSample(HResult.S_OK, 0, MF_SOURCE_READER_FLAG.EndOfStream, 0, null);
                    return;
                }
                MFSample sample = _source.ReadFrame(_frameNumber++);
                _callback.OnReadSample(HResult.S_OK, 0, MF_SOURCE_READER_FLAG.None, sample.Time, sample);
            });
            return HResult.S_OK;
        }
    }
}
