using System.Text.RegularExpressions;

namespace IXVEVO.ExternalDisplayControl.Model.Camera
{
    /// <summary>
    /// A camera's USB vendor and product IDs, taken from its device path
    /// (\\?\usb#vid_XXXX&amp;pid_YYYY...); empty when the path holds none.
    /// </summary>
    public class CameraDetails
    {
        private static readonly Regex VidPidPattern = new Regex("vid_(?<vid>[0-9a-f]{4}).*?pid_(?<pid>[0-9a-f]{4})", RegexOptions.IgnoreCase);

        public string DevicePath { get; }
        public string VID { get; }
        public string PID { get; }

        public CameraDetails(string devicePath)
        {
            DevicePath = devicePath ?? string.Empty;
            Match match = VidPidPattern.Match(DevicePath);
            VID = match.Success ? match.Groups["vid"].Value.ToUpperInvariant() : string.Empty;
            PID = match.Success ? match.Groups["pid"].Value.ToUpperInvariant() : string.Empty;
        }
    }
}
