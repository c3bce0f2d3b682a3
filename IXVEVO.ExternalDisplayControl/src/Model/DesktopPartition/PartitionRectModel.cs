namespace IXVEVO.ExternalDisplayControl.Model.DesktopPartition
{
    /// <summary>
    /// Edges of a desktop partition in 96-DPI units, as DisplayControls hands them out.
    /// </summary>
    public class PartitionRectModel
    {
        public int Top { get; set; }
        public int Bottom { get; set; }
        public int Left { get; set; }
        public int Right { get; set; }
    }
}
