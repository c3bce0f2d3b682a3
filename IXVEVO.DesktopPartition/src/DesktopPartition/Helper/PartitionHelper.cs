using IXVEVO.ExternalControl.Log;

namespace IXVEVO.DesktopPartition.Helper
{
    /// <summary>
    /// Shared state of the partition controls: the logger they write to, set by the handler that
    /// shows them.
    /// </summary>
    public sealed class PartitionHelper
    {
        private static readonly Lazy<PartitionHelper> instance = new(() => new PartitionHelper());

        private PartitionHelper()
        {
        }

        public static PartitionHelper Instance => instance.Value;

        public ILogger Logger { get; set; }
    }
}
