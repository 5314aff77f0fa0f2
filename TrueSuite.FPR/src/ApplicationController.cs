/*
 * Coordinates fingerprint enrollment for the session user. A single shared controller holds the
 * logger, the shell's content panel and one enrollment presenter. BeginEnrollment runs sensor and
 * policy checks, gets a password, then hands the finger to the presenter. The password comes
 * either from a modal dialog whose status event fills the cached password and a success flag, or,
 * for users the datastore already knows, from the sensor payload, a sensor blob or the stored user
 * record. InitializeShell must run before enrollment or panel display, because the presenter and
 * the panel come from the shell. Enrollment state is shared through the static
 * EnrollmentPresenter.IsInEnrollment flag and the last finger begun.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using TrueSuite.TBAUtilities;
using TrueSuite.OAE.Stub;
using NLog;
using TrueSuite.OAE.Domain;
using TrueSuite.SharedResources;
using System.Windows;

namespace TrueSuite.FPR
{
    public class ApplicationController : IApplicationController
    {
        /// <summary>
        /// Built when the type first loads. Its constructor already queries enrollment status, so a
        /// failure there leaves the logger null, which is why every log call below checks for null.
        /// </summary>
        public static readonly IApplicationController Current = new ApplicationController();
        private DockPanel panel;
        private IApplicationShell shell;
        /// <summary>
        /// Whether the session user is enrolled. Initialize, LaunchPasswordDialog and
        /// PopupVerifyWnd refresh it from the datastore, and EnrolledUser can also overwrite it.
        /// </summary>
        private bool m_bEnrolledUser;
        /// <summary>
        /// Password passed to the presenter on begin or restart. It is set by the password dialog
        /// event or read from the payload, the blob or the datastore, and it is null under the
        /// WinBio provider.
        /// </summary>
        private string m_strLoginPassword;

        /// <summary>
        /// Outcome reported by the password dialog's status event; LaunchPasswordDialog returns it
        /// once the modal dialog closes.
        /// </summary>
        private bool m_bCorrectPassword;

        private EnrollmentPresenter m_Presenter;
        private Logger m_objLogger;
        private InitialSetup m_initializeSetup = new InitialSetup();
        /// <summary>
        /// Only stored and returned through IsNavigationStatus in this class.
        /// </summary>
        private bool m_bInNavigationStatus;
        /// <summary>
        /// Finger type of the enrollment last begun or restarted. A second request for the same
        /// finger while enrolling returns true and changes nothing.
        /// </summary>
        private int m_currentFinger;

        public ApplicationController()
        {
            // Exceptions from the logger lookup or the enrollment query are swallowed and the
            // logger is cleared, so they do not escape construction of the shared instance.
            try
            {
                m_objLogger = LogManager.GetLogger("TrueSuite.FPR.log");
                Initialize();
            }
            catch (System.Exception)
            {
                m_objLogger = null;
            }
        }

        public void InitializeShell(IApplicationShell shell)
        {
            this.shell = shell;
            
            this.panel = this.shell.ContentPanel;
            // The presenter binds to the shell's enrollment panel; the cast requires the shell to
            // be an ApplicationShell and throws otherwise.
            m_Presenter = new EnrollmentPresenter(((ApplicationShell)shell).m_objEnrollmentPanel);
        }
        private void Initialize()
        {
            
            // Only the enrollment flag is kept; the returned ID array and Windows user ID are
            // discarded here.
            int WindowsUserID = 0;
            CLoginUserUtilities objCLoginUserUtilities = new CLoginUserUtilities();
            string sDomain = "";
            string sUsername = "";
            objCLoginUserUtilities.GetSessionUser(ref sDomain, ref sUsername);
            
            int[] arrIDs;
            m_bEnrolledUser = m_initializeSetup.IsEnrolledUser(sDomain, sUsername, out arrIDs, out WindowsUserID);
        }

        public string LoggerFilename
        {
            get { return "TrueSuite.FPR.log"; }
        }

        /// <summary>
        /// Records a confidential action (such as an export of users) with the session user and the time.
        /// </summary>
        public static void LogAuditTrail(string strAction)
        {
            // Audit entries go to their own logger name, not the main log. Each line reads:
            // sortable local timestamp, then domain backslash user, then the action text.
            Logger objAuditLogger = LogManager.GetLogger("TrueSuite.FPR.AuditTrail");
            if (objAuditLogger != null)
                objAuditLogger.Info(DateTime.Now.ToString("s") + " " + Environment.UserDomainName + "\\" + Environment.UserName + ": " + strAction);
        }

        public bool EnrolledUser
        {
            set { m_bEnrolledUser = value; }
            get { return m_bEnrolledUser; }
        }


        public bool IsNavigationStatus
        {
            set { m_bInNavigationStatus = value; }
            get { return m_bInNavigationStatus; }
        }

        public bool BeginEnrollment(int fingerType)
        {
            // While an enrollment is running, the sensor, policy and password checks below are
            // skipped. The same finger returns true untouched, and a different finger restarts the
            // presenter with the cached password. The method returns false only when no presenter
            // exists.
            if (EnrollmentPresenter.IsInEnrollment)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Another enrollment is in process");
                }

                if (m_currentFinger == fingerType)
                {
                    return true;//refresh the same finger
                }

                if (m_Presenter != null && EnrollmentPresenter.IsInEnrollment)
                {
                    m_Presenter.RestartEnrollment(fingerType, m_strLoginPassword);
                    m_currentFinger = fingerType;
                    return true;
                }
                else
                    return false;                
            }

            // Under the WinBio provider, the session user's fingerprint logon policy can stop
            // enrollment before the sensor is touched.
            if (COAEStub.GetInstance().GetSDKType() == eSDKType.ST_WINBIO_PROVIDER)
            {
                
                if (!WBFIsEnrollAllowed())
                    return false;
            }
            try
            {
                // A missing sensor shows a message and returns false. Any exception in this block
                // is logged at trace level and also returns false.
                if (!InitialSetup.SensorConnected())
                {
                    TrueSuiteMessageBox trueSuiteMessageBox = new TrueSuiteMessageBox();
                    trueSuiteMessageBox.ShowMyDialog(Mui.GetString(219), (int)MESSAGE.STATUS_OK);
                    return false;
                }
                
                bool Locked = false;
                bool FwUpgreadable = false;
                int SensorID = 0;
                bool bFileExist = false;
                bool bFileServerMode = false;
                // For either of two sensor IDs, when the sensor is unlocked, a file exists and
                // file server mode is reported, the user is offered a flash recovery. Either
                // answer continues to the password step.
                if (COAEStub.GetInstance().GetSensorAllProperty(ref Locked, ref FwUpgreadable, ref SensorID, ref bFileExist, ref bFileServerMode))
                {
                    if (!Locked)
                    {
                        if ((SensorID == 9552) || (SensorID == 5632))
                        {
                            if (bFileExist)
                            {
                                if (bFileServerMode)
                                {
                                    TrueSuiteMessageBox tsMsgBox = new TrueSuiteMessageBox();
                                    if (tsMsgBox.ShowMyDialog(Mui.GetString(489), (int)MESSAGE.STATUS_YESNO))
                                    {
                                        COAEStub.GetInstance().RecoverySensorFlash();
                                    }
                                }
                            }
                        }
                    }
                }

                
            }
            catch (System.Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Test Sensor Connected: " + ex.Message);
                }
                return false;
            }

            

            // Only a password confirmed in the dialog, or one read from storage, reaches the
            // presenter; a dialog that reports failure returns false without starting enrollment.
            if (LaunchPasswordDialog())
            {
                // The presenter built in InitializeShell is reused, so its handlers on the panel
                // and on the engine stay single across enrollments.
                if (m_Presenter == null)
                    m_Presenter = new EnrollmentPresenter(((ApplicationShell)shell).m_objEnrollmentPanel);
                m_Presenter.BeginEnrollment(fingerType, m_strLoginPassword);
                // Recorded so that a repeat request for this finger during enrollment becomes a
                // no-op.
                m_currentFinger = fingerType;
                return true;
            }
            
            return false;
            
        }

        public bool RemoveFinger(int fingerType)
        {
            // Aborting and clearing the shared flag first means the next BeginEnrollment takes the
            // full path with checks. m_Presenter is used without a null check, so InitializeShell
            // must have run.
            AbortEnrollment();
            EnrollmentPresenter.IsInEnrollment = false;
            bool retval = m_Presenter.RemoveFinger(fingerType);
            return retval;
        }

        public void AbortEnrollment()
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Enrollment Aborted");
                }
                if (m_Presenter != null)
                {
                    // Abort code 0 goes to the presenter. Failures are logged with the inner
                    // exception's message when there is one and are not rethrown.
                    m_Presenter.AbortEnrollment(0);
                }
            }
            catch (System.Exception e)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Error(e.InnerException != null ? e.InnerException.Message : e.Message);
                }

            }
        }

        /// <summary>
        /// This function launch the password dialog for the current enrolled 
        /// </summary>
        private bool LaunchPasswordDialog()
        {
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }


            //Determine user enrollment status
            #region Determine user enrollment status
            int wifrUserId = 0;
            int[] arrIdxIDs;
            CLoginUserUtilities objCLoginUserUtilities = new CLoginUserUtilities();
            string sDomain = "";
            string sUsername = "";
            objCLoginUserUtilities.GetSessionUser(ref sDomain, ref sUsername);

            // Re-queries the datastore on every call, so the enrollment flag reflects the state at
            // the moment this enrollment starts.
            m_bEnrolledUser = m_initializeSetup.IsEnrolledUser(sDomain, sUsername, out arrIdxIDs, out wifrUserId);
            #endregion


            // The dialog is needed when the user is not enrolled or has no Windows user ID. Under
            // WinBio, an enrolled user also gets it when fingerprint logon is allowed but no
            // credential is mapped yet. Example: enrolled, ID 7, WinBio logon enabled and not
            // mapped gives true.
            bool bFirstTrueSuiteWindowsUser = (!m_bEnrolledUser || (wifrUserId == 0));

            if (COAEStub.GetInstance().GetSDKType() == eSDKType.ST_WINBIO_PROVIDER)
            {
                if (!bFirstTrueSuiteWindowsUser)
                {
                    bFirstTrueSuiteWindowsUser = WBFIsCPLogonWithFingerprintAllowed()
                                                    && !WBFIsCredentialMappedForCPLogon();
                }
            }

            if (bFirstTrueSuiteWindowsUser)
            {
                Password pwdDialog = new Password();
                pwdDialog.Owner = (ApplicationShell)shell;
                // The handler writes the status and the password into the fields before ShowDialog
                // returns, so both are ready to read after the modal loop.
                pwdDialog.m_status += new PasswordStatus(pwdDialog_m_status); 
                
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Before show password dialog");
                }

                pwdDialog.ShowDialog();

                if (m_objLogger != null)
                {
                    m_objLogger.Trace("After show password dialog");
                    m_objLogger.Trace("Exiting");
                }

                return m_bCorrectPassword;
            }
            else
            {
                bool bPayloadExist = false,
                    bVMode = false;

                // For known users the password is fetched without prompting. Under WinBio it is
                // cleared. It comes from the payload when one exists and bVMode is set, and from a
                // sensor blob for the two sensor IDs under one custom ID. Otherwise it is the
                // datastore user record.
                ENRL.CEnrollmentModule.GetInstance().GetSensorProperty(ref bPayloadExist, ref bVMode);
                //If winbio, skip the function because winbio doesn't care password.
                if (eSDKType.ST_WINBIO_PROVIDER == COAEStub.GetInstance().GetSDKType())
                {
                    m_strLoginPassword = null;
                }
                else if (bPayloadExist && bVMode != false)
                {
                    ENRL.CEnrollmentModule.GetInstance().GetPasswordFromPayload(sDomain, sUsername, ref m_strLoginPassword);
                }
                else
                {
                    if ((ENRL.CEnrollmentModule.GetInstance().GetSensorID() == 9552 || ENRL.CEnrollmentModule.GetInstance().GetSensorID() == 5632)
                        && InstallationUtilities.GetCustomID() == (int)CustomCode.DalnoVik_MCO)
                    {
                        ENRL.CEnrollmentModule.GetInstance().GetPasswordFromBlob(sDomain, sUsername, ref m_strLoginPassword);
                    }
                    else
                    {
                        //Get from database
                        EDS.EDSUser user = null;
                        EDS.CEnrollmentDatastore.GetInstance().GetUser(
                                    sDomain, sUsername, ref user);

                        m_strLoginPassword = user.Password;
                    }
                }

                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Exiting");
                }

                // This branch returns true even when the fetched password is null or empty; only
                // the dialog branch can fail.
                return true;//the password has been got, return true                
            }
        }

        public bool PopupGetStartWnd()
        {
            GetStartedWindow dlg = new GetStartedWindow();
            // The nullable dialog result is cast to bool, so false means cancel and a null result
            // makes the cast throw.
            if (!(bool)dlg.ShowDialog())
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("GetStartedWindow Cancel");
                }

                return false;
            }

            return true;
        }

        public bool PopupVerifyWnd()
        {
            int wifrUserId = 0;
            int[] arrIdxIDs;
            InitialSetup objInitialSetup = new InitialSetup();
            CLoginUserUtilities objCLoginUserUtilities = new CLoginUserUtilities();
            string sDomain = "";
            string sUsername = "";
            objCLoginUserUtilities.GetSessionUser(ref sDomain, ref sUsername);

            // Uses a fresh InitialSetup but still overwrites the shared enrollment flag. An
            // unenrolled user passes straight through; an enrolled user passes only when the
            // datastore marks them verified.
            m_bEnrolledUser = objInitialSetup.IsEnrolledUser(sDomain, sUsername, out arrIdxIDs, out wifrUserId);

            if (EnrolledUser)
            {
                if (objInitialSetup.IsUserVerified(sDomain, sUsername))
                {
                    return true;
                }
            }
            else
            {
                return true;
            }

            return false;
        }
        private bool WBFIsEnrollAllowed()
        {
            // Domain users are checked against the domain fingerprint logon setting and blocked
            // with a message when it is off. A local user whose fingerprint logon is off sees a
            // message, but the method still returns true. Any exception logs and returns false.
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering WBFIsEnrollAllowed");
                }

                bool bWinBioLoginEnabled;
                uint nWinBioErrorCode;
                CLoginUserUtilities objCLoginUserUtilities = new CLoginUserUtilities();
                string sDomain = "";
                string sUsername = "";

                objCLoginUserUtilities.GetSessionUser(ref sDomain, ref sUsername);
                if (objCLoginUserUtilities.IsUserInDomain(sDomain, sUsername))
                {
                    COAEStub.GetInstance().GetWinBioDomainLoginEnabled(out bWinBioLoginEnabled, out nWinBioErrorCode);
                    if (!bWinBioLoginEnabled)
                    {
                        TrueSuiteMessageBox m_message = new TrueSuiteMessageBox();
                        string strStatusMessage = "";
                        if (nWinBioErrorCode != 2) // Graphical credential provider other return received from WBF call
                        {
                            // Each localized message falls back to its built-in English text when
                            // the resource comes back null or empty.
                            strStatusMessage = Mui.GetString(649);
                            if (strStatusMessage == null || strStatusMessage == "")
                            {
                                strStatusMessage = "Domain user log on to windows with fingerprints is disabled. Enrollment failed.";
                            }
                        }
                        else
                        {
                            strStatusMessage = Mui.GetString(650);
                            if (strStatusMessage == null || strStatusMessage == "")
                            {
                                strStatusMessage = "Domain user log on to windows with fingerprints is disabled by Group Policy. Enrollment failed.\r\nTo enable it, contact your system administrator.";
                            }
                        }
                        m_message.ShowMyDialog(strStatusMessage, (int)MESSAGE.STATUS_OK);
                        // Closed after the modal dialog returns, before reporting the result.
                        m_message.Close();
                        return false;
                    }
                }
                else
                {
                    COAEStub.GetInstance().GetWinBioLoginEnabled(out bWinBioLoginEnabled, out nWinBioErrorCode);
                    if (!bWinBioLoginEnabled)
                    {
                        TrueSuiteMessageBox m_message = new TrueSuiteMessageBox();
                        string strStatusMessage = Mui.GetString(648);
                        if (strStatusMessage == null || strStatusMessage == "")
                        {
                            strStatusMessage = "Fingerprint log on to windows with fingerprints is disabled.\r\nTo enable it, change biometric settings in Biometric Devices";
                        }
                        m_message.ShowMyDialog(strStatusMessage, (int)MESSAGE.STATUS_OK);
                        m_message.Close();
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Error("ERROR in WBFIsEnrollAllowed(): " + ex.Message);
                }
                return false;
            }

            return true;
        }
        
        private bool WBFIsCPLogonWithFingerprintAllowed()
        {
            // Returns the domain or local fingerprint logon setting, chosen by whether the session
            // user is in a domain; errors are logged and give false.
            bool bRetVal = false;
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering WBFIsCPLogonWithFingerprintAllowed");
                }
                
                CLoginUserUtilities objCLoginUserUtilities = new CLoginUserUtilities();
                string sDomain = "";
                string sUsername = "";

                objCLoginUserUtilities.GetSessionUser(ref sDomain, ref sUsername);
                if (objCLoginUserUtilities.IsUserInDomain(sDomain, sUsername))
                {
                    bool bWinBioDomainLoginEnabled;
                    uint nWinBioErrorCode;                    
                    COAEStub.GetInstance().GetWinBioDomainLoginEnabled(out bWinBioDomainLoginEnabled, out nWinBioErrorCode);                    
                    bRetVal = bWinBioDomainLoginEnabled;
                }
                else
                {
                    bool bIsWinBioLoginEnabled;
                    uint nWinBioErrorCode;                    
                    COAEStub.GetInstance().GetWinBioLoginEnabled(out bIsWinBioLoginEnabled, out nWinBioErrorCode);
                    bRetVal = bIsWinBioLoginEnabled;
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Error("ERROR in WBFIsCPLogonWithFingerprintAllowed(): " + ex.Message);
                }
                return false;
            }

            return bRetVal;
        }
        
        private bool WBFIsCredentialMappedForCPLogon()
        {
            // Returns the stub's mapping status for the session user; an exception is logged and
            // leaves the result false.
            bool bRetVal = false;
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering IsCredentialMappedForCPLogon");
                }
                CLoginUserUtilities objCLoginUserUtilities = new CLoginUserUtilities();
                string strLoginUserName = "";
                string strDomain = "";
                objCLoginUserUtilities.GetSessionUser(ref strLoginUserName, ref strDomain);
                COAEStub.GetInstance().GetMapUserForWinLogonStatus(strLoginUserName, strDomain, out bRetVal);
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Error("ERROR in IsCredentialMappedForCPLogon(): " + ex.Message);
                }
            }
            return bRetVal;
        }
        #region "event"
        /// <summary>
        /// Called by the password dialog while it is shown; stores its outcome for
        /// LaunchPasswordDialog to read after ShowDialog.
        /// </summary>
        void pwdDialog_m_status(bool status, string password)
        {
            m_bCorrectPassword = status;
            m_strLoginPassword = password;
        }
        #endregion


       

        #region IApplicationController Members

        /// <summary>
        /// Delegates to the shell, which must be an ApplicationShell.
        /// </summary>
        public void NavigateToTrueSuiteManager(int i)
        {
            ((ApplicationShell)shell).ShowTrueSuiteManager(i);
        }

        public void ShowInContentPanel(IView content)
        {
            
            // Clearing first keeps exactly one view in the panel. The view must be a UIElement,
            // and the panel only exists after InitializeShell.
            this.panel.Children.Clear();
            this.panel.Children.Add((UIElement)content);
        }

        #endregion
    }
}
