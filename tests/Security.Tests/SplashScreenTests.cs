// The splash-screen starter: starts TrueSuiteApplication.exe beside it (here a stand-in script) and ends with it.
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Copies the real starter executable into a fresh folder under the run's root and puts a shell
    /// script beside it under the application's file name, so the child the starter launches is one
    /// the test can observe and end.
    /// </summary>
    public class SplashScreenTests
    {
        [Fact]
        public void StarterStartsTheProgramBesideItAndEndsWhenItEnds()
        {
            string dir = Path.Combine(TestEnvironment.Root, "starter");
            Directory.CreateDirectory(dir);
            string starter = Path.Combine(dir, "TrueSuite.SplashScreen.exe");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TrueSuite.SplashScreen.exe"), starter);
            string app = Path.Combine(dir, "TrueSuiteApplication.exe");
            // The script changes to its own folder, creates "started", then checks every 0.1 s
            // until a "stop" file appears, so it runs only as long as the test lets it.
            File.WriteAllText(app, "#!/bin/sh\ncd \"$(dirname \"$0\")\"\ntouch started\nwhile [ ! -e stop ]; do sleep 0.1; done\n");
            Process.Start("chmod", "+x \"" + app + "\"").WaitForExit();

            Process p = Process.Start(starter);
            for (DateTime end = DateTime.Now.AddSeconds(10); !File.Exists(Path.Combine(dir, "started")) && DateTime.Now < end; )
            {
                System.Threading.Thread.Sleep(50);
            }
            Assert.True(File.Exists(Path.Combine(dir, "started")));
            // The starter must still be running while its child waits; after "stop" is written,
            // the starter has to exit within ten seconds.
            Assert.False(p.HasExited);
            File.WriteAllText(Path.Combine(dir, "stop"), "");
            Assert.True(p.WaitForExit(10000));
        }
    }
}
