namespace IXVEVO.ExternalDisplayControl.Interfaces.Model.Scheduler
{
    /// <summary>
    /// Power schedules of a monitor (PowerSchedulerHandler).
    /// </summary>
    public interface IPowerSchedulerHandler
    {
        void CopySchedulerExe(string targetPath = "");
    }
}
