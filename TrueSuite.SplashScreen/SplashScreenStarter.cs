// The splash-screen starter: starts the main program, shows the splash window and waits until the
// main program shows its window or ends.
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;
using TrueSuite.FPR;

namespace TrueSuite.SplashScreen
{
    /// <summary>
    /// Starts TrueSuiteApplication.exe from this program's own folder and shows its SplashScreenWindow
    /// until the main program sets the named event CloseSplashScreenEvent.TrueSuite.SplashScreenStarter
    /// (its window shows) or has ended, whichever comes first; then closes the splash window and ends.
    /// </summary>
    static class SplashScreenStarter
    {
        static void Main()
        {
            using (EventWaitHandle objCloseEvent = new EventWaitHandle(false, EventResetMode.ManualReset, "CloseSplashScreenEvent." + "TrueSuite.SplashScreenStarter"))
            using (Process objProcess = Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TrueSuiteApplication.exe")))
            {
                Thread objSplashThread = new Thread(() => RunSplashStep(ShowSplash));
                objSplashThread.SetApartmentState(ApartmentState.STA);
                objSplashThread.IsBackground = true;
                objSplashThread.Start();

                while (!objCloseEvent.WaitOne(100) && !objProcess.HasExited)
                {
                }
                RunSplashStep(CloseSplash);
            }
        }

        /// <summary>
        /// Runs a step that names the WPF splash window. Where WPF can't be loaded (under Mono) or the
        /// window is not up, the step fails and is skipped, and the starter goes on without a window.
        /// </summary>
        private static void RunSplashStep(ThreadStart objStep)
        {
            try
            {
                objStep();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the splash window; blocks until it is closed.
        /// </summary>
        private static void ShowSplash()
        {
            SplashScreenWindow.StartSplash();
        }

        /// <summary>
        /// Closes the splash window from this thread.
        /// </summary>
        private static void CloseSplash()
        {
            SplashScreenWindow.StopSplash();
        }
    }
}
