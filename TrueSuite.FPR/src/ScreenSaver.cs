/*
 * Reads and writes the session user's screen saver settings through a settings manager and
 * switches the screen saver on or off. Switching off stores the current system screen saver path
 * per user in the enrollment datastore. Switching on takes that stored path back, falling back to
 * the path in the user's registry and then to a search of the system folder. ScreenSaverData
 * carries the active flag, timeout and on-resume flag to callers. The static helpers catch and log
 * their own exceptions.
 */
using System;
using System.IO;
using System.Windows;
using TrueSuite.EDS;
using TrueSuite.TBAUtilities;
using NLog;

namespace TrueSuite.FPR
{
    public class ScreenSaverData
    {
        private bool m_bSSStatus;
        private int m_intTimeout;
        private bool m_bOnResume;

        public bool SSStatus
        {
            get { return m_bSSStatus; }
            set { m_bSSStatus = value; }
        }

        public int Timeout
        {
            get { return m_intTimeout; }
            set { m_intTimeout = value; }
        }

        public bool OnResumeStatus
        {
            get { return m_bOnResume; }
            set { m_bOnResume = value; }
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
    public class ScreenSaver
    {
        /// <summary>
        /// Static logger shared by instance and static members; it stays null if lookup fails,
        /// hence the guards throughout.
        /// </summary>
        static Logger m_objLogger;
        static ScreenSaver()
        {
            try
            {
                m_objLogger = LogManager.GetLogger("TrueSuite.FPR.log");
            }
            catch (System.Exception)
            {
                m_objLogger = null;
            }
        }

        #region [SF] ScreenSaver Control Panel
        
        /// <summary>
        /// Singleton settings manager fetched in the constructor; every instance read and write
        /// goes through it.
        /// </summary>
        private CSSSettingsManager m_objCSSSettingsManager;
        
        public ScreenSaver()
        {
            m_objCSSSettingsManager = CSSSettingsManager.GetInstance();
        }
        
        public ScreenSaverData GetScreenSaverData()
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }
            ScreenSaverData objScreenSaverData = new ScreenSaverData();
            int intTimeout = 0;
            bool bOnResumeStatus = false;
            objScreenSaverData.SSStatus = m_objCSSSettingsManager.GetScreenSaverActive();
            // Timeout and the on-resume flag come back together through out parameters and are
            // copied into the data object.
            m_objCSSSettingsManager.GetSSTimeOutandIsSecure(out intTimeout, out bOnResumeStatus);
            objScreenSaverData.Timeout = intTimeout;
            objScreenSaverData.OnResumeStatus = bOnResumeStatus;
            if (m_objLogger != null)
            {
                m_objLogger.Trace("exit");
            }
            return objScreenSaverData;
        }

        public void LaunchScreenSaverControlPanel()
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }
            CApplicationLauncher objCApplicationLauncher = CApplicationLauncher.GetInstance();
            objCApplicationLauncher.LaunchSSSettingsDialog();
        }

        public void UpdateScreenSaverData(int intTimeout, bool bOnResumeStatus)
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }
            m_objCSSSettingsManager.SetSSTimeOutandIsSecure(intTimeout, bOnResumeStatus);
        }

        public void UpdateScreenStatus(bool bSSStatus)
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }
            // Goes through the static method so the saved-path handling applies, rather than
            // calling the manager directly.
            ScreenSaver.SetScreenSaverActive(bSSStatus);
        }

        static string GetSystemScreenSaver()
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                CRegistryServices objRegistryService = new CRegistryServices();
                // Reads SCRNSAVE.EXE under the current user's Control Panel\Desktop key; a missing
                // value or an error gives an empty string.
                string strPath = objRegistryService.GetValue(RegistryRoot.HKCU, "Control Panel\\Desktop\\", "SCRNSAVE.EXE");
                if (strPath != null)
                    return strPath; 
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Error(ex);
                }
            }
            return "";
        }
        
        static void SetSystemScreenSaver(string strPath)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                CRegistryServices objRegistryService = new CRegistryServices();
                // A null path is written as an empty string, which leaves no screen saver file
                // set.
                if (strPath == null)
                    strPath = "";

                objRegistryService.SetValue(RegistryRoot.HKCU, "Control Panel\\Desktop\\", "SCRNSAVE.EXE", strPath);
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Error(ex);
                }
            }
            
        }

        static string SearchScreenSaver()
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                string system = Environment.GetFolderPath(Environment.SpecialFolder.System);

                // Prefers logon.scr in the system folder. Otherwise it takes the first .scr in the
                // returned file list, and it returns empty when none exist or the search fails.
                if (File.Exists(system + @"\logon.scr"))
                {
                    return system + @"\logon.scr";
                }
                string[] file = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.System), "*.scr");
                if (file.Length > 0)
                {
                    return file[0];
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Error(ex);
                }
            }

            return "";
        }

        public static void SetScreenSaverActive(Boolean bSSLActive)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
              
                string sDomain = "";
                string sUsername = "";
                CLoginUserUtilities objCLoginUserUtilities = new CLoginUserUtilities();

                string strPath = "";
                objCLoginUserUtilities.GetSessionUser(ref sDomain, ref sUsername);
                // Example: switching on with no saved path and an empty registry value ends with
                // the folder search result, which may itself be empty and is still passed to the
                // manager.
                if (bSSLActive == true)
                {
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("bSSLActive == true");
                    }
                    strPath = CEnrollmentDatastore.GetInstance().GetSavedScreenSaver(sDomain, sUsername);
                    if (strPath == null || strPath == "")
                    {
                        strPath = GetSystemScreenSaver();
                        if (strPath == null || strPath == "")
                        {
                            strPath = SearchScreenSaver();
                        }
                    }
                }
                else
                {
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("bSSLActive == false");
                    }                    
                    // The current system path is saved before switching off, so a later switch on
                    // can restore it; the same path is also handed to the manager.
                    strPath = GetSystemScreenSaver();
                    CEnrollmentDatastore.GetInstance().SetSavedScreenSaver(sDomain, sUsername, strPath);
                }

                if (strPath != null)
                {
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("strPath: " + strPath);
                    }
                }

                if (m_objLogger != null)
                {
                    m_objLogger.Trace("bef SetScreenSaverActive()");
                }
                // The manager receives both the flag and the chosen path; any error is logged by
                // message only and not rethrown.
                CSSSettingsManager.GetInstance().SetScreenSaverActive(bSSLActive, strPath);
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Exiting");
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Error(ex.Message);
                }
            }
        }

        #endregion
    }
}
