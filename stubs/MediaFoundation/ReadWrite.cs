// Stand-in for the MediaFoundation .NET wrapper: the source reader.
namespace MediaFoundation.ReadWrite
{
    [Flags]
    public enum MF_SOURCE_READER_FLAG
    {
        None = 0,
        Error = 0x1,
        EndOfStream = 0x2,
    }

    public enum MF_SOURCE_READER : uint
    {
        FirstVideoStream = 0xFFFFFFFC,
    }

    public interface IMFSourceReader
    {
    }

    public interface IMFSourceReaderCallback
    {
        HResult OnReadSample(HResult hrStatus, int dwStreamIndex, MF_SOURCE_READER_FLAG dwStreamFlags, long llTimestamp, IMFSample pSample);

        HResult OnFlush(int dwStreamIndex);

        HResult OnEvent(int dwStreamIndex, IMFMediaEvent pEvent);
    }
}

namespace MediaFoundation.Alt
{
    /// <summary>
    /// The reader in asynchronous mode: each ReadSample is answered through the callback.
    /// </summary>
    public interface IMFSourceReaderAsync
    {
        HResult ReadSample(int dwStreamIndex, int dwControlFlags, IntPtr pdwActualStreamIndex, IntPtr pdwStreamFlags, IntPtr pllTimestamp, IntPtr ppSample);
    }
}
