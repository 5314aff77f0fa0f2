// Part 003: each job of the touch-control program, through its own classes, with users enrolled
// through CEnrollmentModule on the stand-in sensor.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using TrueSuite.EDS;
using TrueSuite.ENRL;
using TrueSuite.Icons;
using TrueSuite.OAE;
using TrueSuite.OAE.Domain;
using TrueSuite.TouchControl;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the constructor runs before every test. The
    /// assembly attribute turns off parallel runs, so two tests never share the singletons and
    /// files at once.
    /// </summary>
    public class TouchControlTests
    {
        /// <summary>
        /// Enrollment and identification use the account running the tests, so a "current user"
        /// result refers to it.
        /// </summary>
        private readonly string m_me = Environment.UserName;
        private readonly string m_dom = Environment.UserDomainName;
        private readonly CEnrollmentDatastore m_eds = CEnrollmentDatastore.GetInstance();

        public TouchControlTests()
        {
            // Every test starts with nobody enrolled.
            File.Delete(Path.Combine(Environment.GetEnvironmentVariable("TRUESUITE_DATA_DIR"), "TrueSuite.EDS.xml"));
        }

        /// <summary>
        /// The toucher is started first because IsUserIdentified blocks. The toucher waits until a
        /// transaction is in progress, so the word arrives while the identify is waiting for it.
        /// </summary>
        private sTouchControlTransactionEvent Identify(string word)
        {
            TestEnvironment.TouchWhenWaiting(word);
            return new TouchControlTransaction().IsUserIdentified(m_me, m_dom);
        }

        /// <summary>
        /// Writes a shell script and waits for chmod to finish, so the returned path can be run at
        /// once as a program or opened as a file.
        /// </summary>
        private static string Script(string path, string body)
        {
            File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
            return path;
        }

        /// <summary>
        /// Polls every 50 ms for up to 10 s and checks once more at the end, so a condition met
        /// right at the deadline still counts. A condition that never holds returns false after
        /// about 10 s.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            for (DateTime end = DateTime.Now.AddSeconds(10); !condition() && DateTime.Now < end; )
            {
                Thread.Sleep(50);
            }
            return condition();
        }

        /// <summary>
        /// Stops a touch-to-launch's poll of the sensor, so later tests' touches start nothing.
        /// </summary>
        private static void StopPolling(TouchToLaunch ttl)
        {
            // Reaches private fields by name through reflection; if either field is renamed,
            // GetField returns null and the GetValue call throws.
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            object config = typeof(TouchToLaunch).GetField("m_objTouchControlConfig", flags).GetValue(ttl);
            ((IDisposable)config.GetType().GetField("m_objTimer", flags).GetValue(config)).Dispose();
        }

        [Fact]
        public void CurrentUserTouchOpensThatFingersSitesAndFiles()
        {
            // The index set to 2 is what the quick-launch path needs before it will start anything
            // for this user.
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-right-index");
            m_eds.SetTouchControlsIndex(m_me, m_dom, 2);   // quick launch on
            string opened = Path.Combine(TestEnvironment.Root, "opened.txt");
            string browser = Script(Path.Combine(TestEnvironment.Root, "firefox.exe"), "echo \"$@\" >> \"" + opened + "\"");
            string file = Script(Path.Combine(TestEnvironment.Root, "notes.sh"), "echo notes >> \"" + opened + "\"");
            const string userChoice = "Software\\Microsoft\\Windows\\Shell\\Associations\\UrlAssociations\\http\\UserChoice";
            // The Progid and the http open command together make the script the default browser.
            // The "-new-window" argument expected below, in place of the registry's "-url"
            // template, shows that the launcher builds its own command line for this Progid.
            Registry.CurrentUser.CreateSubKey(userChoice).SetValue("Progid", "FirefoxURL");
            Registry.ClassesRoot.CreateSubKey("http\\shell\\open\\command").SetValue("", "\"" + browser + "\" -url \"%1\"");
            QuickLaunchModule ql = QuickLaunchModule.GetInstance();
            // Two entries on RIGHT_INDEX and one on LEFT_INDEX; touching the right index should
            // open only its two entries, giving two lines in the log.
            ql.AddQLDataForUser(m_me, m_dom, new QLData { QLDataFingerType = eFingerType.RIGHT_INDEX, QLDataBaseType = eQLIconDataBaseType.eWebsite, QLIconLaunchPath = "http://example.org/" });
            ql.AddQLDataForUser(m_me, m_dom, new QLData { QLDataFingerType = eFingerType.RIGHT_INDEX, QLDataBaseType = eQLIconDataBaseType.eLocalItem, QLIconLaunchPath = file });
            ql.AddQLDataForUser(m_me, m_dom, new QLData { QLDataFingerType = eFingerType.LEFT_INDEX, QLDataBaseType = eQLIconDataBaseType.eWebsite, QLIconLaunchPath = "http://other.example/" });
            try
            {
                // The word enrolled for RIGHT_INDEX must be recognized as the session user's own
                // finger, and FingerID carries the enum's integer value.
                sTouchControlTransactionEvent touch = Identify("me-right-index");
                Assert.Equal(eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_CURRENTUSER, touch.TransactionResult);
                Assert.Equal((int)eFingerType.RIGHT_INDEX, touch.FingerID);

                // The finger reported by the identify step chooses which entries open.
                new QuickLaunch().StartQuickLaunch(m_me, m_dom, touch.FingerID);
                // The two launches can finish in either order, so the test waits for the line
                // count and then checks membership, not position.
                Assert.True(WaitFor(() => File.Exists(opened) && File.ReadAllLines(opened).Length == 2));
                Assert.Contains("-new-window http://example.org/", File.ReadAllLines(opened));
                Assert.Contains("notes", File.ReadAllLines(opened));
            }
            finally
            {
                // Both keys are removed even after a failure, so later tests start without a
                // default browser set.
                Registry.CurrentUser.DeleteSubKeyTree(userChoice);
                Registry.ClassesRoot.DeleteSubKeyTree("http");
            }
        }

        [Fact]
        public void TouchWithNoDefaultBrowserChosenStillOpensFiles()
        {
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-right-index");
            m_eds.SetTouchControlsIndex(m_me, m_dom, 2);
            string opened = Path.Combine(TestEnvironment.Root, "opened-nobrowser.txt");
            string file = Script(Path.Combine(TestEnvironment.Root, "notes-nobrowser.sh"), "echo notes >> \"" + opened + "\"");
            // Passing false means no exception if the key is already gone, for example after
            // another test's finally removed it.
            Registry.CurrentUser.DeleteSubKeyTree("Software\\Microsoft\\Windows\\Shell\\Associations\\UrlAssociations\\http\\UserChoice", false);
            QuickLaunchModule ql = QuickLaunchModule.GetInstance();
            // LEFT_MIDDLE is not enrolled; StartQuickLaunch is called directly with the finger id,
            // so no identify step is involved. The website has no browser to open it, yet the file
            // entry still has to run.
            ql.AddQLDataForUser(m_me, m_dom, new QLData { QLDataFingerType = eFingerType.LEFT_MIDDLE, QLDataBaseType = eQLIconDataBaseType.eWebsite, QLIconLaunchPath = "http://example.org/" });
            ql.AddQLDataForUser(m_me, m_dom, new QLData { QLDataFingerType = eFingerType.LEFT_MIDDLE, QLDataBaseType = eQLIconDataBaseType.eLocalItem, QLIconLaunchPath = file });

            new QuickLaunch().StartQuickLaunch(m_me, m_dom, (int)eFingerType.LEFT_MIDDLE);
            Assert.True(WaitFor(() => File.Exists(opened)));
        }

        [Fact]
        public void FirefoxGetsSitesTypedWithBackslashesWithoutThePrefix()
        {
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-right-index");
            m_eds.SetTouchControlsIndex(m_me, m_dom, 2);
            string opened = Path.Combine(TestEnvironment.Root, "opened-backslash.txt");
            string browser = Script(Path.Combine(TestEnvironment.Root, "firefox-bs.exe"), "echo \"$@\" >> \"" + opened + "\"");
            const string userChoice = "Software\\Microsoft\\Windows\\Shell\\Associations\\UrlAssociations\\http\\UserChoice";
            Registry.CurrentUser.CreateSubKey(userChoice).SetValue("Progid", "FirefoxURL");
            Registry.ClassesRoot.CreateSubKey("http\\shell\\open\\command").SetValue("", "\"" + browser + "\" -url \"%1\"");
            QuickLaunchModule ql = QuickLaunchModule.GetInstance();
            // In C# these strings are "http:" followed by two backslashes and by one backslash, so
            // neither is a normal URL prefix.
            ql.AddQLDataForUser(m_me, m_dom, new QLData { QLDataFingerType = eFingerType.RIGHT_RING, QLDataBaseType = eQLIconDataBaseType.eWebsite, QLIconLaunchPath = "http:\\\\one.example" });
            ql.AddQLDataForUser(m_me, m_dom, new QLData { QLDataFingerType = eFingerType.RIGHT_RING, QLDataBaseType = eQLIconDataBaseType.eWebsite, QLIconLaunchPath = "http:\\two.example" });
            try
            {
                new QuickLaunch().StartQuickLaunch(m_me, m_dom, (int)eFingerType.RIGHT_RING);
                Assert.True(WaitFor(() => File.Exists(opened)));
                // Both sites must appear as whole space-separated words in the first logged
                // invocation. "one.example" and "two.example" match, but a token still carrying
                // "http:" and backslashes would not.
                string[] args = File.ReadAllLines(opened)[0].Split(' ');
                Assert.Contains("one.example", args);
                Assert.Contains("two.example", args);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(userChoice);
                Registry.ClassesRoot.DeleteSubKeyTree("http");
            }
        }

        [Fact]
        public void OtherEnrolledUserTouchSavesTheirLogonForSwitching()
        {
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-right-index");
            // A second account with its own print and password, so a touch can match an enrolled
            // user other than the session user.
            TestEnvironment.Enroll("nobody", m_dom, eFingerType.LEFT_THUMB, "nobody-left-thumb", "nobody-pw");

            sTouchControlTransactionEvent touch = Identify("nobody-left-thumb");
            Assert.Equal(eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_FUSUSER, touch.TransactionResult);
            // After the other user's touch, a user switch is flagged for the session user, and
            // that user's record is marked AutoLogon with their name and password stored.
            Assert.True(m_eds.GetFusUser(m_me, m_dom, false, false));
            EDSUserCollection users = null;
            m_eds.GetAllUsersInfo(ref users);
            EDSUser saved = users.Find(u => u.AutoLogon);
            Assert.Equal("nobody", saved.UserName);
            Assert.Equal("nobody-pw", saved.Password);
        }

        [Fact]
        public void TouchMatchingNoEnrolledPrintFails()
        {
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-right-index");

            // "stranger" was never enrolled, so the identify fails and the finger id comes back as
            // -1.
            sTouchControlTransactionEvent touch = Identify("stranger");
            Assert.Equal(eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_FAIL, touch.TransactionResult);
            Assert.Equal(-1, touch.FingerID);
        }

        [Fact]
        public void FingerOnWhileSessionUserNotEnrolledStartsSetup()
        {
            // The constructor deleted the enrollment file, so the session user is not enrolled
            // when the touches arrive.
            string started = Path.Combine(TestEnvironment.Root, "setup-started.txt");
            string installDir = Environment.GetEnvironmentVariable("TRUESUITE_INSTALL_DIR");
            Directory.CreateDirectory(installDir);
            string setup = Path.Combine(installDir, "TrueSuite.SplashScreen.exe");
            // Constructing TouchToLaunch starts its own polling of the touch file; no further call
            // is needed for the touches below to be seen.
            TouchToLaunch ttl = new TouchToLaunch();
            try
            {
                // With no setup program the start fails, and the run-from-touch status goes back to 0.
                File.AppendAllText(COAE.TouchFilePath, "anyone\n");
                // The enrollment file appearing shows the first touch was handled. status starts
                // at -1, so the poll passes only once the datastore reports 0.
                Assert.True(WaitFor(() => File.Exists(Path.Combine(Environment.GetEnvironmentVariable("TRUESUITE_DATA_DIR"), "TrueSuite.EDS.xml"))));
                int status = -1;
                Assert.True(WaitFor(() => { m_eds.GetRunFromTTLStatus(m_me, m_dom, ref status); return status == 0; }));

                // The script takes the setup program's file name in the install folder, so the
                // second touch finds a program to start and writes the marker file.
                Script(setup, "echo started >> \"" + started + "\"");
                File.AppendAllText(COAE.TouchFilePath, "anyone\n");
                Assert.True(WaitFor(() => File.Exists(started)));
            }
            finally
            {
                // Deleting the script keeps touches in later tests from starting it, even if the
                // polling were still running.
                File.Delete(setup);
                StopPolling(ttl);
            }
        }

        [Fact]
        public void EnrollmentRejectsAnotherUsersPrintAndAnotherFinger()
        {
            // Another user's print on file, so one of the touches below matches someone already
            // enrolled.
            TestEnvironment.Enroll("nobody", m_dom, eFingerType.LEFT_THUMB, "nobody-left-thumb");
            var codes = new System.Collections.Generic.List<int>();
            // Every update code is recorded in order, not only the final one.
            CEnrollmentModule.EnrollmentUpdateDelegate handler = (code, desc, custom, customStr, finger) => codes.Add(code);
            CEnrollmentModule.GetInstance().EnrollmentUpdateEvent += handler;
            CEnrollmentModule.GetInstance().StartEnrollment(m_me, m_dom, (int)eFingerType.RIGHT_INDEX, "secret");
            // Five touches: the other user's print, a good one, a different finger, then two more
            // good ones.
            TestEnvironment.TouchWhenWaiting("nobody-left-thumb", "me-right-index", "me-left-index", "me-right-index", "me-right-index");
            Assert.True(WaitFor(() => codes.Contains(CEnrollmentModule.ENROLLMENT_SUCCESS)));
            CEnrollmentModule.GetInstance().EnrollmentUpdateEvent -= handler;
            // The duplicate and the wrong finger are each reported and neither ends the
            // enrollment. The third accepted touch is reported as SUCCESS rather than a third
            // GOODSWIPE.
            Assert.Equal(new[] { CEnrollmentModule.ENROLLMENT_DUPLICATED, CEnrollmentModule.ENROLLMENT_GOODSWIPE, CEnrollmentModule.ENROLLMENT_BADSWIPE,
                                 CEnrollmentModule.ENROLLMENT_GOODSWIPE, CEnrollmentModule.ENROLLMENT_SUCCESS }, codes);
            // The session user ends up enrolled even though two of the touches were rejected.
            Assert.Equal(1, m_eds.IsUserEnrolled(m_me, m_dom));
        }

        [Fact]
        public void TouchControlTurnedOffAbortsTheRunningIdentify()
        {
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-right-index");
            m_eds.SetTouchControlsIndex(m_me, m_dom, 2);
            // The program itself, whose config handler reacts to the change.
            Thread program = new Thread(() => typeof(TouchControlTransaction).Assembly.EntryPoint.Invoke(null, null));
            program.IsBackground = true;
            program.Start();
            // An open form is taken as the sign that the program is running before the identify
            // starts.
            Assert.True(WaitFor(() => Application.OpenForms.Count > 0));
            try
            {
                // FingerID 99 is only a starting value; reading -1 later proves the identify
                // thread wrote its result.
                sTouchControlTransactionEvent touch = new sTouchControlTransactionEvent { FingerID = 99 };
                Thread identify = new Thread(() => touch = new TouchControlTransaction().IsUserIdentified(m_me, m_dom));
                identify.Start();
                // Touch control is turned off only once authentication is in progress, so the
                // change interrupts a waiting identify.
                Assert.True(WaitFor(() => COAE.GetInstance().IsAuthenticationInProgress()));

                m_eds.SetTouchControlsIndex(m_me, m_dom, 0);
                // The identify must return within 5 s of the change, reporting a failure with no
                // finger.
                Assert.True(identify.Join(5000));
                Assert.Equal(eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_FAIL, touch.TransactionResult);
                Assert.Equal(-1, touch.FingerID);
            }
            finally
            {
                // As a session lock would: the hidden form closes and the program lets go of the config.
                Form form = Application.OpenForms[0];
                // Close runs through Invoke because the form belongs to the program thread's
                // message loop.
                form.Invoke(new Action(form.Close));
            }
            // Its worker ends at once here (no interactive session), and the program ends with it.
            Assert.True(program.Join(10000));
            Type main = typeof(TouchControlTransaction).Assembly.EntryPoint.DeclaringType;
            // The program's static TouchToLaunch is looked up by field name and its timer stopped,
            // as in the setup test, so its polling outlives neither the program nor this test.
            StopPolling((TouchToLaunch)main.GetField("m_objTouchToLaunch", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }
    }
}
