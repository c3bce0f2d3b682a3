/*
 * Fixed camera settings: a single stream retry with a wait of 1000, 640x360 frames in YUY2 at 30,
 * and a property key name.
 */
namespace IXVEVO.ExternalDisplayControl.MediaFoundation
{
    public static class CameraConstants
    {
        public const int StreamRetrycount = 1;
        public const int StreamWaitingTime = 1000;
        public const string CameraFriendlyName = "FriendlyName";
        public const string StreamFormat = "[YUY2]";
        public const int FrameHeight = 360;
        public const int FrameWidth = 640;
        public const int Frequency = 30;
    }
}
