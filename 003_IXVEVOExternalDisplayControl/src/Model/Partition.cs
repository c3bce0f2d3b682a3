using IXVEVO.ExternalDisplayControl.Interfaces;

namespace IXVEVO.ExternalDisplayControl.Model
{
    /// <summary>
    /// 006's partition, seen through 003's <see cref="IPartition"/>.
    /// </summary>
    public class Partition : IXVEVO.DesktopPartition.Model.Partition, IPartition
    {
    }
}
