namespace IXVEVO.DesktopPartition.Model
{
    /// <summary>
    /// Edges of a partition in screen pixels.
    /// </summary>
    public class PartitionRectModel
    {
        public int Top { get; set; }
        public int Bottom { get; set; }
        public int Left { get; set; }
        public int Right { get; set; }
    }
}
