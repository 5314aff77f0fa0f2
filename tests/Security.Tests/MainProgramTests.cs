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
using TrueSuite.OAE.Domain;
using TrueSuite.TBAUtilities;
using Xunit;

namespace Security.Tests
{
    public class MainProgramTests
    {
        private readonly string m_me = Environment.UserName;
        private readonly string m_dom = Environment.UserDomainName;
        private readonly CEnrollmentModule m_enrl = CEnrollmentModule.GetInstance();
        private readonly CEnrollmentDatastore m_eds = CEnrollmentDatastore.GetInstance();

        public MainProgramTests()
        {
            m_enrl.DeleteAllEnrolledUser();
        }

        [Fact]
        public void ListsEnrolledUsersWithTheirFingers()
        {
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-ri");
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.LEFT_THUMB, "me-lt");
            TestEnvironment.Enroll("nobody", m_dom, eFingerType.LEFT_INDEX, "nb-li");

            ManageUser manage = new ManageUser();
            Assert.Equal(new[] { m_me + ":2", "nobody:1" }, manage.GetAllEnrolledUser().Select(u => u.UserName + ":" + u.FingerCount));
            Assert.Equal(new[] { m_me + ":Left Thumb", m_me + ":Right Index", "nobody:Left Index" },
                         manage.GetAllEnrolledUserInfo().Select(u => u.UserName + ":" + u.FingerName));
        }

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
        }

        [Fact]
        public void SwipeLockTakesNoTouchForItsTimeAfterItsFailedTries()
        {
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-ri");
            AutoLock.m_settings.Number = 2;
            AutoLock.m_settings.LockOut = 2;
            AutoLock.m_settings.IsSwipLockStatus = true;
            try
            {
                new Thread(() =>
                {
                    foreach (string word in new[] { "stranger", "stranger", "me-ri" })
                    {
                        TestEnvironment.TouchWhenWaiting(word).Join();
                        Thread.Sleep(500);
                    }
                }) { IsBackground = true }.Start();
                DateTime start = DateTime.Now;
                using (new Timer(o => CAuthenticationModule.GetInstance().Abort(), null, 30000, Timeout.Infinite))
                {
                    Assert.True(new InitialSetup().IsUserVerifiedForLock(m_me, m_dom));
                }
                Assert.True(DateTime.Now - start >= TimeSpan.FromSeconds(2));
            }
            finally
            {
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
            Registry.LocalMachine.CreateSubKey(auth + "Credential Providers");
            Registry.LocalMachine.CreateSubKey(auth + "Credential Provider Filters");
            Registry.ClassesRoot.CreateSubKey("CLSID");
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-ri");
            Administration admin = new Administration();
            GINA gina = new GINA();
            GeneralSetup setup = new GeneralSetup();

            typeof(Administration).GetMethod("EnableCP", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(admin, null);
            gina.CreateGinaDLLKey();
            setup.UpdateData(true);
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
            Assert.Null(Registry.GetValue(cp, "", null));
            Assert.Null(Registry.GetValue(filter, "", null));
            Assert.Null(Registry.GetValue(winlogon, "GINADLL", null));
            Assert.False(gina.IsGINAKeyExist());
            Assert.Equal((int)WINDOWS_LOGON_STATUS.WINDOWS_LOGON_STATUS_DISABLED, m_enrl.GetWinLogOnStatus(m_me, m_dom));
        }

        [Fact]
        public void TouchControlTileAndThemeAreKeptForTheSessionUserOnly()
        {
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-ri");
            TestEnvironment.Enroll("nobody", m_dom, eFingerType.LEFT_INDEX, "nb-li");
            Administration admin = new Administration();

            admin.SaveTouchControlsIndex(3);
            admin.SaveTileImagePath("/pictures/me.bmp");
            admin.SaveTheme("Dark");

            Assert.Equal(3, admin.GetTouchControlsIndex());
            Assert.Equal("/pictures/me.bmp", admin.GetSavedTileImagePath());
            Assert.Equal("Dark", m_eds.GetTheme(m_me, m_dom));
            int other;
            m_eds.GetTouchCtrlFlag("nobody", m_dom, out other);
            Assert.Equal(0, other);
            Assert.Equal("", m_eds.GetTileImagePath("nobody", m_dom));
            Assert.Equal("", m_eds.GetTheme("nobody", m_dom));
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
                Registry.SetValue(desktop, "SCRNSAVE.EXE", "/screensavers/mine.scr");
                Registry.SetValue(desktop, "ScreenSaveActive", "1");
                CSSSettingsManager settings = CSSSettingsManager.GetInstance();
                ScreenSaver screenSaver = new ScreenSaver();

                screenSaver.UpdateScreenStatus(false);
                Assert.False(settings.GetScreenSaverActive());
                Assert.Null(Registry.GetValue(desktop, "SCRNSAVE.EXE", null));
                screenSaver.UpdateScreenStatus(true);
                Assert.True(settings.GetScreenSaverActive());
                Assert.Equal("/screensavers/mine.scr", Registry.GetValue(desktop, "SCRNSAVE.EXE", null));

                settings.SetSSTimeOutandIsSecure(600, true);
                ScreenSaverData data = new ScreenSaver().GetScreenSaverData();
                Assert.Equal(new object[] { true, 600, true }, new object[] { data.SSStatus, data.Timeout, data.OnResumeStatus });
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
                        if (saved[i] == null) key.DeleteValue(names[i], false); else key.SetValue(names[i], saved[i]);
                    }
                }
            }
        }

        [Fact]
        public void AnswersPasswordProtectedAndLastFinger()
        {
            GeneralSetup setup = new GeneralSetup();
            TestEnvironment.Enroll(m_me, m_dom, eFingerType.RIGHT_INDEX, "me-ri", "");
            Assert.False(setup.IsPasswordProtected());
            Assert.True(setup.IsLastFinger());

            TestEnvironment.Enroll(m_me, m_dom, eFingerType.LEFT_THUMB, "me-lt");
            Assert.True(setup.IsPasswordProtected());
            Assert.False(setup.IsLastFinger());
        }

        [Fact]
        public void LocksFilesAndAFolderListsThemAndUnlocksOnlyForTheUsersTouch()
        {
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

            fpl.Lock(m_me, m_dom, new List<string> { items[0] });
            fpl.Lock(m_me, m_dom, folder);
            Assert.All(items, item => Assert.False(File.Exists(item)));
            Assert.All(items, item => Assert.DoesNotContain("the secret", File.ReadAllText(item + ".fpl")));
            List<string> locked;
            fpl.GetLockedItemsForUser(m_me, m_dom, out locked);
            Assert.Equal(items.OrderBy(i => i), locked.OrderBy(i => i));

            List<string> containers = items.Select(i => i + ".fpl").ToList();
            TestEnvironment.TouchWhenWaiting("stranger");
            fpl.UnLock(m_me, m_dom, containers);
            Assert.All(items, item => Assert.False(File.Exists(item)));
            TestEnvironment.TouchWhenWaiting("me-ri");
            fpl.UnLock(m_me, m_dom, containers);
            Assert.All(items, item => Assert.Equal("the secret of " + item, File.ReadAllText(item)));
            Assert.All(containers, container => Assert.False(File.Exists(container)));
            fpl.GetLockedItemsForUser(m_me, m_dom, out locked);
            Assert.Empty(locked);
        }

        [Fact]
        public void TweetAgeTextReordersTheDateAndKeepsAShortValue()
        {
            Assert.Equal("Aug 27, 2008 13:08:45", new Tweet { CreatedAt = "Wed Aug 27 13:08:45 +0000 2008" }.ApproximateTime);
            Assert.Equal("5 minutes ago", new Tweet { CreatedAt = "5 minutes ago" }.ApproximateTime);
        }
    }
}
