// Part 005: the main program's WPF-free jobs, through its own classes, with users enrolled on the stand-in sensor.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using TrueSuite.EDS;
using TrueSuite.ENRL;
using TrueSuite.FPL;
using TrueSuite.FPR;
using TrueSuite.AUTH;
using TrueSuite.Icons;
using TrueSuite.OAE.Domain;
using TrueSuite.ProfileManagement;
using TrueSuite.TBAUtilities;
using TrueSuite.WDS;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// These tests drive the main program's own classes directly, with users enrolled through
    /// TestEnvironment and touches queued for the sensor.
    /// </summary>
    public class MainProgramTests
    {
        /// <summary>
        /// The session user's name and domain, the user that the session-bound calls such as
        /// Administration's saves are expected to act on.
        /// </summary>
        private readonly string m_me = Environment.UserName;
        private readonly string m_dom = Environment.UserDomainName;
        /// <summary>
        /// Both stores are fetched through GetInstance, as the programs fetch them.
        /// </summary>
        private readonly CEnrollmentModule m_enrl = CEnrollmentModule.GetInstance();
        private readonly CEnrollmentDatastore m_eds = CEnrollmentDatastore.GetInstance();

        /// <summary>
        /// xUnit builds a new instance of the class for every test, so this constructor runs before
        /// each one and every test starts with no enrolled users.
        /// </summary>
        public MainProgramTests()
        {
            m_enrl.DeleteAllEnrolledUser();
        }

        [Fact]
        public void ListsEnrolledUsersWithTheirFingers()
        {
            // Two fingers go to the session user and one goes to a second user, so that per-user
            // counts and per-finger rows can be told apart.
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-ri");
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.LEFT_THUMB, "me-lt");
            TestEnvironment.Enroll("nobody", m_dom, eFingerType.LEFT_INDEX, "nb-li");

            ManageUser manage = new ManageUser();
            // GetAllEnrolledUser gives one row per user together with that user's finger count.
            Assert.Equal(new[] { m_me + ":2", "nobody:1" }, manage.GetAllEnrolledUser().Select(u => u.UserName + ":" + u.FingerCount));
            // GetAllEnrolledUserInfo gives one row per finger; Left Thumb is expected before Right
            // Index even though Right Index was enrolled first, so the rows do not follow
            // enrollment order.
            Assert.Equal(new[] { m_me + ":Left Thumb", m_me + ":Right Index", "nobody:Left Index" },
                         manage.GetAllEnrolledUserInfo().Select(u => u.UserName + ":" + u.FingerName));
        }

        [Fact]
        public void ExportsAllUsersAndTheSessionUserAndImportsThemBackWithThePassPhrase()
        {
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-ri");
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.LEFT_THUMB, "me-lt");
            TestEnvironment.Enroll("nobody", m_dom, eFingerType.LEFT_INDEX, "nb-li");
            CProfileManagement profiles = CProfileManagement.GetInstance();
            ManageUser manage = new ManageUser();
            // Two export files: one holds every user, the other only the session user.
            string all = Path.Combine(TestEnvironment.Root, "alluser.tsd"), mine = Path.Combine(TestEnvironment.Root, m_me + ".tsd");
            // The rows are queried again on each call, so every assertion sees the store as it is
            // at that moment.
            Func<IEnumerable<string>> rows = () => manage.GetAllEnrolledUserInfo().Select(u => u.UserName + ":" + u.FingerName);

            // As ManageUsers' export: the session user's touch, then all rows, then the session user's row alone.
            TestEnvironment.TouchWhenWaiting("me-ri");
            // VerifyUserForFPR takes the touch queued just before it and returns 1 when it matches
            // the named user.
            Assert.Equal(1, CAuthenticationModule.GetInstance().VerifyUserForFPR(m_me, m_dom));
            Assert.True(profiles.ExportAllUserProfile("pass phrase", all));
            ManageUserData row = manage.GetAllEnrolledUser().Single(u => u.UserName == m_me);
            EDSUser user = null;
            // GetUser fills the record through its ref argument; that record is what the
            // single-user export takes.
            m_eds.GetUser(row.UserName, row.DomainName, ref user);
            Assert.True(profiles.ExportSelectUserProfile("pass phrase", mine, new List<EDSUser> { user }));
            // Web logons and enrollments are both cleared, so every import below starts from an
            // empty store.
            CWebsiteLogOnDatastore.GetInstance().CleanUpAllUser();
            m_enrl.DeleteAllEnrolledUser();

            // A wrong pass phrase returns 2 and imports nothing.
            Assert.Equal(2, profiles.ImportAllUserProfile("wrong", all));
            Assert.Empty(rows());
            // Importing the single-user file returns 1 and brings back both of the session user's
            // fingers.
            Assert.Equal(1, profiles.ImportAllUserProfile("pass phrase", mine));
            Assert.Equal(new[] { m_me + ":Left Thumb", m_me + ":Right Index" }, rows());
            // Importing the all-users file while the session user already exists returns 6, not 1,
            // adds the second user and does not duplicate the session user's rows.
            Assert.Equal(6, profiles.ImportAllUserProfile("pass phrase", all));
            Assert.Equal(new[] { m_me + ":Left Thumb", m_me + ":Right Index", "nobody:Left Index" }, rows());
            // The second user's imported template still matches that user's touch.
            TestEnvironment.TouchWhenWaiting("nb-li");
            Assert.Equal(1, CAuthenticationModule.GetInstance().VerifyUserForFPR("nobody", m_dom));
        }

        [Fact]
        public void DeletingOneFingerKeepsTheUserAndTheLastTakesItsRecordAndWebLogOns()
        {
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-ri");
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.LEFT_THUMB, "me-lt");
            TestEnvironment.Enroll("nobody", m_dom, eFingerType.LEFT_INDEX, "nb-li");
            CWebsiteLogOnDatastore wds = CWebsiteLogOnDatastore.GetInstance();
            // Each user gets one web logon profile, committed before any deletion, so the test can
            // show which profiles survive.
            wds.AddProfile(m_me, m_dom, "mail.example.com", new WDSProfile { Name = "me", UserID = "me-id", Password = "me-pw" });
            wds.AddProfile("nobody", m_dom, "mail.example.com", new WDSProfile { Name = "nb", UserID = "nb-id", Password = "nb-pw" });
            wds.Commit();
            ManageUser manage = new ManageUser();
            // By the row order checked above, mine[0] is the Left Thumb row and mine[1] is the
            // Right Index row.
            UserData[] mine = manage.GetAllEnrolledUserInfo().Where(u => u.UserName == m_me).ToArray();
            int[] fingers;

            // As ManageUsers.DeleteSelectFinger for each of the rows: one of two fingers, then the last one.
            Assert.Equal(2, m_enrl.GetEnrolledFingerIDs(mine[0].UserName, mine[0].DomainName, out fingers));
            // The row's FingerIndex, cast to int, is the finger ID that DeleteEnrolledFinger
            // expects.
            Assert.True(m_enrl.DeleteEnrolledFinger(mine[0].UserName, mine[0].DomainName, (int)mine[0].FingerIndex));
            Assert.Equal(new[] { m_me + ":Right Index", "nobody:Left Index" }, manage.GetAllEnrolledUserInfo().Select(u => u.UserName + ":" + u.FingerName));
            // One finger is left, and its ID is the Right Index row's index.
            Assert.Equal(1, m_enrl.GetEnrolledFingerIDs(mine[1].UserName, mine[1].DomainName, out fingers));
            Assert.Equal((int)mine[1].FingerIndex, fingers[0]);
            // For the last finger, the web logons are cleaned up first and then the whole user is
            // deleted, rather than deleting just the finger.
            wds.CleanUpUser(mine[1].UserName, mine[1].DomainName);
            m_enrl.DeleteEnrolledUser(mine[1].UserName, mine[1].DomainName);

            Assert.Equal(new[] { "nobody:1" }, manage.GetAllEnrolledUser().Select(u => u.UserName + ":" + u.FingerCount));
            EDSUser record = null;
            m_eds.GetUser(m_me, m_dom, ref record);
            // The session user's datastore record is gone as well, not only that user's fingers.
            Assert.Null(record);
            string[] sites;
            wds.GetWebsiteNames(m_me, m_dom, out sites);
            Assert.Empty(sites);
            wds.GetWebsiteNames("nobody", m_dom, out sites);
            // The second user's web logon is untouched by the other user's cleanup.
            Assert.Equal(new[] { "mail.example.com" }, sites);
        }

        /// <summary>
        /// Each verification takes one queued touch and succeeds only when that touch belongs to
        /// the user it is asked about.
        /// </summary>
        [Fact]
        public void OnlySessionUsersTouchOpensAndUnlocksTheProgram()
        {
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-ri");
            TestEnvironment.Enroll("nobody", m_dom, eFingerType.LEFT_INDEX, "nb-li");
            InitialSetup setup = new InitialSetup();

            TestEnvironment.TouchWhenWaiting("me-ri");
            Assert.True(setup.IsUserVerified(m_me, m_dom));
            TestEnvironment.TouchWhenWaiting("nb-li");
            Assert.False(setup.IsUserVerified(m_me, m_dom));
            TestEnvironment.TouchWhenWaiting("me-ri");
            Assert.True(setup.IsUserVerifiedForLock(m_me, m_dom));
            TestEnvironment.TouchWhenWaiting("nb-li");
            Assert.False(setup.IsUserVerifiedForLock(m_me, m_dom));

            // Without a sensor no touch can be taken, and an earlier success does not count.
            TestEnvironment.TouchWhenWaiting("me-ri");
            // A success is recorded just before the sensor goes away, so that the checks below
            // show it is not reused.
            Assert.True(setup.IsUserVerified(m_me, m_dom));
            TestEnvironment.TouchWhenWaiting("me-ri");
            Assert.True(setup.IsUserVerifiedForLock(m_me, m_dom));
            // Setting Connected to 0 takes the sensor away; the finally block reconnects it so
            // that later tests still have a sensor.
            TestEnvironment.SetSensorSetting("Connected", "0");
            try
            {
                Assert.False(setup.IsUserVerified(m_me, m_dom));
                Assert.False(setup.IsUserVerifiedForLock(m_me, m_dom));
            }
            finally
            {
                TestEnvironment.SetSensorSetting("Connected", "1");
            }
        }

        [Fact]
        public void SwipeLockTakesNoTouchForItsTimeAfterItsFailedTries()
        {
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-ri");
            // AutoLock.m_settings is static, so these values reach the InitialSetup created below;
            // the final assertion expects two failed tries to hold the check for at least 2
            // seconds.
            AutoLock.m_settings.Number = 2;
            AutoLock.m_settings.LockOut = 2;
            AutoLock.m_settings.IsSwipLockStatus = true;
            try
            {
                // A background thread feeds two wrong touches and then the right one, so a stuck
                // run cannot keep the test process alive.
                new Thread(() =>
                {
                    foreach (string word in new[] { "stranger", "stranger", "me-ri" })
                    {
                        // Join blocks until this touch has been handed to a waiting sensor, and
                        // the pause leaves time before the next one is queued.
                        TestEnvironment.TouchWhenWaiting(word).Join();
                        Thread.Sleep(500);
                    }
                }) { IsBackground = true }.Start();
                DateTime start = DateTime.Now;
                // The timer aborts authentication after 30 seconds so that a wait that never ends
                // cannot hang the test; the using block disposes it once the check returns.
                using (new Timer(o => CAuthenticationModule.GetInstance().Abort(), null, 30000, Timeout.Infinite))
                {
                    Assert.True(new InitialSetup().IsUserVerifiedForLock(m_me, m_dom));
                }
                // At least 2 seconds must have passed, showing that the lock held after the failed
                // tries before the right touch was taken.
                Assert.True(DateTime.Now - start >= TimeSpan.FromSeconds(2));
            }
            finally
            {
                // The swipe lock is switched off again because the static setting would otherwise
                // affect later tests.
                AutoLock.m_settings.IsSwipLockStatus = false;
            }
        }

        [Fact]
        public void WindowsLogOnWritesAndRemovesItsKeysAndStatus()
        {
            const string auth = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Authentication\";
            const string cp = @"HKEY_LOCAL_MACHINE\" + auth + @"Credential Providers\{ACFC407B-266C-4085-8DAE-F3E276336E4B}";
            const string filter = @"HKEY_LOCAL_MACHINE\" + auth + @"Credential Provider Filters\{64F0BE5C-88E1-4415-8813-D521D6527DD6}";
            const string winlogon = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon";
            // The parent keys are created first so that enabling has somewhere to write its
            // subkeys.
            Registry.LocalMachine.CreateSubKey(auth + "Credential Providers");
            Registry.LocalMachine.CreateSubKey(auth + "Credential Provider Filters");
            Registry.ClassesRoot.CreateSubKey("CLSID");
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-ri");
            Administration admin = new Administration();
            GINA gina = new GINA();
            GeneralSetup setup = new GeneralSetup();

            // EnableCP and DisableCP are private, so they are invoked through reflection.
            typeof(Administration).GetMethod("EnableCP", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(admin, null);
            gina.CreateGinaDLLKey();
            // UpdateData(true) turns Windows logon on for the session user.
            setup.UpdateData(true);
            // An empty value name reads the key's default value.
            Assert.Equal("TrueSuite.CPL", Registry.GetValue(cp, "", null));
            Assert.Equal("TrueSuite.CPLFilter", Registry.GetValue(filter, "", null));
            Assert.Equal("TrueSuite.CPL.dll", Registry.GetValue(@"HKEY_CLASSES_ROOT\CLSID\{ACFC407B-266C-4085-8DAE-F3E276336E4B}\InprocServer32", "", null));
            Assert.Equal("TrueSuite.CPLFilter.dll", Registry.GetValue(@"HKEY_CLASSES_ROOT\CLSID\{64F0BE5C-88E1-4415-8813-D521D6527DD6}\InprocServer32", "", null));
            Assert.Equal("TrueSuite.GINA.dll", Registry.GetValue(winlogon, "GINADLL", null));
            Assert.Equal(0, Registry.GetValue(winlogon, "LogonType", null));
            Assert.True(gina.IsGINAKeyExist());
            Assert.True(setup.GetLogonActive());

            typeof(Administration).GetMethod("DisableCP", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(admin, null);
            gina.DeleteGinaDLLKey();
            setup.UpdateData(false);
            // After disabling, the default values and GINADLL are gone, which Registry.GetValue
            // reports as null.
            Assert.Null(Registry.GetValue(cp, "", null));
            Assert.Null(Registry.GetValue(filter, "", null));
            Assert.Null(Registry.GetValue(winlogon, "GINADLL", null));
            Assert.False(gina.IsGINAKeyExist());
            // The session user's stored Windows logon status is set to disabled.
            Assert.Equal((int)WINDOWS_LOGON_STATUS.WINDOWS_LOGON_STATUS_DISABLED, m_enrl.GetWinLogOnStatus(m_me, m_dom));
        }

        [Fact]
        public void TouchControlTileAndThemeAreKeptForTheSessionUserOnly()
        {
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-ri");
            TestEnvironment.Enroll("nobody", m_dom, eFingerType.LEFT_INDEX, "nb-li");
            Administration admin = new Administration();

            // None of these saves names a user; the assertions find the values under the session
            // user and leave the other user's values empty.
            admin.SaveTouchControlsIndex(3);
            admin.SaveTileImagePath("/pictures/me.bmp");
            admin.SaveTheme("Dark");

            Assert.Equal(3, admin.GetTouchControlsIndex());
            Assert.Equal("/pictures/me.bmp", admin.GetSavedTileImagePath());
            Assert.Equal("Dark", m_eds.GetTheme(m_me, m_dom));
            int other;
            m_eds.GetTouchCtrlFlag("nobody", m_dom, out other);
            // A user who was never given these settings reads back 0 and empty strings.
            Assert.Equal(0, other);
            Assert.Equal("", m_eds.GetTileImagePath("nobody", m_dom));
            Assert.Equal("", m_eds.GetTheme("nobody", m_dom));
        }

        [Fact]
        public void QuickLaunchEntryGoesOntoAFingerBackToItsCategoryAndIsDeleted()
        {
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_MIDDLE, "me-rm");
            QuickLaunchModule ql = QuickLaunchModule.GetInstance();
            string app = Path.Combine(TestEnvironment.Root, "tool.exe");
            List<QLIcon> icons;
            List<QLData> onFinger = null;
            QLIcon icon = null;

            // As QuickLaunchControl: an application imported, dropped on the finger, dragged back, deleted from the grid.
            ql.AddQLIconForUser(m_me, m_dom, eQLIconDataBaseType.Application,
                                new List<QLIcon> { new QLIcon { QLIconTip = "tool", QLIconType = eQLIconType.ExternalNoDataBase, QLIconUri = app, QLIconLaunchPath = app } });
            // The removed icon is handed back through ref and then converted into finger data for
            // the right middle finger.
            ql.RemoveQLIconForUser(m_me, m_dom, eQLIconDataBaseType.Application, "tool", ref icon);
            ql.AddQLDataForUser(m_me, m_dom, ql.ConvertQLIcon2QLData(icon, eFingerType.RightMiddle, eQLIconDataBaseType.Application));
            ql.GetQLIconForUser(m_me, m_dom, eQLIconDataBaseType.Application, out icons);
            Assert.DoesNotContain(icons, i => i.QLIconTip == "tool");
            // GetQLDataForUser returns true and fills the list with what is assigned to that
            // finger.
            Assert.True(ql.GetQLDataForUser(m_me, m_dom, eFingerType.RightMiddle, ref onFinger));
            Assert.Equal(app, Assert.Single(onFinger).QLIconLaunchPath);

            Assert.True(ql.RemoveQLDataForUser(m_me, m_dom, onFinger[0]));
            eFingerType finger = 0;
            eQLIconDataBaseType category = eQLIconDataBaseType.Undefine;
            // ConvertQLData2QLIcon reports the finger and the category through its ref arguments,
            // and that category decides where the icon goes back.
            icon = ql.ConvertQLData2QLIcon(onFinger[0], ref finger, ref category);
            ql.AddQLIconForUser(m_me, m_dom, category, new List<QLIcon> { icon });
            ql.GetQLDataForUser(m_me, m_dom, eFingerType.RightMiddle, ref onFinger);
            // Removing the entry from the finger leaves nothing on that finger.
            Assert.Empty(onFinger);
            ql.GetQLIconForUser(m_me, m_dom, eQLIconDataBaseType.Application, out icons);
            Assert.Equal(app, Assert.Single(icons, i => i.QLIconTip == "tool").QLIconLaunchPath);

            ql.RemoveQLIconForUser(m_me, m_dom, eQLIconDataBaseType.Application, "tool", ref icon);
            ql.GetQLIconForUser(m_me, m_dom, eQLIconDataBaseType.Application, out icons);
            Assert.DoesNotContain(icons, i => i.QLIconTip == "tool");
        }

        [Fact]
        public void ScreenSaverLockOffAndOnRestoresTheSaverAndPanelKeepsItsValues()
        {
            const string desktop = @"HKEY_CURRENT_USER\Control Panel\Desktop";
            string[] names = { "SCRNSAVE.EXE", "ScreenSaveActive", "ScreenSaveTimeOut", "ScreenSaverIsSecure" };
            object[] saved = names.Select(n => Registry.GetValue(desktop, n, null)).ToArray();
            try
            {
                TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-ri");
                // The screen saver is set to a known path and marked active before the program
                // switches it.
                Registry.SetValue(desktop, "SCRNSAVE.EXE", "/screensavers/mine.scr");
                Registry.SetValue(desktop, "ScreenSaveActive", "1");
                CSSSettingsManager settings = CSSSettingsManager.GetInstance();
                ScreenSaver screenSaver = new ScreenSaver();

                // Switching the saver off also removes SCRNSAVE.EXE, and switching it on again
                // restores the earlier path, so that path must be kept between the two calls.
                screenSaver.UpdateScreenStatus(false);
                Assert.False(settings.GetScreenSaverActive());
                Assert.Null(Registry.GetValue(desktop, "SCRNSAVE.EXE", null));
                screenSaver.UpdateScreenStatus(true);
                Assert.True(settings.GetScreenSaverActive());
                Assert.Equal("/screensavers/mine.scr", Registry.GetValue(desktop, "SCRNSAVE.EXE", null));

                settings.SetSSTimeOutandIsSecure(600, true);
                // A new ScreenSaver reads the timeout and secure flag that were just stored.
                ScreenSaverData data = new ScreenSaver().GetScreenSaverData();
                Assert.Equal(new object[] { true, 600, true }, new object[] { data.SSStatus, data.Timeout, data.OnResumeStatus });
                // Writing back the values the panel loaded leaves them unchanged.
                screenSaver.UpdateScreenSaverData(data.Timeout, data.OnResumeStatus);
                int timeout;
                bool secure;
                settings.GetSSTimeOutandIsSecure(out timeout, out secure);
                Assert.Equal(600, timeout);
                Assert.True(secure);
            }
            finally
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Control Panel\Desktop"))
                {
                    for (int i = 0; i < names.Length; i++)
                    {
                        // Each value is put back as it was, or deleted if it did not exist before.
                        if (saved[i] == null) key.DeleteValue(names[i], false); else key.SetValue(names[i], saved[i]);
                    }
                }
            }
        }

        [Fact]
        public void AnswersPasswordProtectedAndLastFinger()
        {
            GeneralSetup setup = new GeneralSetup();
            // The first finger is enrolled with an empty fifth argument, and the test then expects
            // no password protection; as the only finger, it is the last one.
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-ri", "");
            Assert.False(setup.IsPasswordProtected());
            Assert.True(setup.IsLastFinger());

            // A second finger enrolled without the fifth argument makes the user password
            // protected, and the earlier finger is no longer the last.
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.LEFT_THUMB, "me-lt");
            Assert.True(setup.IsPasswordProtected());
            Assert.False(setup.IsLastFinger());
        }

        [Fact]
        public void LocksFilesAndAFolderListsThemAndUnlocksOnlyForTheUsersTouch()
        {
            // Each run gets its own directory, so leftover containers from earlier runs cannot
            // interfere.
            string dir = Path.Combine(TestEnvironment.Root, "fpl-" + Guid.NewGuid().ToString("N"));
            string folder = Path.Combine(dir, "folder");
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            string[] items = { Path.Combine(dir, "a.txt"), Path.Combine(folder, "b.txt"), Path.Combine(folder, "sub", "c.txt") };
            foreach (string item in items)
            {
                File.WriteAllText(item, "the secret of " + item);
            }
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-ri");
            CFPLModule fpl = CFPLModule.GetInstance();

            // One file is locked through the list overload and a whole folder through the folder
            // overload; the folder lock is expected to reach into its subfolder too.
            fpl.Lock(m_me, m_dom, new List<string> { items[0] });
            fpl.Lock(m_me, m_dom, folder);
            Assert.All(items, item => Assert.False(File.Exists(item)));
            // Each locked item is replaced by a sibling file ending in .fpl that does not contain
            // the plain text.
            Assert.All(items, item => Assert.DoesNotContain("the secret", File.ReadAllText(item + ".fpl")));
            List<string> locked;
            fpl.GetLockedItemsForUser(m_me, m_dom, out locked);
            // The locked list holds the items' original paths, compared after sorting because no
            // order is asserted.
            Assert.Equal(items.OrderBy(i => i), locked.OrderBy(i => i));

            List<string> containers = items.Select(i => i + ".fpl").ToList();
            // A stranger's touch unlocks nothing, and every original file stays missing.
            TestEnvironment.TouchWhenWaiting("stranger");
            fpl.UnLock(m_me, m_dom, containers);
            Assert.All(items, item => Assert.False(File.Exists(item)));
            TestEnvironment.TouchWhenWaiting("me-ri");
            fpl.UnLock(m_me, m_dom, containers);
            Assert.All(items, item => Assert.Equal("the secret of " + item, File.ReadAllText(item)));
            // A successful unlock restores the contents and removes the containers, and the user's
            // locked list is left empty.
            Assert.All(containers, container => Assert.False(File.Exists(container)));
            fpl.GetLockedItemsForUser(m_me, m_dom, out locked);
            Assert.Empty(locked);
        }

        [Fact]
        public void TweetAgeTextReordersTheDateAndKeepsAShortValue()
        {
            // The date is reordered: the weekday and the offset are dropped, and the year moves
            // after the day, giving "Aug 27, 2008 13:08:45".
            Assert.Equal("Aug 27, 2008 13:08:45", new Tweet { CreatedAt = "Wed Aug 27 13:08:45 +0000 2008" }.ApproximateTime);
            // Text that is not in that date form is returned as it is.
            Assert.Equal("5 minutes ago", new Tweet { CreatedAt = "5 minutes ago" }.ApproximateTime);
        }
    }
}
