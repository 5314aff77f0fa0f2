// The shell's "My settings" panel (ApplicationShell.xaml, m_AdminPanel): the enrollment panel and the
// administration panels that only it hosts, one tab each.
using System.Windows.Controls;
using TrueSuite.TBAUtilities;

namespace TrueSuite.FPR
{
    /// <summary>
    /// Hosts the enrollment panel (given by the shell) and the user, corporate, screen-saver, LED and
    /// scroll-wheel panels. The hosted panels load and save their own settings on Loaded/Unloaded.
    /// </summary>
    public class AdministrationPanel : UserControl
    {
        public ApplicationShell shell;
        public bool b_AdminLoad;
        public readonly StackPanel EnrollmentPanel = new StackPanel();

        private readonly TabControl m_objTabs = new TabControl();
        private readonly ManageUsers m_objManageUsers = new ManageUsers();
        private readonly CorporateAdministration m_objCorporateAdministration = new CorporateAdministration();

        public AdministrationPanel()
        {
            AddTab("IDS_ADMIN_TAB_MYSETTINGS", EnrollmentPanel);
            AddTab("IDS_ADMIN_TAB_MANAGEUSERS", m_objManageUsers);
            AddTab("IDS_ADMIN_TAB_CORPORATE", m_objCorporateAdministration);
            AddTab("IDS_ADMIN_TAB_SCREENSAVER", new ScreenSaverOptionsPanel());
            AddTab("IDS_ADMIN_TAB_LED", new LEDLightPanel());
            AddTab("IDS_ADMIN_TAB_SCROLLWHEEL", new ScrollWheelPanel());
            m_objTabs.SelectionChanged += (s, e) =>
            {
                // Leaving My settings aborts a running enrollment, as leaving the panel does in the shell.
                if (e.Source == m_objTabs && m_objTabs.SelectedIndex > 0 && EnrollmentPresenter.IsInEnrollment)
                {
                    ApplicationController.Current.AbortEnrollment();
                    EnrollmentPresenter.IsInEnrollment = false;
                    shell.m_objEnrollmentPanel.ResetFeedText();
                }
            };
            Content = m_objTabs;
        }

        /// <summary>
        /// The panel is shown: the hosted panels get the shell and the first tab (My settings) is selected.
        /// </summary>
        public void AdministrationPanelLoaded()
        {
            m_objManageUsers.shell = shell;
            m_objCorporateAdministration.shell = shell;
            m_objTabs.SelectedIndex = 0;
            b_AdminLoad = true;
        }

        /// <summary>
        /// The panel is hidden: no tab stays selected, so the shown panel unloads and saves its settings.
        /// </summary>
        public void AdministrationPanelUnloaded()
        {
            m_objTabs.SelectedIndex = -1;
            b_AdminLoad = false;
        }

        private void AddTab(string strTitleKey, System.Windows.UIElement objContent)
        {
            TextBlock objHeader = new TextBlock();
            Mui.SetString(objHeader, strTitleKey);
            m_objTabs.Items.Add(new TabItem { Header = objHeader, Content = objContent });
        }
    }
}
