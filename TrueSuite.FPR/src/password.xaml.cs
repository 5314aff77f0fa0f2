/*
 * Window that asks the session user to type a password twice, checks it against that user's
 * Windows account, and reports the outcome through the m_status event. The constructor wires
 * Loaded to PasswordLoaded, which applies the user's theme and hooks the key filter, and wires
 * Closed to PasswordUnloaded, which releases resources. btnOk_Click checks that the two fields
 * match and are not empty, then runs IsPasswordIncorrect. On code 0 it raises m_status(true,
 * password), sets m_bOk and closes. Any other close raises m_status(false, "") from
 * PasswordUnloaded, so m_bOk must be set before Close is called.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using TrueSuite.TBAUtilities;
using TrueSuite.OAE;
using TrueSuite.WLO;
using TrueSuite.EDS;
using TrueSuite.AUTH;
using TrueSuite.SharedResources;
using TrueSuite.FPR;

namespace TrueSuite.FPR
{
    /// <summary>
    /// Interaction logic for password.xaml
    /// </summary>
    public partial class Password : Window
    {
        #region Constructors and Finalizers
        public Password() 
        {
            InitializeComponent();

            Loaded += (d, e) => PasswordLoaded();
            Closed += (d, e) => PasswordUnloaded();

            // Focus is requested here, before the window is shown, so the caret starts in the
            // first password box.
            txtPassword.Focus();
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Raised at most once per successful path: (true, entered password) after verification, or
        /// (false, "") from the Closed handler when OK did not succeed.
        /// </summary>
        public event PasswordStatus m_status;
        #endregion

        #region Data Members
        private NLog.Logger m_objLogger;
        /// <summary>
        /// Set only just before the OK path closes the window, so PasswordUnloaded can tell an
        /// accepted close from a cancel or any other close.
        /// </summary>
        private bool m_bOk;
        #endregion

        #region Helper Methods
        /// <summary>
        /// Fills the dialog's labels and buttons with localized text looked up by string id through
        /// Mui.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //Load Strings
            ProjectGlobal.LoadStrings(LayoutRoot);

            Mui.SetString(btnOK, (int)enmLabelValues.ID_LABEL_OK_BUTTON);
            //Make String for Canel button
            Mui.SetString(btnCancel, (int)enmLabelValues.ID_LABEL_CANCEL_BUTTON);
            //Next line adds the custom instful message
            Mui.SetString(m_PasswordDialog_Para1, (int)enmLabelValues.ID_LABEL_CONFIRM_CHANGES);
            Mui.SetString(m_lblPassword, (int)enmLabelValues.ID_LABEL_PASSWORD);
            Mui.SetString(lblConfirmPassword, (int)enmLabelValues.ID_LABEL_CONFIRM_COLON);
        }


        private void PasswordLoaded()
        {
            try
            {                
                // Each step in this handler sits inside an empty catch, so a missing theme or
                // session lookup failure leaves the window open with its default styles.
                System.GC.Collect();

                this.KeyDown += new System.Windows.Input.KeyEventHandler(window_KeyDown);
              
                string strUserName = "";
                string strDomainName = "";

                TrueSuite.TBAUtilities.CLoginUserUtilities objLoginUserUtilities = new TrueSuite.TBAUtilities.CLoginUserUtilities();
                objLoginUserUtilities.GetSessionUser(ref strUserName, ref strDomainName);

                // An empty theme name from the enrollment store falls back to the built-in
                // "RenviNia" theme.
                string strTheme = CEnrollmentDatastore.GetInstance().GetTheme(strUserName, strDomainName);
                if (strTheme == "")
                {
                    strTheme = "RenviNia";
                }

                // For theme "X" the relative URI becomes "\Themes/X.xaml", which
                // Application.LoadComponent loads as a compiled resource dictionary and merges
                // into this window's resources.
                Uri xamlSource = new Uri("\\Themes/" + strTheme + ".xaml", UriKind.Relative);
                this.Resources.MergedDictionaries.Add(Application.LoadComponent(xamlSource) as ResourceDictionary);
               
            }
            catch(Exception ex)
            {
                
            }
        }

        private void PasswordUnloaded()
        {
            try
            {
               
                // A new delegate for the same instance method compares equal, so this removes the
                // handler added in PasswordLoaded.
                this.KeyDown -= new System.Windows.Input.KeyEventHandler(window_KeyDown);

                 // The per-control and window resource dictionaries are emptied before the
                 // collections so the merged theme is no longer referenced from this window.
                 btnOK.Resources.Clear();
                btnCancel.Resources.Clear();              
                 m_PasswordDialog_Para1.Resources.Clear();             
                m_lblPassword.Resources.Clear();               
                 lblConfirmPassword.Resources.Clear();
  
                System.GC.Collect();
                LayoutRoot.Resources.Clear();
                this.Resources.Clear();
                System.GC.Collect();
                 
                // m_bOk is false for Cancel, the title-bar close, or any close before a successful
                // OK, so each of those reports a cancel with an empty password.
                if (!m_bOk)
                {
                    // Reports a cancel for any close other than OK.
                    m_status(false, "");
                }                
                
                
            }
            catch (Exception ex)
            {	
                
            }
        }

        private void window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {           
            // SystemKey holds the key pressed together with Alt, so marking it handled consumes
            // Alt+Space before the window acts on it.
            if (e.SystemKey.ToString().Equals("Space"))
                e.Handled = true;
        }

        /// <summary>
        /// This is the Event for OK button. Checks that the password and the confirmation match
        /// and are not empty, then verifies the password through CLoginUserUtilities class.
        /// On success the password is passed to the m_status handlers and the dialog closes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The logger is fetched on each click; if that fails, m_objLogger stays null and
                // every trace call below is skipped.
                m_objLogger = NLog.LogManager.GetLogger("TrueSuite.FPR.log");
            }
            catch (System.Exception Ex)
            {
                // nothing todo
                m_objLogger = null;
            }
            
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Inside btnOk_Click");
            }
            int retVal = -1;

            // IsPasswordMisMatch returns true when the two fields are equal, so false here means
            // they differ and both fields are cleared.
            if (IsPasswordMisMatch() == false)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("mismatched password");
                }
                lblError.Text = Mui.GetString((int)enmLabelValues.ID_LABEL_PASSWORD_MISMATCH);
                txtPassword.Password = "";
                txtConfirmpassword.Password = "";
                txtPassword.Focus();
            }
            else if (txtPassword.Password == "" && txtConfirmpassword.Password == "")
            {
                lblError.Text = Mui.GetString((int)enmLabelValues.ID_LABEL_PASSWORD_REQUIRED);
            }               
             else
             {
                 // Only reached when both fields are equal and not both empty, so the entered
                 // password is the one checked against Windows.
                 retVal = IsPasswordIncorrect();

                 if (m_objLogger != null)
                 {
                     m_objLogger.Trace("After IsPasswordIncorrect: retVal = " + retVal.ToString());
                 }
                 // The verification code selects the message: 0 accepts the password, 1909 gets
                 // its own login-restriction message, and every other value shows the generic
                 // incorrect-password text.
                 switch (retVal)
                 {
                     // password match case
                     case 0:
                         if (m_objLogger != null)
                         {
                             m_objLogger.Trace("Authentication Success");
                         }
                         // Both fields already passed the equality and not-both-empty checks, so
                         // an empty password is rejected here again before it is passed on.
                         if (txtPassword.Password == "")
                         {
                             if (m_objLogger != null)
                             {
                                 m_objLogger.Trace("provided password is null string");
                             }
                             lblError.Text = Mui.GetString((int)enmLabelValues.ID_LABEL_AUTHSERVER_NULL_PASSWORD);
                             txtPassword.Password = "";
                             txtConfirmpassword.Password = "";
                             txtPassword.Focus();
                         }
                         else
                         {
                             // Handlers receive the password before m_bOk is set and the window is
                             // closed; Close raises Closed, and m_bOk being true stops
                             // PasswordUnloaded from sending a second, false report.
                             m_status(true, txtPassword.Password);
                             m_bOk = true;
                             this.Close();
                         }
                         break;
                     case 1909:
                         lblError.Text = Mui.GetString((int)enmLabelValues.ID_LABEL_LOGIN_FAILED_ACCOUNT_LOGON_TIME_RESTRICTION_VIOLATION);
                         if (m_objLogger != null)
                         {
                             m_objLogger.Trace("Account Locked out");
                         }
                         break;
                     // all else
                     default:
                         lblError.Text = Mui.GetString((int)enmLabelValues.ID_LABEL_PASSWORD_INCORRECT);
                         if (m_objLogger != null)
                         {
                             m_objLogger.Trace("Authentication Failure");
                         }
                         break;
                 }
                 // erase all
                 txtPassword.Password = "";
                 // The fields are cleared after every verification outcome, including the
                 // successful one after Close has run.
                 txtConfirmpassword.Password = "";
                 txtPassword.Focus();
             }
            

        }

        /// <summary>
        /// This function vailidates Newpassword field and ConfirmPassword and checks if user has typed in same password in both the fields.
        /// </summary>
        /// <returns>true if the passwords match, else false</returns>
        private bool IsPasswordMisMatch()
        {
            // String.Equals is ordinal and case-sensitive, so "abc" and "ABC" are treated as
            // different.
            if (String.Equals(txtPassword.Password, txtConfirmpassword.Password) == true)
            {
                return true;
            }
            else
                return false;
        }
                

        /// <summary>
        /// This function checks the entered password against the Windows account of the session user,
        /// locally or on the domain.
        /// </summary>
        /// <returns>Password verification code; 0 on success</returns>
        private int IsPasswordIncorrect()
        {
            // The -1 starting value is replaced in both branches below by the verifier's result.
            TrueSuite.TBAUtilities.enmPasswordVerificationCode iPasswordVerificationCode = (TrueSuite.TBAUtilities.enmPasswordVerificationCode)(-1);
            TrueSuite.TBAUtilities.CLoginUserUtilities objLoginUserUtilities = new TrueSuite.TBAUtilities.CLoginUserUtilities();
            String strUserName = "";
            String strDomainName = "";

            objLoginUserUtilities.GetSessionUser(ref strUserName, ref strDomainName);

            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering IsPasswordIncorrect()");
            }

            // The machine name and domain name are compared upper-cased; for example machine
            // "PC01" and domain "pc01" are equal, which means a local account.
            if (objLoginUserUtilities.GetMachineName().ToUpper().Equals(strDomainName.ToUpper()))
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("CASE 1: LOCAL AUTHENTICATION; Domain Name is same as machine Name; Trying to Authenticate");
                    m_objLogger.Trace("Before VerifyLocalWinUserPassword");
                }

                // A local account is checked against the local machine with only the user name and
                // the entered password.
                iPasswordVerificationCode = objLoginUserUtilities.VerifyLocalWinUserPassword(strUserName, txtPassword.Password);

                if (m_objLogger != null)
                {
                    m_objLogger.Trace("After VerifyLocalWinUserPassword");
                }
            }
            else
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("CASE 2: CASE 2: DOMAIN AUTHENTICATION; Domain Name is Different from machine Name; Trying to Authenticate");
                }

                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Before VerifyDomainUserPassword");
                }

                // A domain account passes the domain name as well, so verification is done against
                // that domain.
                iPasswordVerificationCode = objLoginUserUtilities.VerifyDomainUserPassword(strUserName, txtPassword.Password, strDomainName);

                if (m_objLogger != null)
                {
                    m_objLogger.Trace("After VerifyDomainUserPassword");
                }

            }
            // The enum value is returned as an int so btnOk_Click can switch on plain numeric
            // codes.
            return (int)iPasswordVerificationCode;
        }
        #endregion
        #region Event Handlers
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Close raises Closed, which reports m_status(false, "") since m_bOk is false.
            Close();
        }
        #endregion
    }
}
