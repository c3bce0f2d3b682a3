/*
 * Hosts the hidden event window on a Windows Forms message loop and passes each message the window
 * reports to the shared EventWindowHandler.
 */
using IXVEVO.ExternalDisplayControl.Interops;
using System;
using System.Windows.Forms;

namespace IXVEVO.ExternalDisplayControl.Utilities
{
    public class EventWindowReceiver : ApplicationContext
    {
        private EventWindow eventWindow;
        public EventWindowReceiver()
        {
            Application.ApplicationExit += new System.EventHandler(OnApplicationExit);
            eventWindow = new EventWindow();
            eventWindow.WndProcCalled += (s, e) =>
            {
                EventWindowHandler.Instance.WndProc(e);
            };
        }

        private void OnApplicationExit(object sender, EventArgs e)
        {
            // Ends this context's message loop when the application exits.
            ExitThread();
        }
    }
}
