/*
 * Fills the getting-started panel with localized text. Window_Loaded first runs
 * ProjectGlobal.LoadStrings over the whole LayoutRoot tree. It then sets each named element's text
 * through Mui.SetString from an eResourseStrings id, covering the header, the feature lines and
 * the enrollment, finger-selection, personalize and lifestyle labels. The Loaded and Unloaded
 * handlers wired in the constructor only force garbage collections.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using TrueSuite.OAE;
using TrueSuite.TBAUtilities;

namespace TrueSuite.FPR
{
    /// <summary>
    /// Interaction logic for GetStarted.xaml
    /// </summary>
    public partial class GetStarted : UserControl
    {
        public GetStarted()
        {
            InitializeComponent();
            this.Loaded += (d, e) =>
            {
                GetStartedLoaded();
            };
            this.Unloaded += (d, e) =>
            {
                GetStartedUnloaded();
            };
        }

       private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs before the per-element calls below, so those calls are the last to set the text
            // of the elements they name.
            TBAUtilities.ProjectGlobal.LoadStrings(LayoutRoot);


            // header text
            Mui.SetString(m_AboutYourReaderPanelBringYourWorldTogether, (int)eResourseStrings.STR_SETUP_ABOUT_YOUR_READER_BRING_YOUR_WORLD);

            // dialog text

            Mui.SetString(m_GetStartedUseYourFingerprintSensorTo, (int)eResourseStrings.TS_GETTING_STARTED_USE_YOUR_FP_SENSOR);
            Mui.SetString(m_GetStartedSignInToYourFav, (int)eResourseStrings.TS_GETTING_STARTED_SIGN_IN);
            Mui.SetString(m_GetStartedLockYourPCFrom, (int)eResourseStrings.TS_GETTING_STARTED_FILE_LOCK);
            Mui.SetString(m_GetStartedProtectPersonalFilesAndFolders, (int)eResourseStrings.TS_GETTING_STARTED_FILE_FOLDER_LOCK);
            Mui.SetString(m_GetStartedManageYourLifestyle, (int)eResourseStrings.TS_GETTING_STARTED_MANAGE_YOUR_LIFESTYLE);
            Mui.SetString(m_GetStartedManageWithOurEasyToUseSoftware, (int)eResourseStrings.TS_GETTING_STARTED_MANAGE_EASY_TO_USE);
            Mui.SetString(m_TS_GetStarted, (int)eResourseStrings.TS_GetStarted);
            Mui.SetString(m_GetStartedManageItsAllAtYourFingertip, (int)eResourseStrings.TS_GETTING_STARTED_MANAGE_ITS_ALL_AT_TIP_OF_FINGER);
            Mui.SetString(m_GetStartedManageDoYouWantToLearnMore, (int)eResourseStrings.TS_GETTING_STARTED_MANAGE_DO_YOU_LEARN_MORE);
            Mui.SetString(m_Getting_Started, (int)eResourseStrings.TS_Getting_Started);
            Mui.SetString(m_TS_ENROLL_TUTOR, (int)eResourseStrings.TS_ENROLL_TUTOR);
            Mui.SetString(m_NavigationControlEnrollment, (int)eResourseStrings.TS_ENROLL_ENROLLMENT);
            Mui.SetString(m_TS_SELECT_FINGER, (int)eResourseStrings.TS_SELECT_FINGER);
            Mui.SetString(m_NewPopUpDlg_Personlize, (int)eResourseStrings.TS_WEBLOGON_PERSONALIZE);
            Mui.SetString(m_TS_SETTING_LIFESTYLE, (int)eResourseStrings.TS_SETTING_LIFESTYLE);
        }      

        private void GetStartedLoaded()
        {
            // Forces a full collection whenever the panel enters or leaves the visual tree.
            // Exceptions are swallowed, so a load or unload never fails here.
            try {System.GC.Collect(); }
            catch (Exception) { }
        }

        private void GetStartedUnloaded()
        {
            try { System.GC.Collect(); }
            catch (Exception) { }
        }
    }
}
