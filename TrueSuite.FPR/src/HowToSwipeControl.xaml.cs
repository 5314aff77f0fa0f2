/*
 * Code-behind for a swipe-guidance control. It forces a garbage collection on load and unload,
 * fills its text from localized string ids, and its button handlers write 3 or 1 into the shared
 * static FindSensorControl.m_bInFirstPage.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Interop;
using TrueSuite.OAE;
using TrueSuite.OAE.Domain;
using NLog;



namespace TrueSuite.FPR
{
    /// <summary>
    /// Interaction logic for HowToSwipeControl.xaml
    /// </summary>
    public partial class HowToSwipeControl : UserControl
    {

        public HowToSwipeControl()
        {   
            InitializeComponent();
            Loaded += (d, e) => HowToSwipeControlLoaded();
            Unloaded += (d, e) => HowToSwipeControlUnloaded();


        }


        private void OnBtnHowToSwipe(object sender, RoutedEventArgs e)
        {
            // Stores 3 in the shared page state before asking the shell for enrollment controls;
            // the cast throws InvalidCastException if the main window is not an ApplicationShell.
            FindSensorControl.m_bInFirstPage = 3;
            ((ApplicationShell)(Application.Current.MainWindow)).ShowEnrollmentControls();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // LoadStrings runs over LayoutRoot first, then ids 145 and 503 set the feedback text
            // and the start button individually.
            TrueSuite.TBAUtilities.ProjectGlobal.LoadStrings(this.LayoutRoot);

            TrueSuite.TBAUtilities.Mui.SetString(this.txtUserFeedback, 145);
            TrueSuite.TBAUtilities.Mui.SetString(this.btnStart, 503);

        }
        private void HowToSwipeControlLoaded()
        {
            try
            {
                // Any exception from the forced collection is swallowed, so loading and unloading
                // never fail here.
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }
        private void HowToSwipeControlUnloaded()
        {
            try
            {
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Only resets the shared page state to 1; unlike OnBtnHowToSwipe it asks for no change
            // of view.
            FindSensorControl.m_bInFirstPage = 1;

        }
    }
}
