/*
 * A welcome window that fills its texts from localized strings and lets the current Windows user
 * store a flag through a check box. The constructor reads a per-user status to decide whether the
 * check box is shown, loads the strings, and hooks Loaded and Closed. Loaded attaches the check
 * box handlers, which write 1 or 0 to the enrollment datastore under the user's name and domain.
 * Closed detaches those handlers and clears the resource dictionaries of the named elements and of
 * the window, forcing garbage collections along the way. The button sets DialogResult to true.
 */
#region Using directives

using System.Windows;
using System.Windows.Controls;
using TrueSuite.TBAUtilities;
using TrueSuite.EDS;

#endregion

namespace TrueSuite.FPR
{
    public partial class GetStartedWindow : Window
    {
        
        #region Constructor & Initialization
        public GetStartedWindow()
        {
            InitializeComponent();

            // status starts at 0, so if the call leaves it unchanged the check box is hidden; only
            // a value of exactly 1 shows it.
            int status = 0;
            CEnrollmentDatastore.GetInstance().GetRunFromTTLStatus(System.Environment.UserName,System.Environment.UserDomainName,ref status);

            if ((int)1 == status)
            {
                this.chkDontShow.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden, unlike Collapsed, keeps the check box's layout space, so the rest of the
                // window does not shift when it is not shown.
                this.chkDontShow.Visibility = Visibility.Hidden;
            }
            try
            {
                 
                 // Any exception while loading strings is swallowed, so a failure partway through
                 // leaves the remaining elements with the text they already had.
                 ProjectGlobal.LoadStrings(LayoutRoot);

                 // <textblock>
                 Mui.SetString(this.m_AboutYourReaderPanelBringYourWorldTogether, "IDS_GetStartedWindow_AboutYourReaderPanelBringYourWorldTogether"); 
                 Mui.SetString(this.m_GetStartedUseYourFingerprintSensorTo, "IDS_GetStartedWindow_GetStartedUseYourFingerprintSensorTo");  
                 Mui.SetString(this.m_GetStartedSignInToYourFav, "IDS_GetStartedWindow_GetStartedSignInToYourFav");   
                 Mui.SetString(this.m_GetStartedLockYourPCFrom, "IDS_GetStartedWindow_GetStartedLockYourPCFrom");  
                 Mui.SetString(this.m_GetStartedProtectPersonalFilesAndFolders, "IDS_GetStartedWindow_GetStartedProtectPersonalFilesAndFolders");  
                 Mui.SetString(this.m_GetStartedManageYourLifestyle, "IDS_GetStartedWindow_GetStartedManageYourLifestyle"); 
                 Mui.SetString(this.chkDontShow, "IDS_GetStartedWindow_chkDontShow");  
                 Mui.SetString(this.m_TS_GetStarted, "IDS_GetStartedWindow_TS_GetStarted");  
                 Mui.SetString(this.m_GetStartedManageItsAllAtYourFingertip, "IDS_GetStartedWindow_GetStartedManageItsAllAtYourFingertip");  
                 Mui.SetString(this.m_GetStartedManageDoYouWantToLearnMore, "IDS_GetStartedWindow_GetStartedManageDoYouWantToLearnMore");  
                 Mui.SetString(this.m_NewPopUpDlg_GetStarted, "IDS_GetStartedWindow_NewPopUpDlg_GetStarted");  
                 Mui.SetString(this.m_TS_ENROLL_TUTOR, "IDS_GetStartedWindow_TS_ENROLL_TUTOR");  
                 Mui.SetString(this.m_NavigationControlEnrollment, "IDS_GetStartedWindow_NavigationControlEnrollment");  
                 Mui.SetString(this.m_TS_SELECT_FINGER, "IDS_GetStartedWindow_TS_SELECT_FINGER");  
                 Mui.SetString(this.m_NewPopUpDlg_Personlize, "IDS_GetStartedWindow_NewPopUpDlg_Personlize");  
                 Mui.SetString(this.m_TS_SETTING_LIFESTYLE, "IDS_GetStartedWindow_TS_SETTING_LIFESTYLE");  
                 Mui.SetString(this.m_GetStartedManageWithOurEasyToUseSoftware, "IDS_GetStartedWindow_GetStartedManageWithOurEasyToUseSoftware");  
                 // </textblock>

           }
            catch (System.Exception) { }

            // Teardown is tied to Closed, so the cleanup below runs once the window has closed and
            // not on Unloaded.
            Loaded += (d, e) => GetStartedWindowLoaded();
            Closed += (d, e) => GetStartedWindowUnloaded();

        }
        private void GetStartedWindowLoaded()
        {
            try
            {
                System.GC.Collect();

                // The handlers attach only at Loaded, so a Checked or Unchecked raised during
                // construction, such as from an initial IsChecked, does not write to the
                // datastore.
                this.chkDontShow.Checked += new System.Windows.RoutedEventHandler(chkShowStartWindow_Checked);
                this.chkDontShow.Unchecked += new System.Windows.RoutedEventHandler(chkShowStartWindow_UnChecked);
            }
            catch (System.Exception)
            {

            }
        }
        private void GetStartedWindowUnloaded()
        {
            try
            {
                // Removing new delegates detaches the ones added in GetStartedWindowLoaded,
                // because delegates compare equal by target and method.
                this.chkDontShow.Checked -= new System.Windows.RoutedEventHandler(chkShowStartWindow_Checked);
                this.chkDontShow.Unchecked -= new System.Windows.RoutedEventHandler(chkShowStartWindow_UnChecked);

                // Each named element's own resource dictionary is cleared first. The LayoutRoot
                // and window dictionaries are cleared only after a collection, and an exception at
                // any point silently skips all clearing after it.
                this.m_GetStartedBorder.Resources.Clear();
                this.m_GetStartedPath.Resources.Clear();
                this.m_GetStartedButtonBuddyLogo.Resources.Clear();
                this.m_GetStartedGrid01.Resources.Clear();
                this.m_GetStartedImage01.Resources.Clear();
                this.m_GetStartedBorder01.Resources.Clear();
                this.m_GetStartedImage02.Resources.Clear();
                this.m_GetStartedBorder02.Resources.Clear();
                this.m_GetStartedImage03.Resources.Clear();
                this.m_GetStartedBorder03.Resources.Clear();
                this.m_GetStartedImage04.Resources.Clear();
                this.m_GetStartedBorder04.Resources.Clear();
                this.m_GetStartedImage05.Resources.Clear();
                this.m_GetStartedBorder05.Resources.Clear();
                this.m_GetStartedImage06.Resources.Clear();
                this.m_GetStartedBorder06.Resources.Clear();
                this.m_GetStartedImage07.Resources.Clear();
                this.m_GetStartedBorder07.Resources.Clear();
                this.m_GetStartedImage08.Resources.Clear();
                this.m_GetStartedBorder08.Resources.Clear();
                this.m_GetStartedImage09.Resources.Clear();
                this.m_GetStartedBorder09.Resources.Clear();
                this.m_GetStartedExpander.Resources.Clear();
                this.m_AboutYourReaderPanelBringYourWorldTogether.Resources.Clear();
                this.m_GetStartedUseYourFingerprintSensorTo.Resources.Clear();
                this.m_GetStartedSignInToYourFav.Resources.Clear();
                this.m_GetStartedLockYourPCFrom.Resources.Clear();
                this.m_GetStartedProtectPersonalFilesAndFolders.Resources.Clear();
                this.m_GetStartedManageYourLifestyle.Resources.Clear();
                this.chkDontShow.Resources.Clear();
                this.m_TS_GetStarted.Resources.Clear();
                this.m_GetStartedGrid02.Resources.Clear();
                this.m_GetStartedGrid03.Resources.Clear();
                this.m_GetStartedGrid04.Resources.Clear();
                this.m_GetStartedManageItsAllAtYourFingertip.Resources.Clear();
                this.m_GetStartedManageDoYouWantToLearnMore.Resources.Clear();
                this.m_NewPopUpDlg_GetStarted.Resources.Clear();
                this.m_TS_ENROLL_TUTOR.Resources.Clear();
                this.m_NavigationControlEnrollment.Resources.Clear();
                this.m_TS_SELECT_FINGER.Resources.Clear();
                this.m_NewPopUpDlg_Personlize.Resources.Clear();
                this.m_TS_SETTING_LIFESTYLE.Resources.Clear();
                this.m_GetStartedManageWithOurEasyToUseSoftware.Resources.Clear();
                this.m_GetStartedLine.Resources.Clear();

                System.GC.Collect();

                this.LayoutRoot.Resources.Clear();
                this.Resources.Clear();
                System.GC.Collect();
            }
            catch (System.Exception)
            {

            }
        }
        #endregion
        #region Local functions
        private void chkShowStartWindow_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Checking stores 1 under Environment.UserName and UserDomainName, so the value is
            // kept per Windows account.
            CEnrollmentDatastore.GetInstance().SetShowStartWindowAgainStatus(System.Environment.UserName, System.Environment.UserDomainName, (int)1);
        }

        private void chkShowStartWindow_UnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Unchecking stores 0 under the same key, so the last toggle before the window closes
            // is the value that remains.
            CEnrollmentDatastore.GetInstance().SetShowStartWindowAgainStatus(System.Environment.UserName, System.Environment.UserDomainName, (int)0);
        }
        #endregion

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // When the window was opened with ShowDialog, setting DialogResult closes it and makes
            // ShowDialog return true, which also raises Closed and runs the teardown.
            DialogResult = true;
        }
    }
}
