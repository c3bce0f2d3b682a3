// Stand-in for the MediaFoundation .NET wrapper: the video processor transform, converting
// YUY2 frames to RGB24 (stored B, G, R per pixel, rows top-down).
using System.Runtime.InteropServices;

namespace MediaFoundation.Transform
{
    public struct MFTOutputDataBuffer
    {
        public int dwStreamID;
        public IntPtr pSample;
        public int dwStatus;
        public IntPtr pEvents;
    }

    [Flags]
    public enum ProcessOutputStatus
    {
        None = 0,
    }

    public interface IMFTransform
    {
        HResult SetInputType(int dwInputStreamID, IMFMediaType pType, int dwFlags);
        HResult SetOutputType(int dwOutputStreamID, IMFMediaType pType, int dwFlags);
        HResult ProcessInput(int dwInputStreamID, IMFSample pSample, int dwFlags);
        HResult ProcessOutput(int dwFlags, int cOutputBufferCount, MFTOutputDataBuffer[] pOutputSamples, out ProcessOutputStatus pdwStatus);
    }

    public class VideoProcessorMFT : IMFTransform
    {
        private int _width;
        private int _height;
        private bool _outputSet;
        private byte[] _pending;

        /// <summary>
        /// The stream id and flags are ignored, so even a call flagged MFT_SET_TYPE_TEST_ONLY
        /// stores the type.
        /// </summary>
        public HResult SetInputType(int dwInputStreamID, IMFMediaType pType, int dwFlags)
        {
            pType.GetGUID(MFAttributesClsid.MF_MT_SUBTYPE, out Guid subtype);
            if (subtype != MFMediaType.YUY2 || pType.GetUINT64(MFAttributesClsid.MF_MT_FRAME_SIZE, out long size) != HResult.S_OK)
            {
                return HResult.MF_E_INVALIDMEDIATYPE;
            }
            _width = (int)(size >> 32);
            _height = (int)(size & 0xffffffff);
            return HResult.S_OK;
        }

        public HResult SetOutputType(int dwOutputStreamID, IMFMediaType pType, int dwFlags)
        {
            pType.GetGUID(MFAttributesClsid.MF_MT_SUBTYPE, out Guid subtype);
            if (subtype != MFMediaType.RGB24)
            {
                return HResult.MF_E_INVALIDMEDIATYPE;
            }
            _outputSet = true;
            return HResult.S_OK;
        }

        public HResult ProcessInput(int dwInputStreamID, IMFSample pSample, int dwFlags)
        {
            if (_width == 0 || pSample is not MFSample sample || sample.Buffers.Count == 0)
            {
                return HResult.MF_E_TRANSFORM_TYPE_NOT_SET;
            }
            MFMemoryBuffer buffer = sample.Buffers[0];
            // A second input before ProcessOutput replaces the held frame instead of failing with
            // MF_E_NOTACCEPTING, and only the sample's first buffer is read.
            _pending = new byte[Math.Min(buffer.CurrentLength, _width * _height * 2)];
            Marshal.Copy(buffer.Data, _pending, 0, _pending.Length);
            return HResult.S_OK;
        }

        public HResult ProcessOutput(int dwFlags, int cOutputBufferCount, MFTOutputDataBuffer[] pOutputSamples, out ProcessOutputStatus pdwStatus)
        {
            pdwStatus = ProcessOutputStatus.None;
            if (!_outputSet)
            {
                return HResult.MF_E_TRANSFORM_TYPE_NOT_SET;
            }
            if (_pending == null)
            {
                return HResult.MF_E_TRANSFORM_NEED_MORE_INPUT;
            }
            if (Marshal.GetObjectForIUnknown(pOutputSamples[0].pSample) is not MFSample sample || sample.Buffers.Count == 0)
            {
                return HResult.E_INVALIDARG;
            }
            MFMemoryBuffer output = sample.Buffers[0];
            byte[] rgb = new byte[Math.Min(output.MaxLength, _width * _height * 3)];
            for (int pair = 0; (pair * 4) + 3 < _pending.Length && (pair * 6) + 5 < rgb.Length; pair++)
            {
                int u = _pending[(pair * 4) + 1] - 128;
                int v = _pending[(pair * 4) + 3] - 128;
                WritePixel(rgb, pair * 6, _pending[pair * 4], u, v);
                WritePixel(rgb, (pair * 6) + 3, _pending[(pair * 4) + 2], u, v);
            }
            Marshal.Copy(rgb, 0, output.Data, rgb.Length);
            output.CurrentLength = rgb.Length;
            _pending = null;
            return HResult.S_OK;
        }

        /// <summary>
        /// BT.601 studio-range YUV to 8-bit B, G, R.
        /// </summary>
        private static void WritePixel(byte[] rgb, int at, byte y, int u, int v)
        {
            int c = 298 * (y - 16);
            rgb[at] = Clip((c + (516 * u) + 128) >> 8);
            rgb[at + 1] = Clip((c - (100 * u) - (208 * v) + 128) >> 8);
            rgb[at + 2] = Clip((c + (409 * v) + 128) >> 8);
        }

        private static byte Clip(int value) => (byte)Math.Clamp(value, 0, 255);
    }
}
