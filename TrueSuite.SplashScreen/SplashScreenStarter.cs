// The splash-screen starter: starts the main program and waits until it shows its window or ends.
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;

namespace TrueSuite.SplashScreen
{
    /// <summary>
    /// Starts TrueSuiteApplication.exe from this program's own folder and ends once the main program
    /// sets the named event CloseSplashScreenEvent.TrueSuite.SplashScreenStarter (its window shows) or
    /// has ended, whichever comes first.
    /// </summary>
    static class SplashScreenStarter
    {
        static void Main()
        {
            using (EventWaitHandle objCloseEvent = new EventWaitHandle(false, EventResetMode.ManualReset, "CloseSplashScreenEvent." + "TrueSuite.SplashScreenStarter"))
            using (Process objProcess = Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TrueSuiteApplication.exe")))
            {
                while (!objCloseEvent.WaitOne(100) && !objProcess.HasExited)
                {
                }
            }
        }
    }
}
