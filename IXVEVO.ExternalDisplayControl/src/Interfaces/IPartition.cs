using System.Windows;

namespace IXVEVO.ExternalDisplayControl.Interfaces
{
    /// <summary>
    /// One desktop partition: its place in the grid and its rectangle (Model.Partition).
    /// </summary>
    public interface IPartition
    {
        int Index { get; }
        Rect Rect { get; }
    }
}
