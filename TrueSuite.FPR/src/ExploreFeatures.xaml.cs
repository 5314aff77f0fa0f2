/*
 * Feature-menu control whose list items each open a page of the manager by calling
 * ApplicationController.Current.NavigateToTrueSuiteManager with a MenuItems value cast to int. On
 * load, Window_Loaded (wired in the XAML) fills the layout's strings and then sets three label
 * texts by resource number. The constructor adds its own Loaded and Unloaded handlers, which force
 * a garbage collection and swallow any exception.
 */
using System;
using System.Windows;
using NLog;

namespace TrueSuite.FPR
{
    /// <summary>
    /// Interaction logic for ExploreFeatures.xaml
    /// </summary>

    public partial class ExploreFeatures : System.Windows.Controls.UserControl
    {
        public ExploreFeatures()
        {
            InitializeComponent();
            // The XAML Loaded handler is attached inside InitializeComponent, before this one, so
            // on every load WPF runs Window_Loaded first and the collection second.
            this.Loaded += (d, e) => ExploreFeaturesLoaded();
            this.Unloaded += (d, e) => ExploreFeaturesUnloaded();
        }
        //-----------------------------------------------------------------
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //SetResouceString
            TrueSuite.TBAUtilities.ProjectGlobal.LoadStrings(LayoutRoot);

            //Administration
            TrueSuite.TBAUtilities.Mui.SetString(lblAdministration, 291);

            //WebsiteLogon
            TrueSuite.TBAUtilities.Mui.SetString(m_SetupFPLogOnDlg_popuphdrText, 493);

            //FileLock
            TrueSuite.TBAUtilities.Mui.SetString(m_AdministrationPanelFileAndProgramLock, 198);

        }
        //-----------------------------------------------------------------
        private void ExploreFeaturesLoaded()
        {
            try
            {
                GC.Collect();
            }
            catch (Exception)
            { }
        }
        //-----------------------------------------------------------------
        private void ExploreFeaturesUnloaded()
        {
            try
            {
                GC.Collect();
            }
            catch (Exception)
            { }
        }

        //-----------------------------------------------------------------
        private void OnBtn_EF_MySettings(object sender, RoutedEventArgs e)
        {
            // Runs on the ListBoxItem Selected event, which the Administration item is wired to.
            // It fires only when the item becomes selected, so choosing the item that is already
            // selected does not navigate again.
            ApplicationController.Current.NavigateToTrueSuiteManager((int)TrueSuite.TBAUtilities.MenuItems.MENUITEM_MYSETTINGS);
        }
        //-----------------------------------------------------------------
        private void OnBtn_EF_ScrollWheelMode(object sender, RoutedEventArgs e)
        {
            ApplicationController.Current.NavigateToTrueSuiteManager((int)TrueSuite.TBAUtilities.MenuItems.MENUITEM_SCROLLWHEEL);
        }
        //-----------------------------------------------------------------
        private void OnBtn_EF_WebsiteLogon(object sender, RoutedEventArgs e)
        {
            ApplicationController.Current.NavigateToTrueSuiteManager((int)TrueSuite.TBAUtilities.MenuItems.MENUITEM_WEBSITELOGON);
        }
        //-----------------------------------------------------------------
        private void OnBtn_EF_FileLock(object sender, RoutedEventArgs e)
        {
            ApplicationController.Current.NavigateToTrueSuiteManager((int)TrueSuite.TBAUtilities.MenuItems.MENUITEM_FILELOCK);
        }
    }
}
