/*
 * Labels the navigation buttons with localized text and forces a garbage collection whenever the
 * control is loaded or unloaded. Window_Loaded runs the tree-wide LoadStrings pass, then sets the
 * enrollment, web logon, file lock and administration labels one by one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TrueSuite.OAE;
using TrueSuite.TBAUtilities;


namespace TrueSuite.FPR
{
    /// <summary>
    /// Interaction logic for NavigationControl.xaml
    /// </summary>
    public partial class NavigationControl : UserControl
    {
        public NavigationControl()
        {
            InitializeComponent();
            this.Loaded += (d, e) =>
            {
                NavigationControlLoaded();
            };
            this.Unloaded += (d, e) =>
            {
                NavigationControlUnloaded();
            };

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            TBAUtilities.ProjectGlobal.LoadStrings(LayoutRoot);


            // button text
            Mui.SetString(m_NavigationControlEnrollment, (int)eResourseStrings.TS_ENROLL_ENROLLMENT);
            Mui.SetString(m_SetupFPLogOnDlg_popuphdrText, (int)eResourseStrings.TS_WEBLOGON);
            Mui.SetString(m_AdministrationPanelFileAndProgramLock, (int)eResourseStrings.TS_FILE_LOCK);
            Mui.SetString(lblAdministration, (int)eResourseStrings.TS_Admin);

        }

        private void NavigationControlLoaded()
        {
            // Any exception from the collection is caught and ignored.
            try { System.GC.Collect(); }
            catch (Exception) { }
        }

        private void NavigationControlUnloaded()
        {
            try { System.GC.Collect(); }
            catch (Exception) { }
        }
    }
}
