namespace IXVEVO.DesktopPartition.Controls
{
    /// <summary>
    /// Names the partition the mouse entered or left.
    /// </summary>
    public class PartitionEventArgs : EventArgs
    {
        public PartitionEventArgs(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }
}
