namespace IXVEVO.DesktopPartition.Controls
{
    /// <summary>
    /// Raised when a partition control is selected or released.
    /// </summary>
    public class SelectionEventArgs : EventArgs
    {
        public SelectionEventArgs(bool isSelected)
        {
            IsSelected = isSelected;
        }

        public bool IsSelected { get; }
    }
}
