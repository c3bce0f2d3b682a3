namespace IXVEVO.DesktopPartition.Interop.EventHooks
{
    public delegate void DragDropEventDelegate(DragDropEventArgs e);
}
