// The website log-on datastore: users -> websites -> profiles, kept in TrueSuite.wds in the data
// folder, which the browser add-on's process and the main program share.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NLog;
using TrueSuite.TBAUtilities;

namespace TrueSuite.WDS
{
    /// <summary>
    /// Objects handed out are the stored ones: change them, then Commit saves. The file is read
    /// again whenever another process has changed it since it was last read or written here.
    /// Return codes: 1 found/done, 0 not found (GetProfiles returns the count).
    /// </summary>
    public class CWebsiteLogOnDatastore
    {
        /// <summary>
        /// OnWDSUpdated is raised only by Commit, after the save and outside the lock, with no
        /// arguments, so listeners must query the store again to see what changed.
        /// </summary>
        public delegate void WDSUpdateDelegate();
        public event WDSUpdateDelegate OnWDSUpdated;

        /// <summary>
        /// The single instance is made on the first GetInstance call. m_objLock also guards
        /// m_lstUsers and the file stamps in every public method.
        /// </summary>
        private static CWebsiteLogOnDatastore m_objDatastore = null;
        private static readonly object m_objLock = new object();

        private Logger m_objLogger;
        private string m_strFilePath;
        /// <summary>
        /// The last-write time of the file as last read or written here. LoadIfChanged compares it
        /// with the file now, and a difference counts as another process's write.
        /// </summary>
        private DateTime m_dtFileTime;
        /// <summary>
        /// The file length, kept with m_dtFileTime. It starts at -1, which no existing file has, so
        /// the first LoadIfChanged always reads a file that is there.
        /// </summary>
        private long m_lFileLength = -1;
        /// <summary>
        /// LoadIfChanged replaces this whole list with new objects. Objects handed out before a
        /// reload are therefore no longer the ones Save writes.
        /// </summary>
        private List<WDSUser> m_lstUsers = new List<WDSUser>();

        /// <summary>
        /// Gets object (Note: it is singleton class so only one instance will be created)
        /// </summary>
        public static CWebsiteLogOnDatastore GetInstance()
        {
            lock (m_objLock)
            {
                // The check is made inside the lock, so two threads calling at once cannot each
                // make an instance.
                if (null == m_objDatastore)
                {
                    m_objDatastore = new CWebsiteLogOnDatastore();
                }
                return m_objDatastore;
            }
        }

        private CWebsiteLogOnDatastore()
        {
            try
            {
                m_objLogger = LogManager.GetLogger("TrueSuite.WDS.log");
            }
            catch
            {
                // A failed logger setup leaves m_objLogger null, and LoadIfChanged checks for null
                // before logging.
                m_objLogger = null;
            }
        }

        /// <summary>
        /// Gets the user's record, making an empty one (web log-on off) when there is none yet.
        /// </summary>
        public int GetUser(string strUserName, string strDomain, out WDSUser objUser)
        {
            lock (m_objLock)
            {
                // FindUser reloads a changed file first, so a user written by another process is
                // found instead of being added a second time.
                objUser = FindUser(strUserName, strDomain);
                if (objUser == null)
                {
                    objUser = new WDSUser();
                    objUser.Name = strUserName;
                    objUser.Domain = strDomain;
                    // The new user exists only in memory until a Commit. IsWebLogOnActive keeps
                    // its default of 0, and the method returns 1 whether the user was found or
                    // made.
                    m_lstUsers.Add(objUser);
                }
                return 1;
            }
        }

        public int GetWebsite(string strUserName, string strDomain, string strWebsite, out WDSWebsite objWebsite)
        {
            lock (m_objLock)
            {
                objWebsite = FindWebsite(strUserName, strDomain, strWebsite);
                return objWebsite != null ? 1 : 0;
            }
        }

        public int GetWebsiteNames(string strUserName, string strDomain, out string[] strWebsiteNames)
        {
            lock (m_objLock)
            {
                WDSUser objUser = FindUser(strUserName, strDomain);
                // An unknown user gets an empty array, not null. A known user with no websites
                // also gets an empty array, but the method returns 1.
                strWebsiteNames = objUser != null ? objUser.Websites.Select(w => w.Name).ToArray() : new string[0];
                return objUser != null ? 1 : 0;
            }
        }

        /// <summary>
        /// Gives the website's profiles and returns their count (0 when the website is unknown).
        /// </summary>
        public int GetProfiles(string strUserName, string strDomain, string strWebsite, out ArrayList arlProfiles)
        {
            lock (m_objLock)
            {
                WDSWebsite objWebsite = FindWebsite(strUserName, strDomain, strWebsite);
                if (objWebsite == null)
                {
                    arlProfiles = new ArrayList();
                    return 0;
                }
                // WDSWebsite.GetProfiles gives a new list holding the stored profile objects, so
                // edits to a profile are saved by the next Commit.
                return objWebsite.GetProfiles(out arlProfiles);
            }
        }

        public int GetProfileNames(string strUserName, string strDomain, string strWebsite, out string[] strProfileNames)
        {
            ArrayList arlProfiles;
            // GetProfiles takes the lock itself and always sets arlProfiles, so the Cast below
            // never sees null.
            int nCount = GetProfiles(strUserName, strDomain, strWebsite, out arlProfiles);
            strProfileNames = arlProfiles.Cast<WDSProfile>().Select(p => p.Name).ToArray();
            // This returns 1 only when there is at least one profile. A known website with no
            // profiles returns 0 with an empty array.
            return nCount > 0 ? 1 : 0;
        }

        public int RemoveApplication(string strUserName, string strDomain, string strWebsite)
        {
            lock (m_objLock)
            {
                WDSUser objUser = FindUser(strUserName, strDomain);
                // Website names are matched exactly and with case, unlike user and profile names.
                // As with the other Remove methods, nothing is written until Commit.
                return objUser != null ? objUser.DeleteWebsite(strWebsite) : 0;
            }
        }

        public int RemoveAllApplication(string strUserName, string strDomain)
        {
            lock (m_objLock)
            {
                WDSUser objUser = FindUser(strUserName, strDomain);
                if (objUser == null)
                {
                    return 0;
                }
                objUser.Websites.Clear();
                return 1;
            }
        }

        public int RemoveProfile(string strUserName, string strDomain, string strWebsite, string strProfileName)
        {
            lock (m_objLock)
            {
                WDSWebsite objWebsite = FindWebsite(strUserName, strDomain, strWebsite);
                // Profile names are compared ignoring case, so removing "Work" also removes a
                // profile named "work".
                return (objWebsite != null && objWebsite.RemoveProfile(strProfileName)) ? 1 : 0;
            }
        }

        /// <summary>
        /// Adds a profile to the website, making the user and the website when they are missing.
        /// </summary>
        public int AddProfile(string strUserName, string strDomain, string strWebsite, WDSProfile objProfile)
        {
            lock (m_objLock)
            {
                // A missing user or website is created in memory. An existing profile with the
                // same name, ignoring case, is replaced by objProfile.
                GetOrAddWebsite(strUserName, strDomain, strWebsite).AddProfile(objProfile);
                return 1;
            }
        }

        /// <summary>
        /// Replaces the website's profiles.
        /// </summary>
        public int SetProfiles(string strUserName, string strDomain, string strWebsite, ArrayList arlProfiles)
        {
            lock (m_objLock)
            {
                // SetProfiles copies the list, so later changes to arlProfiles do not reach the
                // store. The profile objects in it are shared.
                GetOrAddWebsite(strUserName, strDomain, strWebsite).SetProfiles(arlProfiles);
                return 1;
            }
        }

        /// <summary>
        /// Stores the user's websites as given and saves; the web log-on switch of a known user is
        /// kept.
        /// </summary>
        public int UpdateUser(WDSUser objWDSUser)
        {
            lock (m_objLock)
            {
                WDSUser objUser;
                // GetUser reloads a changed file and creates the user when missing. The flag of a
                // known user stays as stored, a new user gets 0, and objWDSUser.IsWebLogOnActive
                // is never read.
                GetUser(objWDSUser.Name, objWDSUser.Domain, out objUser);
                // The website list is copied, so later changes to objWDSUser's list leave the
                // stored one alone. The website objects themselves are shared.
                objUser.Websites = new List<WDSWebsite>(objWDSUser.Websites);
            }
            return Commit();
        }

        /// <summary>
        /// Removes the user's record and saves.
        /// </summary>
        public int CleanUpUser(string strUserName, string strDomain)
        {
            lock (m_objLock)
            {
                // Reloading first keeps users written by another process in the file that Commit
                // writes next.
                LoadIfChanged();
                m_lstUsers.RemoveAll(u => u.Is(strUserName, strDomain));
            }
            return Commit();
        }

        /// <summary>
        /// Removes every user's record and saves.
        /// </summary>
        public int CleanUpAllUser()
        {
            lock (m_objLock)
            {
                // No reload is needed here, because the Commit writes a root with no users
                // whatever the file held.
                m_lstUsers.Clear();
            }
            return Commit();
        }

        /// <summary>
        /// Saves the store and tells the listeners of OnWDSUpdated.
        /// </summary>
        public int Commit()
        {
            lock (m_objLock)
            {
                // Save writes the whole in-memory store over the file without reading it first.
                // The file ends up holding what this process last read plus its own changes.
                Save();
            }
            if (OnWDSUpdated != null)
            {
                OnWDSUpdated();
            }
            return 1;
        }

        private string FilePath
        {
            get
            {
                if (m_strFilePath == null)
                {
                    string strDataDir = "";
                    // The path is computed on first use and kept. The folder path is used as
                    // given, with no separator added before the file name.
                    CDBUtilities.GetInstance().GetDataDirPath(ref strDataDir);
                    m_strFilePath = strDataDir + "TrueSuite.wds";
                }
                return m_strFilePath;
            }
        }

        private WDSUser FindUser(string strUserName, string strDomain)
        {
            LoadIfChanged();
            // Is compares name and domain ignoring case, so "Bob" in "HOME" matches "bob" in
            // "home".
            return m_lstUsers.Find(u => u.Is(strUserName, strDomain));
        }

        private WDSWebsite FindWebsite(string strUserName, string strDomain, string strWebsite)
        {
            WDSUser objUser = FindUser(strUserName, strDomain);
            WDSWebsite objWebsite = null;
            if (objUser != null)
            {
                // GetWebsite leaves objWebsite null when the name is not there.
                objUser.GetWebsite(strWebsite, ref objWebsite);
            }
            return objWebsite;
        }

        private WDSWebsite GetOrAddWebsite(string strUserName, string strDomain, string strWebsite)
        {
            WDSUser objUser;
            GetUser(strUserName, strDomain, out objUser);
            WDSWebsite objWebsite = null;
            // Any result other than 1 means the website is absent, so a new one is added under the
            // exact name given.
            if (objUser.GetWebsite(strWebsite, ref objWebsite) != 1)
            {
                objWebsite = new WDSWebsite();
                objWebsite.Name = strWebsite;
                objUser.AddWebsite(objWebsite);
            }
            return objWebsite;
        }

        private void LoadIfChanged()
        {
            FileInfo objFile = new FileInfo(FilePath);
            // With no file, the store in memory is kept as is. When both the time and the length
            // match the last read or write, there is nothing new to read.
            if (!objFile.Exists || (objFile.LastWriteTimeUtc == m_dtFileTime && objFile.Length == m_lFileLength))
            {
                return;
            }
            try
            {
                // Users are built into a new list and swapped in only at the end. A failed parse
                // leaves the old users and stamps in place, so the next call tries again.
                List<WDSUser> lstUsers = new List<WDSUser>();
                foreach (XElement xUser in XDocument.Load(FilePath).Root.Elements("User"))
                {
                    WDSUser objUser = new WDSUser();
                    objUser.Name = (string)xUser.Attribute("Name");
                    objUser.Domain = (string)xUser.Attribute("Domain");
                    // A missing attribute gives 0. A non-integer value throws, and the catch below
                    // then rejects the whole file.
                    objUser.IsWebLogOnActive = (int?)xUser.Attribute("IsWebLogOnActive") ?? 0;
                    foreach (XElement xWebsite in xUser.Elements("Website"))
                    {
                        WDSWebsite objWebsite = new WDSWebsite();
                        objWebsite.Name = (string)xWebsite.Attribute("Name");
                        foreach (XElement xProfile in xWebsite.Elements("Profile"))
                        {
                            WDSProfile objProfile = new WDSProfile();
                            objProfile.Name = (string)xProfile.Attribute("Name");
                            objProfile.UserID = (string)xProfile.Attribute("UserID");
                            objProfile.Password = (string)xProfile.Attribute("Password");
                            objProfile.FormId = (string)xProfile.Attribute("FormId");
                            objProfile.IsLogInWithFP = (int?)xProfile.Attribute("IsLogInWithFP") ?? 0;
                            // AddProfile and AddWebsite replace same-named entries, so duplicates
                            // in the file collapse to the last one read.
                            objWebsite.AddProfile(objProfile);
                        }
                        objUser.AddWebsite(objWebsite);
                    }
                    lstUsers.Add(objUser);
                }
                m_lstUsers = lstUsers;
                // These stamps come from the FileInfo state taken at the check above. A write
                // during the parse therefore shows as a change on the next call.
                m_dtFileTime = objFile.LastWriteTimeUtc;
                m_lFileLength = objFile.Length;
            }
            catch (Exception ex)
            {
                // A file caught half-written by another process is read again on the next call.
                if (m_objLogger != null)
                {
                    m_objLogger.Error("Could not read " + FilePath + ": " + ex.Message);
                }
            }
        }

        private void Save()
        {
            // A null user, domain or website name is written as "" and reads back as "". A null
            // profile field adds no attribute, since XElement skips null content, and reads back
            // as null.
            XElement xRoot = new XElement("WDS",
                m_lstUsers.Select(u => new XElement("User",
                    new XAttribute("Name", u.Name ?? ""),
                    new XAttribute("Domain", u.Domain ?? ""),
                    new XAttribute("IsWebLogOnActive", u.IsWebLogOnActive),
                    u.Websites.Select(w => new XElement("Website",
                        new XAttribute("Name", w.Name ?? ""),
                        Profiles(w).Select(p => new XElement("Profile",
                            p.Name != null ? new XAttribute("Name", p.Name) : null,
                            p.UserID != null ? new XAttribute("UserID", p.UserID) : null,
                            p.Password != null ? new XAttribute("Password", p.Password) : null,
                            p.FormId != null ? new XAttribute("FormId", p.FormId) : null,
                            new XAttribute("IsLogInWithFP", p.IsLogInWithFP))))))));
            // The document is built in full before the write call, which gets a callback that
            // saves it to the stream it is given.
            CDBUtilities.GetInstance().WriteDataFile(FilePath, s => new XDocument(xRoot).Save(s));
            FileInfo objFile = new FileInfo(FilePath);
            // The stamps are taken after this process's own write, so LoadIfChanged does not read
            // the same file back.
            m_dtFileTime = objFile.LastWriteTimeUtc;
            m_lFileLength = objFile.Length;
        }

        private static IEnumerable<WDSProfile> Profiles(WDSWebsite objWebsite)
        {
            ArrayList arlProfiles;
            // GetProfiles returns a copy of the list, so Save enumerates a snapshot of the
            // profiles.
            objWebsite.GetProfiles(out arlProfiles);
            return arlProfiles.Cast<WDSProfile>();
        }
    }
}
