using IXVEVO.ExternalDisplayControl.Interfaces;

namespace IXVEVO.ExternalDisplayControl.Model
{
    /// <summary>
    /// DesktopPartition's partition, seen through ExternalDisplayControl's <see cref="IPartition"/>.
    /// </summary>
    public class Partition : IXVEVO.DesktopPartition.Model.Partition, IPartition
    {
    }
}
