// The enrollment datastore: enrolled users, their prints, log-on and flags, kept in TrueSuite.EDS.xml
// (the machine-wide light settings in TrueSuite.EDS.LED.xml) in the data folder that the programs
// share, read again on every call so that each program sees the others' changes.
using System;
using System.IO;
using System.Xml.Serialization;
using TrueSuite.TBAUtilities;

namespace TrueSuite.EDS
{
    /// <summary>
    /// The enrollment datastore.
    /// </summary>
    public class CEnrollmentDatastore
    {
        private static CEnrollmentDatastore m_objDatastore = null;
        private static readonly object m_objLock = new object();
        private static readonly XmlSerializer m_objSerializer = new XmlSerializer(typeof(EDSUserCollection));
        private static readonly XmlSerializer m_objLEDSerializer = new XmlSerializer(typeof(EDSLEDSettings));

        /// <summary>
        /// Gets object (Note: it is singleton class so only one instance will be created)
        /// </summary>
        public static CEnrollmentDatastore GetInstance()
        {
            lock (m_objLock)
            {
                if (null == m_objDatastore)
                {
                    m_objDatastore = new CEnrollmentDatastore();
                }
                return m_objDatastore;
            }
        }

        private static string GetStorePath()
        {
            string strDataDir = "";
            CDBUtilities.GetInstance().GetDataDirPath(ref strDataDir);
            return strDataDir + "TrueSuite.EDS.xml";
        }

        private static string GetLEDStorePath()
        {
            string strDataDir = "";
            CDBUtilities.GetInstance().GetDataDirPath(ref strDataDir);
            return strDataDir + "TrueSuite.EDS.LED.xml";
        }

        private static EDSUserCollection Load()
        {
            return CDBUtilities.GetInstance().ReadDataFile(GetStorePath(), s => (EDSUserCollection)m_objSerializer.Deserialize(s), new EDSUserCollection());
        }

        private static void Store(EDSUserCollection objUsers)
        {
            CDBUtilities.GetInstance().WriteDataFile(GetStorePath(), s => m_objSerializer.Serialize(s, objUsers));
        }

        /// <summary>
        /// Reads the light settings (defaults when none were saved yet).
        /// </summary>
        private static EDSLEDSettings ReadLED()
        {
            lock (m_objLock)
            {
                return CDBUtilities.GetInstance().ReadDataFile(GetLEDStorePath(), s => (EDSLEDSettings)m_objLEDSerializer.Deserialize(s), new EDSLEDSettings());
            }
        }

        /// <summary>
        /// Changes the light settings and saves them.
        /// </summary>
        private static void UpdateLED(Action<EDSLEDSettings> objChange)
        {
            lock (m_objLock)
            {
                EDSLEDSettings objSettings = ReadLED();
                objChange(objSettings);
                CDBUtilities.GetInstance().WriteDataFile(GetLEDStorePath(), s => m_objLEDSerializer.Serialize(s, objSettings));
            }
        }

        private static EDSUser FindUser(EDSUserCollection objUsers, string strUserName, string strDomainName)
        {
            return objUsers.Find(u => u.Is(strUserName, strDomainName));
        }

        private static EDSUser ReadUser(string strUserName, string strDomainName)
        {
            lock (m_objLock)
            {
                return FindUser(Load(), strUserName, strDomainName) ?? new EDSUser();
            }
        }

        /// <summary>
        /// Changes one user's record (made when missing) and saves the store.
        /// </summary>
        private static void UpdateUser(string strUserName, string strDomainName, Action<EDSUser> objChange)
        {
            lock (m_objLock)
            {
                EDSUserCollection objUsers = Load();
                EDSUser objUser = FindUser(objUsers, strUserName, strDomainName);
                if (null == objUser)
                {
                    objUser = new EDSUser { UserName = strUserName, DomainName = strDomainName };
                    objUsers.Add(objUser);
                }
                objChange(objUser);
                Store(objUsers);
            }
        }

        /// <summary>
        /// Stores an enrolled print of a user with the user's log-on password; a print already
        /// enrolled for that finger is replaced.
        /// </summary>
        public void SaveEnrolledFinger(string strUserName, string strDomainName, string strPassword, int nFingerID, byte[] byTemplate)
        {
            UpdateUser(strUserName, strDomainName, u =>
            {
                u.Password = strPassword;
                u.Fingers.RemoveAll(f => f.FingerID == nFingerID);
                u.Fingers.Add(new EDSFinger { FingerID = nFingerID, Template = byTemplate });
            });
        }

        /// <summary>
        /// Gets the number of prints the user enrolled (0 = not enrolled).
        /// </summary>
        public int IsUserEnrolled(string strUserName, string strDomainName)
        {
            return ReadUser(strUserName, strDomainName).Fingers.Count;
        }

        /// <summary>
        /// 1 when any user has an enrolled print, else 0.
        /// </summary>
        public int IsEnrollmentExistsForAnyUser()
        {
            EDSUserCollection objUsers = null;
            GetAllUsersInfo(ref objUsers);
            return objUsers.Exists(u => u.Fingers.Count > 0) ? 1 : 0;
        }

        /// <summary>
        /// Gets a copy of all users; 1 on success, 0 when the store cannot be read.
        /// </summary>
        public int GetAllUsersInfo(ref EDSUserCollection objUsers)
        {
            try
            {
                lock (m_objLock)
                {
                    objUsers = Load();
                }
                return 1;
            }
            catch (Exception)
            {
                objUsers = new EDSUserCollection();
                return 0;
            }
        }

        /// <summary>
        /// Saves all users as given (e.g. after SetAutoLogonUsers).
        /// </summary>
        public void Save(EDSUserCollection objUsers)
        {
            lock (m_objLock)
            {
                Store(objUsers);
            }
        }

        /// <summary>
        /// Forgets the account saved for fast user switching.
        /// </summary>
        public void ClearAutoLogonUser()
        {
            lock (m_objLock)
            {
                EDSUserCollection objUsers = Load();
                objUsers.ForEach(u => u.AutoLogon = false);
                Store(objUsers);
            }
        }

        /// <summary>
        /// Makes the user the only auto-logon account of the collection, with the given password;
        /// false when the user is not in it. Save stores the collection.
        /// </summary>
        public bool SetAutoLogonUsers(ref EDSUserCollection objUsers, string strUserName, string strDomainName, string strPassword)
        {
            EDSUser objUser = FindUser(objUsers, strUserName, strDomainName);
            if (null == objUser)
            {
                return false;
            }
            objUsers.ForEach(u => u.AutoLogon = false);
            objUser.AutoLogon = true;
            objUser.Password = strPassword;
            return true;
        }

        /// <summary>
        /// Saves the account for fast user switching on its own; false when the user is not enrolled.
        /// </summary>
        public bool SaveFUSInfo(string strUserName, string strDomainName, string strPassword)
        {
            lock (m_objLock)
            {
                EDSUserCollection objUsers = Load();
                if (!SetAutoLogonUsers(ref objUsers, strUserName, strDomainName, strPassword))
                {
                    return false;
                }
                Store(objUsers);
                return true;
            }
        }

        /// <summary>
        /// True when an account other than the given user is saved for fast user switching. Here
        /// the sensor keeps no accounts, so flash and disk are the same store.
        /// </summary>
        public bool GetFusUser(string strUserName, string strDomainName, bool bUseFlash, bool bSecurityEnhanced)
        {
            EDSUserCollection objUsers = null;
            GetAllUsersInfo(ref objUsers);
            EDSUser objSelf = FindUser(objUsers, strUserName, strDomainName);
            return objUsers.Exists(u => u.AutoLogon && u != objSelf);
        }

        /// <summary>
        /// True when the user's touch-control mode includes fast user switching.
        /// </summary>
        public void GetFusFlag(string strUserName, string strDomainName, ref bool bEnabled)
        {
            int nMode = ReadUser(strUserName, strDomainName).TouchCtrl;
            bEnabled = 1 == nMode || 3 == nMode;
        }

        /// <summary>
        /// True when the user's touch-control mode includes quick launch.
        /// </summary>
        public void GetQLFlag(string strUserName, string strDomainName, ref bool bEnabled)
        {
            int nMode = ReadUser(strUserName, strDomainName).TouchCtrl;
            bEnabled = 2 == nMode || 3 == nMode;
        }

        /// <summary>
        /// Gets the user's touch-control mode (see EDSUser.TouchCtrl).
        /// </summary>
        public void GetTouchCtrlFlag(string strUserName, string strDomainName, out int nIndex)
        {
            nIndex = ReadUser(strUserName, strDomainName).TouchCtrl;
        }

        public void SetTouchControlsIndex(string strUserName, string strDomainName, int nIndex)
        {
            UpdateUser(strUserName, strDomainName, u => u.TouchCtrl = nIndex);
        }

        public void GetTouchToLaunchStatus(string strUserName, string strDomainName, ref int nStatus)
        {
            nStatus = ReadUser(strUserName, strDomainName).TouchToLaunch;
        }

        public void GetShowStartWindowAgainStatus(string strUserName, string strDomainName, ref int nStatus)
        {
            nStatus = ReadUser(strUserName, strDomainName).ShowStartWindowAgain;
        }

        public void SetRunFromTTLStatus(string strUserName, string strDomainName, int nStatus)
        {
            UpdateUser(strUserName, strDomainName, u => u.RunFromTTL = nStatus);
        }

        /// <summary>
        /// Gets the user's theme name; "" when none is chosen.
        /// </summary>
        public string GetTheme(string strUserName, string strDomainName)
        {
            return ReadUser(strUserName, strDomainName).Theme;
        }

        /// <summary>
        /// Saves the user's theme name; false when it cannot be saved.
        /// </summary>
        public bool SetTheme(string strUserName, string strDomainName, string strTheme)
        {
            return TryUpdateUser(strUserName, strDomainName, u => u.Theme = strTheme);
        }

        /// <summary>
        /// Gets the path of the user's tile picture; "" when none is saved.
        /// </summary>
        public string GetTileImagePath(string strUserName, string strDomainName)
        {
            return ReadUser(strUserName, strDomainName).TileImagePath;
        }

        /// <summary>
        /// Saves the path of the user's tile picture; false when it cannot be saved.
        /// </summary>
        public bool SetTileImagePath(string strUserName, string strDomainName, string strPath)
        {
            return TryUpdateUser(strUserName, strDomainName, u => u.TileImagePath = strPath);
        }

        private static bool TryUpdateUser(string strUserName, string strDomainName, Action<EDSUser> objChange)
        {
            try
            {
                UpdateUser(strUserName, strDomainName, objChange);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Gets what the administration panel shows in one read: tile path, theme and
        /// touch-control mode.
        /// </summary>
        public void GetAdministrationPanelData(string strUserName, string strDomainName, out string strTileImagePath, out string strTheme, out int nTouchCtrlIndex)
        {
            EDSUser objUser = ReadUser(strUserName, strDomainName);
            strTileImagePath = objUser.TileImagePath;
            strTheme = objUser.Theme;
            nTouchCtrlIndex = objUser.TouchCtrl;
        }

        /// <summary>
        /// Gives the touch-control mode that has fast user switching and quick launch as given;
        /// with both off, a scroll or page mode is kept.
        /// </summary>
        private static int TouchCtrlWith(int nMode, bool bFus, bool bQL)
        {
            int nFlags = (bFus ? 1 : 0) + (bQL ? 2 : 0);
            return (0 == nFlags && nMode > 3) ? nMode : nFlags;
        }

        /// <summary>
        /// Saves the user's touch-control mode with fast user switching and quick launch set as
        /// the flags say (e.g. 2, false, true: quick launch only).
        /// </summary>
        public void SaveTouchCtrlFlag(string strUserName, string strDomainName, int nIndex, bool bFusFlag, bool bQLFlag)
        {
            UpdateUser(strUserName, strDomainName, u => u.TouchCtrl = TouchCtrlWith(nIndex, bFusFlag, bQLFlag));
        }

        /// <summary>
        /// Turns fast user switching in the user's touch-control mode on or off; quick launch
        /// stays as it was.
        /// </summary>
        public void SetFusFlag(string strUserName, string strDomainName, bool bEnabled)
        {
            UpdateUser(strUserName, strDomainName, u => u.TouchCtrl = TouchCtrlWith(u.TouchCtrl, bEnabled, 2 == u.TouchCtrl || 3 == u.TouchCtrl));
        }

        public void SetTouchToLaunchStatus(string strUserName, string strDomainName, int nStatus)
        {
            UpdateUser(strUserName, strDomainName, u => u.TouchToLaunch = nStatus);
        }

        public void SetShowStartWindowAgainStatus(string strUserName, string strDomainName, int nStatus)
        {
            UpdateUser(strUserName, strDomainName, u => u.ShowStartWindowAgain = nStatus);
        }

        public void GetRunFromTTLStatus(string strUserName, string strDomainName, ref int nStatus)
        {
            nStatus = ReadUser(strUserName, strDomainName).RunFromTTL;
        }

        /// <summary>
        /// Gets the screen saver saved for the user; "" when none is saved.
        /// </summary>
        public string GetSavedScreenSaver(string strUserName, string strDomainName)
        {
            return ReadUser(strUserName, strDomainName).SavedScreenSaver;
        }

        public void SetSavedScreenSaver(string strUserName, string strDomainName, string strPath)
        {
            UpdateUser(strUserName, strDomainName, u => u.SavedScreenSaver = strPath);
        }

        /// <summary>
        /// Gets a copy of the user's record; null when the user is not in the store.
        /// </summary>
        public void GetUser(string strUserName, string strDomainName, ref EDSUser objUser)
        {
            lock (m_objLock)
            {
                objUser = FindUser(Load(), strUserName, strDomainName);
            }
        }

        /// <summary>
        /// Removes one enrolled print of the user; false when it was not enrolled.
        /// </summary>
        public bool DeleteEnrolledFinger(string strUserName, string strDomainName, int nFingerID)
        {
            lock (m_objLock)
            {
                EDSUserCollection objUsers = Load();
                EDSUser objUser = FindUser(objUsers, strUserName, strDomainName);
                if (null == objUser || 0 == objUser.Fingers.RemoveAll(f => f.FingerID == nFingerID))
                {
                    return false;
                }
                Store(objUsers);
                return true;
            }
        }

        /// <summary>
        /// Removes the user's record: prints, log-on and settings.
        /// </summary>
        public void DeleteUser(string strUserName, string strDomainName)
        {
            lock (m_objLock)
            {
                EDSUserCollection objUsers = Load();
                objUsers.RemoveAll(u => u.Is(strUserName, strDomainName));
                Store(objUsers);
            }
        }

        public void SetWinLogOnStatus(string strUserName, string strDomainName, int nStatus)
        {
            UpdateUser(strUserName, strDomainName, u => u.WinLogOn = nStatus);
        }

        public void GetLEDEnabled(out bool bEnabled)
        {
            bEnabled = ReadLED().Enabled;
        }

        public void SetLEDEnabled(bool bEnabled)
        {
            UpdateLED(l => l.Enabled = bEnabled);
        }

        /// <summary>
        /// Gets the chosen light colour; false (colour unchanged) when none was chosen.
        /// </summary>
        public bool GetLEDColor(ref string strColor)
        {
            string strSaved = ReadLED().Color;
            if (string.IsNullOrEmpty(strSaved))
            {
                return false;
            }
            strColor = strSaved;
            return true;
        }

        public void SetLEDColor(string strColor)
        {
            UpdateLED(l => l.Color = strColor);
        }

        /// <summary>
        /// True when the light shows its default colours rather than the chosen one.
        /// </summary>
        public void GetLEDDefaultEnabled(ref bool bEnabled)
        {
            bEnabled = ReadLED().DefaultEnabled;
        }

        public void SetLEDDefaultEnabled(bool bEnabled)
        {
            UpdateLED(l => l.DefaultEnabled = bEnabled);
        }

        /// <summary>
        /// Gets the point picked on the colour wheel (0, 0 when none was picked).
        /// </summary>
        public void GetLEDPos(ref double dX, ref double dY)
        {
            EDSLEDSettings objSettings = ReadLED();
            dX = objSettings.PosX;
            dY = objSettings.PosY;
        }

        public void SetLEDPos(double dX, double dY)
        {
            UpdateLED(l => { l.PosX = dX; l.PosY = dY; });
        }
    }
}
