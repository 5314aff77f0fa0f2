using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TrueSuite.TBAUtilities;
using Microsoft.Win32;
using TrueSuite.EDS;
using TrueSuite.ENRL;
using TrueSuite.WLO;
using NLog;
using TrueSuite.OAE.Stub;

namespace TrueSuite.FPR
{
#if false // TouchCtrlType is built from Enums.cs, the fuller copy (explicit values 0 to 5).
    /// <summary>
    /// The members are cast from the stored touch-control index in declaration order, from 0 to 5.
    /// Reordering or inserting members changes what every saved index means.
    /// </summary>
    enum TouchCtrlType
    {
        TouchCtrl_Diable,
        TouchCtrl_EnableFUS,
        TouchCtrl_EnalbeQL,
        TouchCtrl_EnableFUSAndQL,
        TouchCtrl_EnableScroll,
        TouchCtrl_EnablePage
    };
#endif

    /// <summary>
    /// This class reads and writes the administration settings for the user of the current session.
    /// Every public method catches exceptions and logs them, so a failure produces default values
    /// or a skipped write rather than an exception.
    /// </summary>
    internal class Administration
    {
        //NLOG ANY CHANGES TO THIS FILE
        private static Logger m_Logger;
        /// <summary>
        /// The logger is static, so each new instance replaces it. When GetLogger fails, the logger
        /// is left null and every Trace call is guarded against that.
        /// </summary>
        public Administration()
        {
            try
            {
                m_Logger = LogManager.GetLogger("TrueSuite.FPR.log");
            }
            catch (Exception)
            {
                m_Logger = null;
            }
        }
        /// <summary>
        /// This method fills every panel field. If any step throws, the fields that follow keep the
        /// defaults from EnrolledUserData, because a single catch covers the whole body.
        /// </summary>
        public EnrolledUserData GetAllPanelsData()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetAllPanelsData()");
            }
            EnrolledUserData data = new EnrolledUserData();
            try
            {
                string username = "";
                string domain = "";
                GINA gina = new GINA();
                CLoginUserUtilities logUtil = new CLoginUserUtilities();
                bool PBAStatus = false, SSOStatus = false;
                int touchCtrlIndex = 0;

                logUtil.GetSessionUser(ref username, ref domain);
                data.UserName = username;
                data.Domain = domain;
                data.TileImagePath = GetUserTilePath(username, domain);
                data.Theme = GetTheme(username, domain);
                // Major version 5 and below use the GINA registry key, while 6 and above check for
                // the credential provider keys. The same split is used in EnableGina, EnableCP and
                // DisableCP.
                if (Environment.OSVersion.Version.Major < 6)
                {
                    data.IsFLOActive = gina.IsGINAKeyExist();
                }
                else
                {
                    data.IsFLOActive = IsCPEnabled();
                }

                if (CWebsiteLogOnModule.GetInstance().GetWebLogOnStatus() == (int)WLO_STATUS.WLO_STATUS_ENABLED)
                {
                    data.IsWLOActive = true;
                }
                else
                {
                    data.IsWLOActive = false;
                }


                data.IsSSLActive = CSSSettingsManager.GetInstance().GetScreenSaverActive();
                // The brush is dark grey when the screen saver lock is active and light grey when
                // it is not.
                if (data.IsSSLActive)
                {
                    System.Windows.Media.Brush myGreenBrush = new SolidColorBrush(Color.FromArgb(255, 51, 51, 51));
                    data.BrushSSLActive = myGreenBrush;
                }
                else
                {
                    System.Windows.Media.Brush myGreyBrush = new SolidColorBrush(Color.FromArgb(255, 160, 160, 160));
                    data.BrushSSLActive = myGreyBrush;
                }

                data.IsRequireFingerprintLogOnActive = GetRequireFingerprintLogOnStatus();
                GetPBAStatus(out PBAStatus, out SSOStatus);
                data.IsPBAActive = PBAStatus;
                data.IsSSOActive = SSOStatus;

                touchCtrlIndex = GetTouchControlsIndex();
                // Any integer can be cast to this enum, so an index outside 0..5 does not throw;
                // it falls to the default branch, which shows the same state as TouchCtrl_Diable.
                TouchCtrlType eTouchCtrl = (TouchCtrlType)touchCtrlIndex;

                // Exactly one of the six mode flags is set to true in each branch. IsNavActive is
                // true only for the Scroll and Page modes, so the navigation tuning values apply
                // to those two modes alone.
                switch (eTouchCtrl)
                {
                    case TouchCtrlType.TouchCtrl_Diable:
                        // For TouchCtrl_Diable, IsTouchCtrlActive is set to true. The flag marks
                        // the "disabled" option as the one selected in the panel.
                        data.IsTouchCtrlActive = true;
                        data.IsFUSActive = false;
                        data.IsQLActive = false;
                        data.IsFUSAndQLActive = false;
                        data.IsScrollActive = false;
                        data.IsPageActive = false;
                        data.IsNavActive = false;
                        break;
                    case TouchCtrlType.TouchCtrl_EnableFUS:
                        data.IsTouchCtrlActive = false;
                        data.IsFUSActive = true;
                        data.IsQLActive = false;
                        data.IsFUSAndQLActive = false;
                        data.IsScrollActive = false;
                        data.IsPageActive = false;
                        data.IsNavActive = false;
                        break;
                    case TouchCtrlType.TouchCtrl_EnalbeQL:
                        data.IsTouchCtrlActive = false;
                        data.IsFUSActive = false;
                        data.IsQLActive = true;
                        data.IsFUSAndQLActive = false;
                        data.IsScrollActive = false;
                        data.IsPageActive = false;
                        data.IsNavActive = false;
                        break;
                    case TouchCtrlType.TouchCtrl_EnableFUSAndQL:
                        data.IsTouchCtrlActive = false;
                        data.IsFUSActive = false;
                        data.IsQLActive = false;
                        data.IsFUSAndQLActive = true;
                        data.IsScrollActive = false;
                        data.IsPageActive = false;
                        data.IsNavActive = false;
                        break;
                    case TouchCtrlType.TouchCtrl_EnableScroll:
                        data.IsTouchCtrlActive = false;
                        data.IsFUSActive = false;
                        data.IsQLActive = false;
                        data.IsFUSAndQLActive = false;
                        data.IsScrollActive = true;
                        data.IsPageActive = false;
                        data.IsNavActive = true;
                        break;
                    case TouchCtrlType.TouchCtrl_EnablePage:
                        data.IsTouchCtrlActive = false;
                        data.IsFUSActive = false;
                        data.IsQLActive = false;
                        data.IsFUSAndQLActive = false;
                        data.IsScrollActive = false;
                        data.IsPageActive = true;
                        data.IsNavActive = true;
                        break;
                    default:
                        data.IsTouchCtrlActive = true;
                        data.IsFUSActive = false;
                        data.IsQLActive = false;
                        data.IsFUSAndQLActive = false;
                        data.IsScrollActive = false;
                        data.IsPageActive = false;
                        data.IsNavActive = false;
                        break;
                }

                data.ValueMotionSensitivity = GetNavMotionSensitivityValue();
                data.ValueRepeatDelay = GetNavRepeatDelayValue();
                data.ValueDegrees = GetNavDegreesValue();

                data.IsLockAPPActive = GetLockAPPStatus();
                data.ValueLockAPPDuration = GetLockAPPDurationValue();

                data.IsSwipLockActive = GetSwipLockStatus();
                data.ValueSwipLockMaxTrialTimes = GetSwipLockMaxTrialTimesValue();
                data.ValueSwipLockDuration = GetSwipLockDurationValue();

                data.IsPWDRecoveryActive = GetPWDRecoveryStatus();
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetAllPanelsData(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting GetAllPanelsData()");
                }
            }
            return data;
        }

        /// <summary>
        /// This method reads the theme, tile and touch index in one datastore call, then reads the
        /// logon, web logon, screen saver and navigation values.
        /// </summary>
        public EnrolledUserData GetAdministrationPanelData()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetAdministrationPanelData()");
            }
            EnrolledUserData data = new EnrolledUserData();

            try
            {
                string username = "";
                string domain = "";
                GINA gina = new GINA();
                CLoginUserUtilities logUtil = new CLoginUserUtilities();
                string tileImagePath = "";
                string theme = "";
                int touchCtrlIndex = 0;

                logUtil.GetSessionUser(ref username, ref domain);
                data.UserName = username;
                data.Domain = domain;

                // One datastore call returns the tile path, the theme and the touch index
                // together. This replaces the separate lookups used in GetAllPanelsData.
                CEnrollmentDatastore.GetInstance().GetAdministrationPanelData(username, domain, out tileImagePath, out theme, out touchCtrlIndex);
                // An empty stored theme is replaced by "RenviNia", matching the default in
                // GetSavedTheme.
                if (theme == "")
                {
                    theme = "RenviNia";
                }
                data.Theme = theme;
                if (tileImagePath != null && tileImagePath != "")
                {
                    // A saved path that points at a missing file is dropped, and no fallback is
                    // tried in that case. The fallback below runs only when nothing was saved.
                    if (System.IO.File.Exists(tileImagePath))
                    {
                        data.TileImagePath = tileImagePath;
                    }
                }
                else
                {
                    tileImagePath = logUtil.GetUserTileImagePath(username, domain);
                    data.TileImagePath = tileImagePath;
                    // The default picture is used only when a path was returned, the file is
                    // missing, and the major version is above 5. Otherwise TileImagePath keeps the
                    // path returned above.
                    if (!tileImagePath.Equals("") && !System.IO.File.Exists(tileImagePath) && Environment.OSVersion.Version.Major > 5)//if file does not exist and OS is greater then XP
                    {
                        string defaultTile = "";
                        defaultTile = Environment.GetFolderPath(Environment.SpecialFolder.System);
                        // Substring(0, 2) keeps only the drive letter and colon of the system
                        // folder, such as "C:". The fixed ProgramData path is then appended to it.
                        // This assumes the system folder path is at least two characters long.
                        defaultTile = defaultTile.Substring(0, 2);
                        defaultTile += @"\ProgramData\Microsoft\User Account Pictures\user.bmp";
                        data.TileImagePath = defaultTile;
                    }
                }

                // The index comes straight from the datastore, so any stored value outside 0..5
                // falls into the default branch below.
                TouchCtrlType eTouchCtrl = (TouchCtrlType)touchCtrlIndex;

                switch (eTouchCtrl)
                {
                    case TouchCtrlType.TouchCtrl_Diable:
                        data.IsTouchCtrlActive = true;
                        data.IsFUSActive = false;
                        data.IsQLActive = false;
                        data.IsFUSAndQLActive = false;
                        data.IsScrollActive = false;
                        data.IsPageActive = false;
                        data.IsNavActive = false;
                        break;
                    case TouchCtrlType.TouchCtrl_EnableFUS:
                        data.IsTouchCtrlActive = false;
                        data.IsFUSActive = true;
                        data.IsQLActive = false;
                        data.IsFUSAndQLActive = false;
                        data.IsScrollActive = false;
                        data.IsPageActive = false;
                        data.IsNavActive = false;
                        break;
                    case TouchCtrlType.TouchCtrl_EnalbeQL:
                        data.IsTouchCtrlActive = false;
                        data.IsFUSActive = false;
                        data.IsQLActive = true;
                        data.IsFUSAndQLActive = false;
                        data.IsScrollActive = false;
                        data.IsPageActive = false;
                        data.IsNavActive = false;
                        break;
                    case TouchCtrlType.TouchCtrl_EnableFUSAndQL:
                        data.IsTouchCtrlActive = false;
                        data.IsFUSActive = false;
                        data.IsQLActive = false;
                        data.IsFUSAndQLActive = true;
                        data.IsScrollActive = false;
                        data.IsPageActive = false;
                        data.IsNavActive = false;
                        break;
                    case TouchCtrlType.TouchCtrl_EnableScroll:
                        data.IsTouchCtrlActive = false;
                        data.IsFUSActive = false;
                        data.IsQLActive = false;
                        data.IsFUSAndQLActive = false;
                        data.IsScrollActive = true;
                        data.IsPageActive = false;
                        data.IsNavActive = true;
                        break;
                    case TouchCtrlType.TouchCtrl_EnablePage:
                        data.IsTouchCtrlActive = false;
                        data.IsFUSActive = false;
                        data.IsQLActive = false;
                        data.IsFUSAndQLActive = false;
                        data.IsScrollActive = false;
                        data.IsPageActive = true;
                        data.IsNavActive = true;
                        break;
                    default:
                        data.IsTouchCtrlActive = true;
                        data.IsFUSActive = false;
                        data.IsQLActive = false;
                        data.IsFUSAndQLActive = false;
                        data.IsScrollActive = false;
                        data.IsPageActive = false;
                        data.IsNavActive = false;
                        break;
                }

                if (Environment.OSVersion.Version.Major < 6)
                {
                    data.IsFLOActive = gina.IsGINAKeyExist();
                }
                else
                {
                    data.IsFLOActive = IsCPEnabled();
                }

                if (CWebsiteLogOnModule.GetInstance().GetWebLogOnStatus() == (int)WLO_STATUS.WLO_STATUS_ENABLED)
                {
                    data.IsWLOActive = true;
                }
                else
                {
                    data.IsWLOActive = false;
                }

                data.IsSSLActive = CSSSettingsManager.GetInstance().GetScreenSaverActive();

                data.ValueMotionSensitivity = GetNavMotionSensitivityValue();
                data.ValueRepeatDelay = GetNavRepeatDelayValue();
                data.ValueDegrees = GetNavDegreesValue();
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetAdministrationPanelData(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting GetAdministrationPanelData()");
                }
            }
            return data;
        }

        /// <summary>
        /// This method reads only the corporate settings: logon, requiring a fingerprint, the
        /// screen saver, PBA/SSO, application lock, swipe lock and password recovery.
        /// </summary>
        public EnrolledUserData GetCorporateAdministrationPanelData()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetCorporateAdministrationPanelData()");
            }
            EnrolledUserData data = new EnrolledUserData();

            try
            {
                string username = "";
                string domain = "";
                GINA gina = new GINA();
                CLoginUserUtilities logUtil = new CLoginUserUtilities();
                bool PBAStatus = false, SSOStatus = false;

                logUtil.GetSessionUser(ref username, ref domain);
                data.UserName = username;
                data.Domain = domain;

                if (Environment.OSVersion.Version.Major < 6)
                {
                    data.IsFLOActive = gina.IsGINAKeyExist();
                }
                else
                {
                    data.IsFLOActive = IsCPEnabled();
                }

                data.IsRequireFingerprintLogOnActive = GetRequireFingerprintLogOnStatus();

                data.IsSSLActive = CSSSettingsManager.GetInstance().GetScreenSaverActive();
                GetPBAStatus(out PBAStatus, out SSOStatus);
                data.IsPBAActive = PBAStatus;
                data.IsSSOActive = SSOStatus;

                data.IsLockAPPActive = GetLockAPPStatus();
                data.ValueLockAPPDuration = GetLockAPPDurationValue();

                data.IsSwipLockActive = GetSwipLockStatus();
                data.ValueSwipLockMaxTrialTimes = GetSwipLockMaxTrialTimesValue();
                data.ValueSwipLockDuration = GetSwipLockDurationValue();

                data.IsPWDRecoveryActive = GetPWDRecoveryStatus();
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetCorporateAdministrationPanelData(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting GetCorporateAdministrationPanelData()");
                }
            }
            return data;
        }

        /// <summary>
        /// This method loads only the theme and the lock settings that are needed at startup.
        /// </summary>
        public EnrolledUserData GetAllPanelsDataInInitialization()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetAllPanelsDataInInitialization()");
            }
            EnrolledUserData data = new EnrolledUserData();
            try
            {
                string username = "";
                string domain = "";
                CLoginUserUtilities logUtil = new CLoginUserUtilities();
                logUtil.GetSessionUser(ref username, ref domain);
                data.UserName = username;
                data.Domain = domain;
                data.Theme = GetTheme(username, domain);

                data.IsLockAPPActive = GetLockAPPStatus();
                data.ValueLockAPPDuration = GetLockAPPDurationValue();

                data.IsSwipLockActive = GetSwipLockStatus();
                data.ValueSwipLockMaxTrialTimes = GetSwipLockMaxTrialTimesValue();
                data.ValueSwipLockDuration = GetSwipLockDurationValue();
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetAllPanelsDataInInitialization(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting GetAllPanelsDataInInitialization()");
                }
            }
            return data;
        }

        /// <summary>
        /// The tile is chosen in this order: the saved path if its file exists, then the system
        /// tile, then the default picture on systems above major version 5. An empty result means
        /// none of these was found.
        /// </summary>
        private string GetUserTilePath(string useranme, string domain)
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetUserTilePath()");
            }
            string tileImagePath = "";
            try
            {
                string savedTileImagePath = GetSavedTileImagePath();
                // A saved path always takes precedence over the system tile. If the saved file is
                // missing, an empty path is returned without falling back.
                if (savedTileImagePath != null && savedTileImagePath != "")
                {
                    if (System.IO.File.Exists(savedTileImagePath))
                    {
                        if(m_Logger != null)//NLOG
                        {
                            m_Logger.Trace("Got saved path: "+savedTileImagePath);
                        }
                        tileImagePath = savedTileImagePath;
                    }
                }
                else
                {
                    CLoginUserUtilities logUtil = new CLoginUserUtilities();
                    tileImagePath = logUtil.GetUserTileImagePath(useranme, domain);
                    // Equals is called on the returned path, so this line assumes
                    // GetUserTileImagePath does not return null. On pre-Vista systems a missing
                    // file leaves the original path in place.
                    if (!tileImagePath.Equals("") && !System.IO.File.Exists(tileImagePath))
                    {
                        if (m_Logger != null)//NLOG
                        {
                            m_Logger.Trace("File does not Exist");
                        }
                        //since it does not exist check OS version
                        if (m_Logger != null)//NLOG
                        {
                            m_Logger.Trace("Version: " + Convert.ToString(System.Environment.OSVersion.Version.Major));
                        }
                        if (System.Environment.OSVersion.Version.Major > 5)//if OS is greater then XP
                        {
                            tileImagePath = "";
                            tileImagePath = System.Environment.GetFolderPath(Environment.SpecialFolder.System);
                            // The path is cut to the system drive, such as "C:", and the default
                            // user picture under ProgramData on that drive is appended.
                            tileImagePath = tileImagePath.Substring(0, 2);
                            tileImagePath += @"\ProgramData\Microsoft\User Account Pictures\user.bmp";
                            if (m_Logger != null)//NLOG
                            {
                                m_Logger.Trace("default path" + tileImagePath);
                            }
                        }
                        else
                        {
                            if (m_Logger != null)//NLOG
                            {
                                m_Logger.Trace("OS is before Vista and tile file does not exist");
                            }                            
                        }
                    }                    
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetUserTilePath(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("TILE PATH: " + tileImagePath);
                    m_Logger.Trace("Exiting GetUserTilePath()");
                }
            }
            return tileImagePath;
        }

        /// <summary>
        /// The username and domain parameters are not used; GetSavedTheme looks up the session user
        /// again.
        /// </summary>
        private string GetTheme(string useranme, string domain)
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetTheme()");
            }
            string theme = "";
            try
            {

                theme = GetSavedTheme();

            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetTheme(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting GetTheme()");
                }
            }
            return theme;
        }

        /// <summary>
        /// This method applies the logon, web logon and screen saver choices for the session user,
        /// in that order.
        /// </summary>
        public void UpdateData(bool bFLOActive, bool bWLOActive, bool bFPLActive, bool bSSLActive)
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering UpdateData()");
            }
            try
            {
                string username = "";
                string domain = "";

                CLoginUserUtilities logUtil = new CLoginUserUtilities();
                logUtil.GetSessionUser(ref username, ref domain);

                //Update the FLO state
                if (bFLOActive)
                {
                    // Both the GINA and the credential-provider paths are called. Each one checks
                    // the OS version itself, so only the one that applies to this system acts.
                    EnableGina();
                    EnableCP();
                    CEnrollmentModule.GetInstance().SetWinLogOnStatus(username,domain,(Int32)WINDOWS_LOGON_STATUS.WINDOWS_LOGON_STATUS_ENABLED);
                }
                else
                {
                    DisableGina();
                    DisableCP();
                    CEnrollmentModule.GetInstance().SetWinLogOnStatus(username, domain, (Int32)WINDOWS_LOGON_STATUS.WINDOWS_LOGON_STATUS_DISABLED);
                }

                //Update the WLO state
                if (bWLOActive)
                {
                    // Web logon is stored as the WLO_STATUS value: ENABLED when active, and
                    // DISABLE otherwise.
                    CWebsiteLogOnModule.GetInstance().SetWebLogOnStatus((int)WLO_STATUS.WLO_STATUS_ENABLED);
                }
                else
                {
                    CWebsiteLogOnModule.GetInstance().SetWebLogOnStatus((int)WLO_STATUS.WLO_STATUS_DISABLE);
                }
                
                //Update the SSL state

                ScreenSaver.SetScreenSaverActive(bSSLActive);
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in UpdateData(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting UpdateData()");
                }
            }
        }
        /// <summary>
        /// This overload updates only logon and screen saver state. Web logon and the stored
        /// Windows logon status are left unchanged.
        /// </summary>
        public void UpdateData(bool bFLOActive, bool bSSLActive)
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering UpdateData()");
            }
            try
            {
                string username = "";
                string domain = "";

                CLoginUserUtilities logUtil = new CLoginUserUtilities();
                logUtil.GetSessionUser(ref username, ref domain);
                //Update the FLO state
                if (bFLOActive)
                {
                    EnableGina();
                    EnableCP();
                }
                else
                {
                    DisableGina();
                    DisableCP();
                }

                ScreenSaver.SetScreenSaverActive(bSSLActive);
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in UpdateData(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting UpdateData()");
                }
            }
        }

        public void SaveTileImagePath(string TileImagePath)
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering SaveTileImagePath()");
            }
            try
            {
                // Empty or null paths are ignored, so an existing saved path cannot be cleared
                // through this method.
                if (TileImagePath != "" && TileImagePath != null)
                {
                    string username = "";
                    string domain = "";

                    CLoginUserUtilities logUtil = new CLoginUserUtilities();
                    logUtil.GetSessionUser(ref username, ref domain);
                    bool retTile = CEnrollmentDatastore.GetInstance().SetTileImagePath(username, domain, TileImagePath);
                    if (m_Logger != null)//NLOG
                    {
                        m_Logger.Trace("CEnrollmentDatastore.GetInstance().SetTileImagePath returning " + retTile);
                    }
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in SaveTileImagePath(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting SaveTileImagePath()");
                }
            }
        }

        public string GetSavedTileImagePath()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetSavedTileImagePath()");
            }
            string tileImagePath = "";
            try
            {
                string username = "";
                string domain = "";

                CLoginUserUtilities logUtil = new CLoginUserUtilities();
                logUtil.GetSessionUser(ref username, ref domain);
                tileImagePath = CEnrollmentDatastore.GetInstance().GetTileImagePath(username, domain);
                if (tileImagePath == null)
                {
                    m_Logger.Trace("CEnrollmentDatastore.GetInstance().GetTileImagePath returning null");
                }
                else
                {
                    m_Logger.Trace("CEnrollmentDatastore.GetInstance().GetTileImagePath returning " + tileImagePath);
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetSavedTileImagePath(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting GetSavedTileImagePath()");
                }
            }
            return tileImagePath;
        }

        public void SaveTheme(string theme)
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering SaveTheme()");
            }
            try
            {
                // Empty or null themes are ignored, and the previously saved theme remains.
                if (theme != "" && theme != null)
                {
                    string username = "";
                    string domain = "";

                    CLoginUserUtilities logUtil = new CLoginUserUtilities();
                    logUtil.GetSessionUser(ref username, ref domain);
                    bool retTile = CEnrollmentDatastore.GetInstance().SetTheme(username, domain, theme);
                    if (m_Logger != null)//NLOG
                    {
                        m_Logger.Trace("CEnrollmentDatastore.GetInstance().SetTheme returning " + retTile);
                    }
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in SaveTheme(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting SaveTheme()");
                }
            }
        }

        private string GetSavedTheme()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetSavedTheme()");
            }
            string theme = "";
            try
            {
                string username = "";
                string domain = "";

                CLoginUserUtilities logUtil = new CLoginUserUtilities();
                logUtil.GetSessionUser(ref username, ref domain);
                theme = CEnrollmentDatastore.GetInstance().GetTheme(username, domain);
                if (theme == null)
                {
                    m_Logger.Trace("CEnrollmentDatastore.GetInstance().GetTheme returning null");
                }
                else
                {
                    m_Logger.Trace("CEnrollmentDatastore.GetInstance().GetTheme returning " + theme);
                }
                // An empty theme becomes "RenviNia", but a null result is returned as null.
                if (theme == "")
                {
                    theme = "RenviNia";
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in SaveTheme(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting SaveTheme()");
                }
            }
            return theme;
        }

        private void EnableGina()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering EnableGina()");
            }
            try
            {
                GINA gina = new GINA();
                // GINA is only touched below major version 6. The key is created only when it is
                // absent, so the reboot prompt does not appear again once it exists.
                if (Environment.OSVersion.Version.Major < 6)
                {
                    if (!gina.IsGINAKeyExist())
                    {
                        gina.CreateGinaDLLKey();

                        TrueSuite.SharedResources.TrueSuiteMessageBox mWindowsLogOnMessageBox = new TrueSuite.SharedResources.TrueSuiteMessageBox();
                        // ShowMyDialog is called before Close, so Close runs only after the dialog
                        // call returns.
                        mWindowsLogOnMessageBox.ShowMyDialog(Mui.GetString((uint)MUI_STRING_ID.MUI_REBOOT_MSG), (uint)MUI_STRING_TYPE.MUI_STRING_TITLE);
                        mWindowsLogOnMessageBox.Close();
                    }
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in EnableGina(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting EnableGina()");
                }
            }
        }

        private void DisableGina()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering DisableGina()");
            }
            try
            {
                GINA gina = new GINA();
                if (Environment.OSVersion.Version.Major < 6)
                {
                    // The key is deleted and the reboot notice is shown only when the key exists.
                    if (gina.IsGINAKeyExist())
                    {
                        gina.DeleteGinaDLLKey();

                        TrueSuite.SharedResources.TrueSuiteMessageBox mWindowsLogOnMessageBox = new TrueSuite.SharedResources.TrueSuiteMessageBox();
                        mWindowsLogOnMessageBox.ShowMyDialog(Mui.GetString((uint)MUI_STRING_ID.MUI_DISABLE_REBOOT_MSG), (uint)MUI_STRING_TYPE.MUI_STRING_TITLE);
                        mWindowsLogOnMessageBox.Close();
                    }
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in DisableGina(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting DisableGina()");
                }
            }
        }

        private bool IsCPEnabled()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering IsCPEnabled()");
            }
            bool cpEnabled = false;
            try
            {
                RegistryKey regKeyCp = null;
                RegistryKey regKeyCpFilter = null;

                // The opened keys are only tested for null and then closed. They are not read
                // here.
                regKeyCp = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Authentication\\Credential Providers" + "\\{ACFC407B-266C-4085-8DAE-F3E276336E4B}");
                regKeyCpFilter = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Authentication\\Credential Provider Filters" + "\\{64F0BE5C-88E1-4415-8813-D521D6527DD6}");
                // Both the provider key and the filter key must be present to count as enabled. If
                // either one is missing, the method reports false.
                if (regKeyCp == null || regKeyCpFilter == null)
                {
                    cpEnabled = false;
                }
                else
                {
                    cpEnabled = true;
                }
                if (regKeyCp != null)
                {
                    regKeyCp.Close();
                }
                if (regKeyCpFilter != null)
                {
                    regKeyCpFilter.Close();
                }

            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in IsCPEnabled(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting IsCPEnabled()");
                }
            }
            return cpEnabled;
        }

        private void EnableCP()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering EnableCP()");
            }
            try
            {
                // Only Vista and later (major version 6 and above) use credential providers. On
                // older systems this method does nothing.
                if (Environment.OSVersion.Version.Major >= 6)
                {

                    RegistryKey regKey = null;

                    //CP Registry Key
                    regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Authentication\Credential Providers", true);
                    // Each CreateSubKey result replaces regKey, so every later call works on the
                    // key just created or opened. This requires write access to HKLM and HKCR;
                    // otherwise OpenSubKey returns null or throws, and the catch below stops the
                    // remaining steps.
                    regKey = CreateSubKeyAndClose(regKey, "{ACFC407B-266C-4085-8DAE-F3E276336E4B}");
                    // The default value of each key is set by passing a null name.
                    regKey.SetValue(null, "TrueSuite.CPL");
                    regKey.Close();

                    regKey = Registry.ClassesRoot.OpenSubKey("CLSID", true);
                    regKey = CreateSubKeyAndClose(regKey, "{ACFC407B-266C-4085-8DAE-F3E276336E4B}");
                    regKey.SetValue(null, "TrueSuite.CPL");
                    regKey.Close();

                    regKey = Registry.ClassesRoot.OpenSubKey("CLSID\\{ACFC407B-266C-4085-8DAE-F3E276336E4B}", true);
                    // InprocServer32 names the DLL without a folder, and the Apartment threading
                    // model is registered for the COM object.
                    regKey = CreateSubKeyAndClose(regKey, "InprocServer32");
                    regKey.SetValue(null, "TrueSuite.CPL.dll");
                    regKey.SetValue("ThreadingModel", "Apartment");
                    regKey.Close();

                    //CP Filter Registry Key
                    regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Authentication\Credential Provider Filters", true);
                    regKey = CreateSubKeyAndClose(regKey, "{64F0BE5C-88E1-4415-8813-D521D6527DD6}");
                    regKey.SetValue(null, "TrueSuite.CPLFilter");
                    regKey.Close();

                    regKey = Registry.ClassesRoot.OpenSubKey("CLSID", true);
                    regKey = CreateSubKeyAndClose(regKey, "{64F0BE5C-88E1-4415-8813-D521D6527DD6}");
                    regKey.SetValue(null, "TrueSuite.CPLFilter");
                    regKey.Close();

                    regKey = Registry.ClassesRoot.OpenSubKey("CLSID\\{64F0BE5C-88E1-4415-8813-D521D6527DD6}", true);
                    regKey = CreateSubKeyAndClose(regKey, "InprocServer32");
                    regKey.SetValue(null, "TrueSuite.CPLFilter.dll");
                    regKey.SetValue("ThreadingModel", "Apartment");
                    regKey.Close();
                }

            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in EnableCP(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting EnableCP()");
                }
            }
        }

        private static RegistryKey CreateSubKeyAndClose(RegistryKey parent, string name)
        {
            try
            {
                return parent.CreateSubKey(name);
            }
            finally
            {
                parent.Close();
            }
        }

        private void DisableCP()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering DisableCP()");
            }
            try
            {
                if (Environment.OSVersion.Version.Major >= 6)
                {
                    RegistryKey regKey = null;

                    //CP Registry Key
                    regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Authentication\Credential Providers", true);
                    // Passing false means a key that is already missing does not throw, so
                    // disabling twice has no effect. The CLSID entries under HKCR are left in
                    // place.
                    regKey.DeleteSubKey("{ACFC407B-266C-4085-8DAE-F3E276336E4B}", false);
                    regKey.Close();

                    //CP Filter Registry Key
                    regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Authentication\Credential Provider Filters", true);
                    regKey.DeleteSubKey("{64F0BE5C-88E1-4415-8813-D521D6527DD6}", false);
                    regKey.Close();

                }

            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in DisableCP(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting DisableCP()");
                }
            }
        }

        private bool GetRequireFingerprintLogOnStatus()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetRequireFingerprintLogOnStatus()");
            }
            bool bIsRequireFingerprintLogOnActive = false;
            try
            {
                // The value is read as a string from HKLM Software\TrueSuite.
                CRegistryServices reg = new CRegistryServices();
                String str = "TRUE";
                String capability = "FALSE";
                capability = reg.GetValue((int)RegistryRoot.RegistryRoot_LocalMachine, @"Software\TrueSuite", "RequireFPToLogon");
                // Only the exact string "TRUE" counts as enabled. Any other value, including a
                // missing one, yields false.
                if (str == capability)
                {
                    bIsRequireFingerprintLogOnActive = true;
                }
                else
                {
                    bIsRequireFingerprintLogOnActive = false;
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetRequireFingerprintLogOnStatus(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting GetRequireFingerprintLogOnStatus()");
                }
            }
            return bIsRequireFingerprintLogOnActive;
        }

        private bool GetPBAStatus(out bool PBAStatus, out bool SSOStatus)
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetPBAStatus()");
            }
            bool retVal = false;
            // The out parameters are set to false before the call, so callers still get false for
            // both when the stub throws.
            PBAStatus = false;
            SSOStatus = false;
            try
            {
                IOAEStub OAEStub = COAEStub.GetInstance();
                // The return value reports whether the stub call succeeded. Callers in this class
                // ignore it and read only the out values.
                retVal = OAEStub.GetPBAStatus(out PBAStatus, out SSOStatus);
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetPBAStatus(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting GetPBAStatus()");
                }
            }
            return retVal;
        }

        public int GetTouchControlsIndex()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetTouchControlsIndex()");
            }
            int index = 0;
            try
            {
                string username = "";
                string domain = "";

                CLoginUserUtilities logUtil = new CLoginUserUtilities();
                logUtil.GetSessionUser(ref username, ref domain);
                // If the datastore throws, the catch resets the index to 0, which maps to
                // TouchCtrl_Diable.
                CEnrollmentDatastore.GetInstance().GetTouchCtrlFlag(username, domain, out index);
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetTouchControlsIndex(): " + e.Message);
                }
                index = 0;
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting GetTouchControlsIndex()");
                }
            }
            return index;
        }

        public void SaveTouchControlsIndex(int index)
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering SaveTouchControlsIndex()");
            }
            try
            {
                string username = "";
                string domain = "";

                CLoginUserUtilities logUtil = new CLoginUserUtilities();
                logUtil.GetSessionUser(ref username, ref domain);
                // The index is stored as given, without a range check. Values outside 0..5 are
                // later read back as the default touch-control state.
                CEnrollmentDatastore.GetInstance().SetTouchControlsIndex(username, domain, index);
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in SaveTouchControlsIndex(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting SaveTouchControlsIndex()");
                }
            }
        }

        private int GetNavMotionSensitivityValue()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetNavMotionSensitivityValue()");
            }
            // A default of 1 is returned when the read throws.
            int value = 1;
            try
            {
                CRegistryServices reg = new CRegistryServices();
                // The value is read from HKCU, so each Windows user has separate navigation
                // settings.
                value = reg.GetValue((int)RegistryRoot.RegistryRoot_CurrentUser, @"Software\RenviNia\Navigation", "Motion Sensitivity", RegistryValueKind.DWord);
                // The stored value is kept ten times larger than the value shown, and integer
                // division drops the remainder. For example, a stored 35 is shown as 3, and a
                // stored 9 is shown as 0.
                value = value / 10;
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetNavMotionSensitivityValue(): " + e.Message);
                }
                value = 1;
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting GetNavMotionSensitivityValue()");
                }
            }
            return value;
        }

        private int GetNavRepeatDelayValue()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetNavRepeatDelayValue()");
            }
            int value = 1;
            try
            {
                CRegistryServices reg = new CRegistryServices();
                value = reg.GetValue((int)RegistryRoot.RegistryRoot_CurrentUser, @"Software\RenviNia\Navigation", "Key Repeat Delay", RegistryValueKind.DWord);
                // The stored delay is kept a hundred times larger than the value shown, and
                // integer division truncates it. For example, a stored 250 gives 2, and anything
                // below 100 gives 0.
                value = value / 100;
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetNavRepeatDelayValue(): " + e.Message);
                }
                value = 1;
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting GetNavRepeatDelayValue()");
                }
            }
            return value;
        }

        private int GetNavDegreesValue()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetNavDegreesValue()");
            }
            // A rotation of 0 is used when the read throws.
            int value = 0;
            try
            {
                CRegistryServices reg = new CRegistryServices();
                value = reg.GetValue((int)RegistryRoot.RegistryRoot_CurrentUser, @"Software\RenviNia\Navigation", "Navigation Rotation", RegistryValueKind.DWord);
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetNavDegreesValue(): " + e.Message);
                }
                value = 0;
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting GetNavDegreesValue()");
                }
            }
            return value;
        }

        private bool GetLockAPPStatus()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetLockAPPStatus()");
            }
            bool bIsLockAPPActive = false;
            try
            {
                CRegistryServices reg = new CRegistryServices();
                int value = reg.GetValue((int)RegistryRoot.RegistryRoot_LocalMachine, @"Software\TrueSuite", "LockAPP", RegistryValueKind.DWord);
                // Only a stored 1 enables the feature. Every other value reads as disabled.
                if (1 == value)
                {
                    bIsLockAPPActive = true;
                }
                else
                {
                    bIsLockAPPActive = false;
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetLockAPPStatus(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting GetLockAPPStatus()");
                }
            }
            return bIsLockAPPActive;
        }

        private int GetLockAPPDurationValue()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetLockAPPDurationValue()");
            }
            // When the read throws, the duration falls back to 1. The value is returned in the
            // units stored under LockAPPDuration.
            int value = 1;
            try
            {
                CRegistryServices reg = new CRegistryServices();
                value = reg.GetValue((int)RegistryRoot.RegistryRoot_LocalMachine, @"Software\TrueSuite", "LockAPPDuration", RegistryValueKind.DWord);

            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetLockAPPDurationValue(): " + e.Message);
                }
                value = 1;
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting GetLockAPPDurationValue()");
                }
            }
            return value;
        }

        private bool GetSwipLockStatus()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetSwipLockStatus()");
            }
            bool bIsSwipLockActive = false;
            try
            {
                CRegistryServices reg = new CRegistryServices();
                // Only a stored 1 turns on the lock after failed swipes.
                int value = reg.GetValue((int)RegistryRoot.RegistryRoot_LocalMachine, @"Software\TrueSuite", "EnableLockAuth", RegistryValueKind.DWord);
                if (1 == value)
                {
                    bIsSwipLockActive = true;
                }
                else
                {
                    bIsSwipLockActive = false;
                }

            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetSwipLockStatus(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting GetSwipLockStatus()");
                }
            }
            return bIsSwipLockActive;
        }

        private int GetSwipLockMaxTrialTimesValue()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetSwipLockMaxTrialTimesValue()");
            }
            // When the read throws, the fallback is one trial.
            int value = 1;
            try
            {
                CRegistryServices reg = new CRegistryServices();
                value = reg.GetValue((int)RegistryRoot.RegistryRoot_LocalMachine, @"Software\TrueSuite", "MaxTrialTimes", RegistryValueKind.DWord);
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetSwipLockMaxTrialTimesValue(): " + e.Message);
                }
                value = 1;
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting GetSwipLockMaxTrialTimesValue()");
                }
            }
            return value;
        }

        private int GetSwipLockDurationValue()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetSwipLockDurationValue()");
            }
            int value = 1;
            try
            {
                CRegistryServices reg = new CRegistryServices();
                value = reg.GetValue((int)RegistryRoot.RegistryRoot_LocalMachine, @"Software\TrueSuite", "LockTime", RegistryValueKind.DWord);
                // LockTime is stored in seconds and returned in whole minutes, truncated. For
                // example, 90 gives 1, and 59 gives 0.
                value = value / 60;
            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetSwipLockDurationValue(): " + e.Message);
                }
                value = 1;
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting GetSwipLockDurationValue()");
                }
            }
            return value;
        }

        private bool GetPWDRecoveryStatus()
        {
            if (m_Logger != null)//NLOG
            {
                m_Logger.Trace("Entering GetPWDRecoveryStatus()");
            }
            bool bIsPWDRecoveryActive = false;
            try
            {
                CRegistryServices reg = new CRegistryServices();
                // Only a stored 1 allows password recovery.
                int value = reg.GetValue((int)RegistryRoot.RegistryRoot_LocalMachine, @"Software\TrueSuite", "AllowPWDRecovery", RegistryValueKind.DWord);
                if (1 == value)
                {
                    bIsPWDRecoveryActive = true;
                }
                else
                {
                    bIsPWDRecoveryActive = false;
                }


            }
            catch (Exception e)
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exception Occured in GetPWDRecoveryStatus(): " + e.Message);
                }
            }
            finally
            {
                if (m_Logger != null)//NLOG
                {
                    m_Logger.Trace("Exiting GetPWDRecoveryStatus()");
                }
            }
            return bIsPWDRecoveryActive;
        }
    }
}
