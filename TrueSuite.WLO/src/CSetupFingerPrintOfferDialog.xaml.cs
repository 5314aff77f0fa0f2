/*
 * Shows a notification window offering fingerprint setup, localised through Mui resource ids and
 * styled with the session user's theme. The constructor loads the strings and the theme, each
 * inside its own try block, so a failure in either still leaves a usable window. It also hides the
 * don't-show-again checkbox until Show(true) reveals it. While loaded, the window swallows
 * Alt+Space. The close handler reports code 0 and the checkbox state to m_SetupFingerPrintEvent
 * before closing, and closing shuts down the window's dispatcher and releases the merged theme
 * resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TrueSuite.SharedResources;


namespace TrueSuite.WLO {
    public partial class CSetupFingerPrintOfferDialog : TaskbarNotifier {
        /// <summary>
        /// Raised only by CloseClickHandler, with code 0 and whether the don't-show-again box was
        /// ticked; with no subscribers the window simply closes.
        /// </summary>
        public event SetupFingerPrintDlgDelegate m_SetupFingerPrintEvent;
        public CSetupFingerPrintOfferDialog() {
            this.InitializeComponent();
            try {
                TrueSuite.TBAUtilities.ProjectGlobal.LoadStrings(LayoutRoot);
                TrueSuite.TBAUtilities.Mui.SetString(cbxDontShowAgain, 181);
                TrueSuite.TBAUtilities.Mui.SetString(CloseInSetupFP, 163);
                TrueSuite.TBAUtilities.Mui.SetString(m_SetupFPLogOnDlg_popuphdrText, 493);
                txtParaOne.Text = TrueSuite.TBAUtilities.Mui.GetString(454);
                txtParaTwo.Text = TrueSuite.TBAUtilities.Mui.GetString(276);
            }
            catch (Exception) {
            }
            // Loads the user's stored theme into this window's own resources, falling back to
            // RenviNia when no theme is stored; any failure leaves the default look.
            try {
                String strDomainName = "";
                String strUserName = "";
                TrueSuite.TBAUtilities.CLoginUserUtilities objLoginUtilities = new TrueSuite.TBAUtilities.CLoginUserUtilities();
                // GetSessionUser fills the user and domain through its ref parameters, and those
                // two values key the theme lookup below.
                objLoginUtilities.GetSessionUser(ref strUserName, ref strDomainName);
                // now pull theme from database
                String strcustomTheme = TrueSuite.EDS.CEnrollmentDatastore.GetInstance().GetTheme(strUserName, strDomainName);
                if (strcustomTheme == "")
                    strcustomTheme = "RenviNia"; // Default theme
                // Create URI using dynamic string
                Uri uriTheme = new Uri("/TrueSuite.SharedResources;component/Themes/" + strcustomTheme + ".xaml", UriKind.Relative);
                // Don't forget to add it to your resources.
                // This time it's added at the Window level, not Application level
                this.Resources.MergedDictionaries.Add(Application.LoadComponent(uriTheme) as ResourceDictionary);

            }
            catch (Exception) { }


            // The key handler is attached on Loaded and removed on Unloaded, so it exists only
            // while the window is in the tree. Removing it through a new delegate works because
            // delegates with the same target and method compare equal.
            this.Loaded += delegate(object sender, RoutedEventArgs args) {
                CSetupFingerPrintOfferDialogLoaded();
            };


            this.Unloaded += delegate(object sender, RoutedEventArgs args) {
                CSetupFingerPrintOfferDialogUnloaded();
            };

            this.Closed += new EventHandler(CSetupFingerPrintOfferDialog_Closed);
            // Starts hidden and unchecked, and only Show(true) makes it visible; Hidden keeps its
            // layout space, so revealing it does not reflow the window.
            this.cbxDontShowAgain.Visibility = Visibility.Hidden;
            this.cbxDontShowAgain.IsChecked = false;
        }

        void CSetupFingerPrintOfferDialogLoaded() {
            this.KeyDown += new System.Windows.Input.KeyEventHandler(window_KeyDown);
        }
        void CSetupFingerPrintOfferDialogUnloaded() {
            this.KeyDown -= new System.Windows.Input.KeyEventHandler(window_KeyDown);
        }

        private void window_KeyDown(object sender, KeyEventArgs e) {
            // With Alt held, WPF reports the real key in SystemKey, so this catches Alt+Space and
            // marks it handled, which keeps the window's system menu from opening.
            if (e.SystemKey.ToString().Equals("Space")) {
                e.Handled = true;
            }
        }

        void CSetupFingerPrintOfferDialog_Closed(object sender, EventArgs e) {
            // Ends the message loop of the dispatcher that owns this window, letting its thread
            // finish; the merged theme dictionaries are then cleared and a collection is forced,
            // with any error ignored.
            this.Dispatcher.InvokeShutdown();
            // Try resource cleanup.
            try {
                if (this.Resources.MergedDictionaries.Count > 0) {
                    this.Resources.MergedDictionaries.Clear();
                }
                GC.Collect();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// used to show the enroll dialog and Change the visibility of the
        /// Don't ask me this again checkbox
        /// </summary>
        public void Show(bool bShowDontShowcbx) {
            if (bShowDontShowcbx)
                this.cbxDontShowAgain.Visibility = Visibility.Visible;
            base.Show();
        }

        public void CloseClickHandler(object sender, EventArgs args) {
            if (m_SetupFingerPrintEvent != null) {
                bool bDontShowCbxChecked = false;
                // IsChecked is a nullable bool, so comparing it to true treats both unchecked and
                // indeterminate as false.
                if (this.cbxDontShowAgain.IsChecked == true)
                    bDontShowCbxChecked = true;
                m_SetupFingerPrintEvent(0, bDontShowCbxChecked);
            }
            Close();
        }

        public delegate void SetupFingerPrintDlgDelegate(int intCode, bool bIsDontShow);
    }
}
