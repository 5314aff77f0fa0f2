/*
 * Gathers what a general settings page shows for the signed-in session user: name, group, account
 * picture path, whether the account has a password, and whether Windows logon, website logon and
 * screen saver lock are active. The constructor looks up the session user name and domain once
 * through CLoginUserUtilities. Every later call uses those stored values, so an instance reflects
 * the user at construction time. Status questions go to the CEnrollmentModule, CWebsiteLogOnModule
 * and CSSSettingsManager singletons, and answers become opposite Visible/Hidden pairs for binding.
 * UpdateData writes the Windows logon status back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Text;
using System.IO;

using System.Windows;
using System.Windows.Resources;

using TrueSuite.EDS;
using TrueSuite.TBAUtilities;
using TrueSuite.ENRL;
using TrueSuite.FPL;
using TrueSuite.WDS;
using TrueSuite.WLO;

using NLog;

namespace TrueSuite.FPR
{
    public class GeneralSetup
    {
        /// <summary>
        /// Start empty and are overwritten by GetSessionUser in the constructor. If that call left
        /// the domain null, the ToLower call in GetUserGroup would throw.
        /// </summary>
        private string m_strUserName = "";
        private string m_strDomainName = "";

        /// <summary>
        /// Kept for later machine-name, admin, group and picture-path queries, not just the
        /// constructor lookup.
        /// </summary>
        private CLoginUserUtilities m_objLoginUser;
        private NLog.Logger m_objLogger;

        public string m_strNotAdministrator;
        public string m_strPasswordProtected ;
        public string m_strNotProtected ;
        public string m_strActive ;
        public string m_strNonActive ;



        #region "GeneralSetupClass"
        public GeneralSetup()
        {
            //Get the logger
            try
            {
                m_objLogger = NLog.LogManager.GetLogger("TrueSuite.FPR.log");

            }
            catch (Exception)
            {
                m_objLogger = null;
            }

            //Obtain the login user name and domain
            m_objLoginUser = new CLoginUserUtilities();
            // Passed by ref, so the two fields are filled in place.
            m_objLoginUser.GetSessionUser(ref m_strUserName, ref m_strDomainName);

            if (m_objLogger != null)
            {
                m_objLogger.Trace("UserName" + m_strUserName);
                m_objLogger.Trace("DomainName" + m_strDomainName);
            }

        }
        #endregion

        #region "GetDataProvider"
        //Get the data needed
        public GeneralSetupData GetGeneralSetupData()
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }
            GeneralSetupData objGeneralSetupData = new GeneralSetupData();
            objGeneralSetupData.UserName = m_strUserName;
            // GetUserGroup and GetUserTilePath query CLoginUserUtilities on each call, so this
            // data is recomputed every time.
            objGeneralSetupData.UserGroup = this.GetUserGroup();
            objGeneralSetupData.TilePath = GetUserTilePath();
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Exiting");
            }
            return objGeneralSetupData;

        }

        public GeneralSetupPasswordFieldData GetPasswordFieldData()
        {
            GeneralSetupPasswordFieldData objGeneralSetupPasswordFieldData = new GeneralSetupPasswordFieldData();
            // Exactly one of the protected and not-set markers is Visible.
            if (IsPasswordProtected())
            {
                objGeneralSetupPasswordFieldData.PasswordProtected = Visibility.Visible;
                objGeneralSetupPasswordFieldData.PasswordNotSet = Visibility.Hidden;
            }
            else
            {
                objGeneralSetupPasswordFieldData.PasswordProtected = Visibility.Hidden;
                objGeneralSetupPasswordFieldData.PasswordNotSet = Visibility.Visible;
            }
            return objGeneralSetupPasswordFieldData;
        }

         
       public bool IsPasswordProtected()
       {
           if (m_objLogger != null)
           {
               m_objLogger.Trace("Entering");
           }
           // Only a return value of exactly 1 counts as protected; 0 and any other code give
           // false.
           if (TrueSuite.ENRL.CEnrollmentModule.GetInstance().IsUserPasswordProtected(m_strUserName, m_strDomainName)==1)
           {
               if (m_objLogger != null)
               {
                   m_objLogger.Trace("IsUserPasswordProtected returns 1 (USER is PASSWORD PROTECTED)");
               }
               return true;
           }
           else
           {
               if (m_objLogger != null)
               {
                   m_objLogger.Trace("IsUserPasswordProtected returns 0 (USER is not PASSWORD PROTECTED)");
               }
               return false;
           }
       }
       /// <summary>
       /// True only when GetEnrolledFingerIDs returns 1. The returned ID array is not examined, so
       /// the answer rests entirely on that return code.
       /// </summary>
       public bool IsLastFinger()
       {
           int[] enrolledFingerIDs;

           int iReturn = 0;

           iReturn = TrueSuite.ENRL.CEnrollmentModule.GetInstance().GetEnrolledFingerIDs(m_strUserName, m_strDomainName, out enrolledFingerIDs);
           if (iReturn == 1)
           {
               return true;
           }
           return false;
       }
       

        private string GetUserGroup()
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
                m_objLogger.Trace("Machine Name " + m_objLoginUser.GetMachineName());
                m_objLogger.Trace("Domain Name " + m_strDomainName);
            }

            string strReturnString = "";


            // A machine name equal to the domain, ignoring case, marks a local or workgroup
            // account. Only then is the Windows admin check made, and an admin gets the fixed
            // string Administrator. Other local users and all domain users get whatever
            // GetCurrentUserGroup returns.
            if (m_objLoginUser.GetMachineName().ToLower() == m_strDomainName.ToLower())
            { //local user or workgroup
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("local user or On Workgroup");
                }

                if (m_objLoginUser.IsUserWindowsAdmin(m_strUserName))
                {
                    strReturnString = "Administrator";
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("local Administrator");
                    }
                }
                else
                {
                    strReturnString = m_objLoginUser.GetCurrentUserGroup();
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("User Group retruned from GetCurrentUserGroup() " + strReturnString);
                    }
                }
            }
            else
            {//Domain 
                strReturnString = m_objLoginUser.GetCurrentUserGroup();
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Domain user");
                    m_objLogger.Trace("User Group retruned from GetCurrentUserGroup() " + strReturnString);
                }
            }
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Exiting");
            }
            return strReturnString;
        }

        /// <summary>
        /// Makes the same test as GetUserGroup's local branch, but compares machine and domain
        /// names case-sensitively, so a case difference returns false.
        /// </summary>
        private bool IsLocalAdmin()
        {
            if (m_objLoginUser.GetMachineName() == m_strDomainName)
            {
                if (m_objLoginUser.IsUserWindowsAdmin(m_strUserName))
                {
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }
        #endregion


        private string GetUserTilePath()
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }

            string strTilePath = "";
            strTilePath = m_objLoginUser.GetUserTileImagePath(m_strUserName, m_strDomainName);
            // An empty path is returned unchanged. A path naming a missing file is replaced with
            // the default picture only when the OS major version is above 5; on version 5 or below
            // the missing path is returned as is.
            if (!(strTilePath.Equals("")))
            {
                if (!(File.Exists(strTilePath)))
                {
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("File does not Exist");
                    }

                    if (System.Environment.OSVersion.Version.Major > 5)
                    {
                        strTilePath = "";
                        strTilePath = System.Environment.GetFolderPath(Environment.SpecialFolder.System);
                        strTilePath = strTilePath.Substring(0, 2);
                        strTilePath += "\\ProgramData\\Microsoft\\User Account Pictures\\user.bmp";
                        //Get path where user dafaul photo is available

                        if (m_objLogger != null)
                        {
                            m_objLogger.Trace("default path" + strTilePath);
                        }


                    }
                }
            }


            if (m_objLogger != null)
            {
                m_objLogger.Trace("TILE PATH " + strTilePath);
                m_objLogger.Trace("Exiting");
            }

            return strTilePath;

        }

        /// <summary>
        /// Only LogonStatus is filled; the other properties keep their defaults.
        /// </summary>
        public GeneralSetupData GetLogonActiveData()
        {
            GeneralSetupData objGeneralSetupData = new GeneralSetupData();
            objGeneralSetupData.LogonStatus = GetLogonActive();
            return objGeneralSetupData;
        }
        public bool GetLogonActive()
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }
            bool logStatus = false;
            // Enabled only when the module returns exactly the WINDOWS_LOGON_STATUS_ENABLED value;
            // every other value reads as off.
            if (TrueSuite.ENRL.CEnrollmentModule.GetInstance().GetWinLogOnStatus(m_strUserName, m_strDomainName) == (int)WINDOWS_LOGON_STATUS.WINDOWS_LOGON_STATUS_ENABLED)
            {
                logStatus = true;
            }
            else
            {
                logStatus = false;
            }
            
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Exiting");
            }
            return logStatus;
        }
        
        /// <summary>
        /// true writes ENABLED and false writes DISABLED for the stored session user. Any result
        /// from SetWinLogOnStatus is ignored.
        /// </summary>
        public void UpdateData(bool bWinLogOnStatus)
        {
            if (bWinLogOnStatus)
            {
                //update winlologonstatus
                TrueSuite.ENRL.CEnrollmentModule.GetInstance().SetWinLogOnStatus(m_strUserName, m_strDomainName, (int)WINDOWS_LOGON_STATUS.WINDOWS_LOGON_STATUS_ENABLED);
            }
            else
            {
                //update winlologonstatus
                TrueSuite.ENRL.CEnrollmentModule.GetInstance().SetWinLogOnStatus(m_strUserName, m_strDomainName, (int)WINDOWS_LOGON_STATUS.WINDOWS_LOGON_STATUS_DISABLED);
            }
        }


       /// <summary>
       /// Builds four rows in fixed order: Windows logon, website logon, file and folder lock,
       /// screen saver lock. Each row's Active and NotActive are set opposite. The website row's
       /// label comes from Mui.GetString, and the others are literal English text.
       /// </summary>
       public ICollection<WinLogonExpanderData> GetWinLogonExpanderData()
       {
           ObservableCollection<WinLogonExpanderData> olist = new ObservableCollection<WinLogonExpanderData>();
           //Add a new WinLogOn
           WinLogonExpanderData objWinLogonExpanderData = new WinLogonExpanderData();
           objWinLogonExpanderData.Feature = "Windows Logon";

           
           if (TrueSuite.ENRL.CEnrollmentModule.GetInstance().GetWinLogOnStatus(m_strUserName, m_strDomainName) == (int)WINDOWS_LOGON_STATUS.WINDOWS_LOGON_STATUS_ENABLED)
           {
               objWinLogonExpanderData.Active = Visibility.Visible;
               objWinLogonExpanderData.NotActive = Visibility.Hidden;
           }
           else
           {
               objWinLogonExpanderData.Active = Visibility.Hidden;
               objWinLogonExpanderData.NotActive = Visibility.Visible;
           }

           //Add a new WebSiteLogon
           WinLogonExpanderData objWebSiteLogonExpanderData = new WinLogonExpanderData();
           objWebSiteLogonExpanderData.Feature = Mui.GetString(493);
           
           // GetWebLogOnStatus takes no user arguments, unlike the Windows logon check above,
           // which uses the stored user and domain.
           if (TrueSuite.WLO.CWebsiteLogOnModule.GetInstance().GetWebLogOnStatus() == (int)WLO_STATUS.WLO_STATUS_ENABLED)
           {
               objWebSiteLogonExpanderData.Active = Visibility.Visible;
               objWebSiteLogonExpanderData.NotActive = Visibility.Hidden;
           }
           else
           {
               objWebSiteLogonExpanderData.Active = Visibility.Hidden;
               objWebSiteLogonExpanderData.NotActive = Visibility.Visible;
           }

           //Add a new File Folder Lock
           WinLogonExpanderData objFileFolderLockExpanderData = new WinLogonExpanderData();
           
           objFileFolderLockExpanderData.Feature = "File and Folder Lock";
           // Always reported as not active; no module is queried for this row.
           objFileFolderLockExpanderData.Active = Visibility.Hidden;
           objFileFolderLockExpanderData.NotActive = Visibility.Visible;



           //Add Screen Saver Lock
           WinLogonExpanderData objScreenSaverLockExpanderData = new WinLogonExpanderData();
           objScreenSaverLockExpanderData.Feature = "Screen Saver Lock";

           if (TrueSuite.TBAUtilities.CSSSettingsManager.GetInstance().GetScreenSaverActive())
           {
               objScreenSaverLockExpanderData.Active = Visibility.Visible;
               objScreenSaverLockExpanderData.NotActive = Visibility.Hidden;
           }
           else
           {
               objScreenSaverLockExpanderData.Active = Visibility.Hidden;
               objScreenSaverLockExpanderData.NotActive = Visibility.Visible;
           }

           olist.Add(objWinLogonExpanderData);
           olist.Add(objWebSiteLogonExpanderData);
           olist.Add(objFileFolderLockExpanderData);
           olist.Add(objScreenSaverLockExpanderData);
           return olist;

       }


       

    }
}
