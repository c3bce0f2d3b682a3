using System.Windows;

namespace IXVEVO.DesktopPartition.Interfaces
{
    /// <summary>
    /// Cell coordinates of one partition in a rows-by-columns grid.
    /// </summary>
    public interface IPartition
    {
        /// <summary>
        /// Zero based index of the partition.
        /// </summary>
        int Index { get; }

        /// <summary>
        /// Row of the partition, starting from zero.
        /// </summary>
        int Row { get; }

        /// <summary>
        /// Column of the partition, starting from zero.
        /// </summary>
        int Column { get; }

        /// <summary>
        /// Number of partition rows
        /// </summary>
        int RowSpan { get; }

        /// <summary>
        /// Number of partition columns
        /// </summary>
        int ColSpan { get; }

        /// <summary>
        /// Parition category ID
        /// </summary>
        int CategoryID { get; }

        /// <summary>
        /// Partition tile ID
        /// </summary>
        int TileID { get; }

        /// <summary>
        /// Partition partition ID
        /// </summary>
        int PartitionID { get; }

        /// <summary>
        /// the rectangle of the partition
        /// </summary>
        Rect Rect { get; set; }
    }
}
