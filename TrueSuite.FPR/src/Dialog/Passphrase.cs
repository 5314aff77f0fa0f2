using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;

using System.Diagnostics;

using TrueSuite.EDS;
using NLog;
using TrueSuite.TBAUtilities;

namespace TrueSuite.FPR.Dialog
{
#if false // PasswordDelegate is built from Delegates.cs, the one copy of it.
    /// <summary>
    /// Subscribers receive the outcome: true with the typed password on OK, or false with an empty
    /// string on cancel or close.
    /// </summary>
    public delegate void PasswordDelegate(bool bOk, string strPassword);
#endif
    
    public partial class Passphrase : Window
    {

        /// <summary>
        /// Fetched again on every OK click. It stays null if NLog cannot provide it, so every use
        /// is guarded.
        /// </summary>
        private NLog.Logger m_objLogger;
        public event PasswordDelegate PasswordEvent;
        private bool m_bOk;
        /// <summary>
        /// True shows the confirmation box and the "set password" texts; false asks only for the
        /// existing password.
        /// </summary>
        private bool m_isSetPwd;

        /// <summary>
        /// The passphrase constructor
        /// </summary>
        public Passphrase(bool isSetPwd)
        {
            // Overwritten by the constructor argument once the texts are chosen, so this early
            // value never outlives the constructor.
            m_isSetPwd = true;
            //Set the variable to true
            InitializeComponent();

            // Visibility is Hidden rather than Collapsed, so the confirm row keeps its space and
            // the layout is the same in both modes.
            if (isSetPwd == true)
            {
                txtConfirmpassword.Visibility = Visibility.Visible;
                m_PassphraseDialog_ExportPrompt.Text = Mui.GetString(524);
                lblWarning.Text = Mui.GetString(525);
            }
            else
            {
                txtConfirmpassword.Visibility = Visibility.Hidden;
                m_PassphraseDialog_ExportPrompt.Text = Mui.GetString(443);
                lblWarning.Text = Mui.GetString(488);
            }
            m_isSetPwd = isSetPwd;
            // Opens the dialog with the caret in the first password box.
            txtPassword.Focus();

            // These run alongside Window_Loaded, which the XAML wires separately. Both fire on
            // load.
            this.Loaded += new RoutedEventHandler((d, e) =>
            {
                PassphraseLoaded();
            });
            // Closed runs for every close: OK, Cancel, Esc or the title bar. The cancel reply for
            // a close without OK is sent from the handler.
            this.Closed += new EventHandler((d, e) =>
            {
                PassphraseUnloaded();
            });
        }

        /// <summary>
        /// This function loads the localized strings of the window
        /// </summary>
        /// <param name="sender">The event source</param>
        /// <param name="e">The event arguments</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The texts are set again here after LoadStrings runs over LayoutRoot. That keeps the
            // mode-specific prompt and warning that the constructor chose.
            TrueSuite.TBAUtilities.ProjectGlobal.LoadStrings(LayoutRoot);
            TrueSuite.TBAUtilities.Mui.SetString(this.btnOK, 301);
            TrueSuite.TBAUtilities.Mui.SetString(this.btnCancel, 158);
            TrueSuite.TBAUtilities.Mui.SetString(this.m_PassphraseDialog_Title, 189);
            TrueSuite.TBAUtilities.Mui.SetString(this.lblPassword, 304);
            if (m_isSetPwd == true)
            {
                TrueSuite.TBAUtilities.Mui.SetString(this.m_PassphraseDialog_ExportPrompt, 524);
                TrueSuite.TBAUtilities.Mui.SetString(this.lblWarning, 525);
            }
            else
            {
                TrueSuite.TBAUtilities.Mui.SetString(this.m_PassphraseDialog_ExportPrompt, 443);
                TrueSuite.TBAUtilities.Mui.SetString(this.lblWarning, 488);
            }
        }
        /// <summary>
        /// This function hooks the key handler and applies the user's theme
        /// </summary>
        private void PassphraseLoaded()
        {
            try
            {
                // A full collection each time the dialog opens.
                GC.Collect();

                // Hooked here and unhooked in PassphraseUnloaded, so a single handler is live per
                // shown window.
                this.KeyDown += new KeyEventHandler(window_KeyDown);

                // Theme for Caption bar
                #region "Theme"
                string strAppUserName = "";
                string strAppDomainName = "";

                CLoginUserUtilities objLoginUser = new CLoginUserUtilities();
                // The theme is read for the session user, so each user gets their own caption-bar
                // look.
                objLoginUser.GetSessionUser(ref strAppUserName, ref strAppDomainName);

                String strTheme = CEnrollmentDatastore.GetInstance().GetTheme(strAppUserName, strAppDomainName);

                // An empty theme name falls back to the "RenviNia" theme file.
                if (strTheme == "")
                {
                    strTheme = "RenviNia";
                }

                // Resolves to the relative resource "\Themes/<name>.xaml"; for example "RenviNia"
                // gives "\Themes/RenviNia.xaml". If the theme fails to load, the catch below
                // swallows it and the dialog keeps its default look.
                Uri resourceLocater = new Uri("\\Themes/" + strTheme + ".xaml", UriKind.Relative);
                this.Resources.MergedDictionaries.Add(Application.LoadComponent(resourceLocater) as ResourceDictionary);
                #endregion
            }
            catch (Exception )
            {

            }
        }
        private void PassphraseUnloaded()
        {
            try
            {
                this.KeyDown -= new KeyEventHandler(window_KeyDown);

                // Clean up for Caption bar
                #region Clean up caption bar
                //Clean up control resources
                this.btnOK.Resources.Clear();
                this.btnCancel.Resources.Clear();
                this.m_PassphraseDialog_Title.Resources.Clear();
                this.lblPassword.Resources.Clear();
                this.m_PassphraseDialog_ExportPrompt.Resources.Clear();
                this.lblWarning.Resources.Clear();

                GC.Collect();
                // Resources are cleared child-first, then the grid, then the window, so no merged
                // theme dictionary stays referenced after close.
                this.LayoutRoot.Resources.Clear();
                this.Resources.Clear();
                GC.Collect();

                #endregion

                // m_bOk is set only on an accepted OK. Any other close reports (false, "") so the
                // caller always gets a reply.
                if (m_bOk == false)
                {
                    PasswordEvent(false,"");
                }
            }
            catch (Exception)
            {
            }
        }
        private void Window_Loaded_V(object sender, RoutedEventArgs e)
        {
            PassphraseLoaded();
        }

        private void Window_UnLoaded_V(object sender, EventArgs e)
        {
            PassphraseUnloaded();
        }

        /// <summary>
        /// With Alt held, WPF reports the key in SystemKey. Marking Alt+Space as handled keeps the
        /// window's system menu from opening.
        /// </summary>
        private void window_KeyDown(object sender, KeyEventArgs e)
        {
                if (e.SystemKey.ToString().Equals("Space")) e.Handled = true;
        }

        /// <summary>
        /// Returns true when both fields hold the same text, which includes both being empty.
        /// </summary>
        private Boolean IsPasswordMisMatch()
        {

            if (Object.Equals(txtPassword.Password, txtConfirmpassword.Password))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                m_objLogger = NLog.LogManager.GetLogger("TrueSuite.FPR.log");

            }
            catch (Exception)
            {
                m_objLogger = null;
            }
                
            if (m_objLogger != null)
            {
                m_objLogger.Debug("Inside btnOk_Click");
            }
            

            // In set mode the two entries must match before the password is passed on. On a
            // mismatch both boxes are cleared so the user retypes both.
            if (m_isSetPwd == true)
            {
                if (IsPasswordMisMatch() == false)
                {
                    if (m_objLogger != null)
                    {
                        m_objLogger.Debug("mismatched password");
                    }
                    lblError.Text = Mui.GetString(306);
                    txtPassword.Password = "";
                    txtConfirmpassword.Password = "";
                    txtPassword.Focus();
                }
                else
                {
                    PasswordEvent(true, txtPassword.Password);
                    // Set before Close so the Closed handler does not also report a cancel.
                    m_bOk = true;
                    this.Close();
                }
            }
            else
            {
                // In verify mode the text is passed on unchecked. Checking it is left to the
                // subscriber.
                PasswordEvent(true, txtPassword.Password);
                m_bOk = true;
                this.Close();

            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }



    }
}
