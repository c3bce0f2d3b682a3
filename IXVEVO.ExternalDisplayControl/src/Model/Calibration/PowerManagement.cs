using System.Runtime.InteropServices;

namespace IXVEVO.ExternalDisplayControl.Model.Calibration
{
    /// <summary>
    /// Keeps the system and the display awake while a calibration measures the screen.
    /// </summary>
    internal static class PowerManagement
    {
        private const uint EsContinuous = 0x80000000;
        private const uint EsSystemRequired = 0x00000001;
        private const uint EsDisplayRequired = 0x00000002;

        internal static void PreventSleep()
        {
            SetThreadExecutionState(EsContinuous | EsSystemRequired | EsDisplayRequired);
        }

        internal static void AllowSleep()
        {
            SetThreadExecutionState(EsContinuous);
        }

        [DllImport("kernel32.dll")]
        private static extern uint SetThreadExecutionState(uint esFlags);
    }
}
