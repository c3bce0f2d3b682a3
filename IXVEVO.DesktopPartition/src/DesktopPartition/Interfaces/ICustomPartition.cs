namespace IXVEVO.DesktopPartition.Interfaces
{
    /// <summary>
    /// Stored layout: Partitions uses the byte format written by IPartitionControl.Serialize.
    /// </summary>
    public interface ICustomPartition
    {
        /// <summary>
        /// Stores the partition information
        /// </summary>
        byte[] Partitions { get; set; }

        ulong ID { get; set; }
    }
}
