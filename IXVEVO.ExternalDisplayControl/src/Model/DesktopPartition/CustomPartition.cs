using IXVEVO.DesktopPartition.Interfaces;

namespace IXVEVO.ExternalDisplayControl.Model.DesktopPartition
{
    /// <summary>
    /// A saved custom layout as DisplayControls hands it out: its ID and its bytes.
    /// </summary>
    public class CustomPartition : ICustomPartition
    {
        public byte[] Partitions { get; set; }

        public ulong ID { get; set; }
    }
}
