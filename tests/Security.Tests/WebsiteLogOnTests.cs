// Part 004: the website log-on module's jobs that need no WPF dialog, through CWebsiteLogOnModule
// as the browser add-on and part 005 call it, over the datastore in the test run's data folder.
using System;
using System.Collections;
using System.IO;
using System.Threading;
using TrueSuite.TBAUtilities;
using TrueSuite.WDS;
using TrueSuite.WLO;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// xUnit builds a new instance per test, so the constructor's CleanUpAllUser gives each test an
    /// empty site list. Parallel runs are off for the assembly, so the module and datastore
    /// singletons are never used by two tests at once.
    /// </summary>
    public class WebsiteLogOnTests
    {
        private readonly CWebsiteLogOnModule m_module = CWebsiteLogOnModule.GetInstance();
        private readonly CWebsiteLogOnDatastore m_wds = CWebsiteLogOnDatastore.GetInstance();
        private readonly string m_user = Environment.UserName;
        private readonly string m_domain = Environment.UserDomainName;

        public WebsiteLogOnTests()
        {
            m_wds.CleanUpAllUser();
        }

        /// <summary>
        /// Each profile named X gets the id "X-id", the password "X-pw" and the form "login"; one
        /// Commit after all adds writes them out. For example, Register("bank.example.org", "main")
        /// stores main / main-id / main-pw.
        /// </summary>
        private void Register(string site, params string[] profiles)
        {
            foreach (string profile in profiles)
            {
                m_wds.AddProfile(m_user, m_domain, site, new WDSProfile { Name = profile, UserID = profile + "-id", Password = profile + "-pw", FormId = "login" });
            }
            m_wds.Commit();
        }

        /// <summary>
        /// The out list holds WDSProfile objects, which callers cast one by one.
        /// </summary>
        private ArrayList Profiles(string site)
        {
            ArrayList profiles;
            m_wds.GetProfiles(m_user, m_domain, site, out profiles);
            return profiles;
        }

        [Fact]
        public void WebLogOnTurnsOnAndOff()
        {
            // Other tests in this class set the status to 1, so the first assertion relies on the
            // constructor's cleanup resetting it to 0.
            Assert.Equal(0, m_module.GetWebLogOnStatus());
            m_module.SetWebLogOnStatus(1);
            Assert.Equal(1, m_module.GetWebLogOnStatus());
            m_module.SetWebLogOnStatus(0);
            Assert.Equal(0, m_module.GetWebLogOnStatus());
        }

        [Fact]
        public void ListsSitesWithTheirProfiles()
        {
            Register("www.mail.example.com/login", "home", "work");
            Register("bank.example.org", "main");

            Hashtable sites;
            // Keys are the site names as registered, and each value lists that site's profiles in
            // the order they were added.
            m_module.GetLogInPolicyForSites(out sites);

            Assert.Equal(2, sites.Count);
            ArrayList mail = (ArrayList)sites["www.mail.example.com/login"];
            Assert.Equal(new[] { "home", "work" }, new[] { ((WebNamesAndStatus)mail[0]).m_strUserName, ((WebNamesAndStatus)mail[1]).m_strUserName });
            WebNamesAndStatus work = (WebNamesAndStatus)mail[1];
            Assert.Equal("MAIL.EXAMPLE", work.m_strCommonName);
            Assert.Equal("work-id", work.m_strUserID);
            Assert.Equal("work-pw", work.m_strPassword);
            Assert.Single((ArrayList)sites["bank.example.org"]);
        }

        [Fact]
        public void SavesTheGridAndKeepsTheSwitch()
        {
            // The status is set first, so the last assertion shows that saving the grid leaves it
            // at 1.
            m_module.SetWebLogOnStatus(1);
            Register("old.example.com", "gone");
            WDSUser user = new WDSUser { Name = m_user, Domain = m_domain };
            WDSWebsite site = new WDSWebsite { Name = "new.example.com" };
            site.AddProfile(new WDSProfile { Name = "a", UserID = "ua", Password = "pa" });
            site.AddProfile(new WDSProfile { Name = "b", UserID = "ub", Password = "pb" });
            user.AddWebsite(site);

            // Saving replaces the user's site list: old.example.com must be gone and
            // new.example.com must hold both profiles.
            m_module.SaveLogInfromDatagrid(user);

            string[] names;
            m_wds.GetWebsiteNames(m_user, m_domain, out names);
            Assert.Equal(new[] { "new.example.com" }, names);
            Assert.Equal(2, Profiles("new.example.com").Count);
            Assert.Equal(1, m_module.GetWebLogOnStatus());
        }

        [Fact]
        public void PolicyTableBecomesTheUsersSites()
        {
            Register("old.example.com", "gone");
            Hashtable policy = new Hashtable();
            // One key gives one site. The entry's user name becomes the profile's Name, as checked
            // below.
            policy["new.example.com"] = new WebNamesAndStatus { m_strUserName = "main", m_strUserID = "u", m_strPassword = "p" };

            m_module.SetLogInPolicyForSites(policy);

            string[] names;
            m_wds.GetWebsiteNames(m_user, m_domain, out names);
            Assert.Equal(new[] { "new.example.com" }, names);
            WDSProfile profile = (WDSProfile)Profiles("new.example.com")[0];
            Assert.Equal(new[] { "main", "u", "p" }, new[] { profile.Name, profile.UserID, profile.Password });
        }

        /// <summary>
        /// Exposes the base class's protected start methods and worker thread. StartOperation
        /// blocks until the test sets m_release, keeping the first worker busy.
        /// </summary>
        private class BlockingTransaction : CAbstractWLOTransaction
        {
            public readonly ManualResetEvent m_release = new ManualResetEvent(false);
            public void Start() { StartOperationInBackGround(); }
            public void StartWLO() { StartWLOOperationInBackGround(1); }
            public ThreadState State { get { return m_workerThread.ThreadState; } }
            protected override void StartOperation() { m_release.WaitOne(); }
        }

        [Fact]
        public void NoSecondWorkerWhileTheFirstIsBlocked()
        {
            BlockingTransaction transaction = new BlockingTransaction();
            transaction.Start();
            // SpinUntil has no timeout here; it waits until the worker is blocked in WaitOne, so
            // both start attempts below meet a running worker.
            SpinWait.SpinUntil(() => transaction.State == ThreadState.WaitSleepJoin);
            try
            {
                // Both the plain start and the WLO start must throw InvalidOperationException
                // while the first worker is still running.
                Assert.Throws<InvalidOperationException>(() => transaction.Start());
                Assert.Throws<InvalidOperationException>(() => transaction.StartWLO());
            }
            finally
            {
                // Releasing in finally lets the worker finish even if an assertion fails;
                // otherwise it would stay blocked.
                transaction.m_release.Set();
            }
        }

        [Fact]
        public void AutomaticLogOnOnlyForASiteWithOneProfile()
        {
            Register("one.example.com", "only");
            Register("two.example.com", "x", "y");

            // The URL with a scheme must still match the stored "one.example.com". A site with two
            // profiles gets no automatic log-on, so its flags stay 0.
            m_module.SetAutomaticLogon("https://one.example.com");
            m_module.SetAutomaticLogon("two.example.com");

            Assert.Equal(1, ((WDSProfile)Profiles("one.example.com")[0]).IsLogInWithFP);
            foreach (WDSProfile profile in Profiles("two.example.com"))
            {
                Assert.Equal(0, profile.IsLogInWithFP);
            }
        }

        [Fact]
        public void RemovesAProfileASiteAndAllSites()
        {
            Register("s1.example.com", "p1", "p2");
            Register("s2.example.com", "p");
            Register("s3.example.com", "p");
            string[] names;

            // Removing p1 must leave p2 as the only profile of s1.
            m_module.RemoveProfile("s1.example.com", "p1");
            Assert.Equal("p2", ((WDSProfile)Profiles("s1.example.com")[0]).Name);
            Assert.Single(Profiles("s1.example.com"));

            m_module.RemoveWebsite("s2.example.com");
            m_module.RemoveFingerPrintLogOn("http://s3.example.com");
            m_wds.GetWebsiteNames(m_user, m_domain, out names);
            Assert.Equal(new[] { "s1.example.com" }, names);

            m_module.RemoveAllWebsite();
            m_wds.GetWebsiteNames(m_user, m_domain, out names);
            // After removing all sites, the names come back as an empty array rather than null,
            // which Assert.Empty needs.
            Assert.Empty(names);
        }

        [Fact]
        public void ChangeNoticeReachesOnWDSUpdated()
        {
            int notices = 0;
            CWebsiteLogOnModule.WDSUpdateDelegate handler = () => notices++;
            m_module.OnWDSUpdated += handler;
            try
            {
                m_module.SetWebLogOnStatus(1);
                // One status change produces exactly one notice.
                Assert.Equal(1, notices);
                // Nothing removed, nothing saved: no notice.
                m_module.RemoveWebsite("unknown.example.com");
                Assert.Equal(1, notices);
            }
            finally
            {
                m_module.OnWDSUpdated -= handler;
            }
        }

        [Fact]
        public void ReadsAgainWhatAnotherProcessSaved()
        {
            Register("shared.example.com", "mine");
            string dataDir = "";
            CDBUtilities.GetInstance().GetDataDirPath(ref dataDir);
            // The file name is appended directly, so the data folder path is expected to end with
            // a separator.
            string file = dataDir + "TrueSuite.wds";
            // Replace changes every "mine" in the file, including "mine-id" and "mine-pw". Moving
            // the write time a minute ahead marks the file as newer than the copy the datastore
            // loaded, so it is expected to read the file again instead of returning "mine".
            File.WriteAllText(file, File.ReadAllText(file).Replace("mine", "theirs"));
            File.SetLastWriteTimeUtc(file, DateTime.UtcNow.AddMinutes(1));

            Assert.Equal("theirs", ((WDSProfile)Profiles("shared.example.com")[0]).Name);
        }

        [Fact]
        public void IniFileKeysBySectionIgnoringCase()
        {
            string dataDir = "";
            CDBUtilities.GetInstance().GetDataDirPath(ref dataDir);
            CIniManager ini = new CIniManager();
            ini.MakeIniFile(dataDir + "TrueSuite.WLO.ini");
            // The third write replaces alice's earlier value, leaving bob's key, in its own
            // section, unchanged.
            Assert.True(ini.Write("DOM/alice", "ReminderSet", "2"));
            ini.Write("DOM/bob", "ReminderSet", "4");
            ini.Write("DOM/alice", "ReminderSet", "3");

            string value = "";
            // Section and key names match regardless of case, so "dom/ALICE" and "remindERSET"
            // find the value written as "DOM/alice" and "ReminderSet".
            Assert.True(ini.Read("dom/ALICE", "remindERSET", ref value));
            Assert.Equal("3", value);
            ini.Read("DOM/bob", "ReminderSet", ref value);
            Assert.Equal("4", value);
            // A key never written in an existing section reads as false.
            Assert.False(ini.Read("DOM/bob", "DateSet", ref value));
        }
    }
}
