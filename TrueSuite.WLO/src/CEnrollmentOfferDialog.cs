/*
 * Builds a localized offer window that reports the user's choice through
 * m_EnrollmentDlgUpdateEvent and then closes itself. The constructor fills control text through
 * Mui and then merges a theme dictionary chosen for the session user. A failure in either step is
 * swallowed, so the window still opens. Loaded and Unloaded attach and detach the combo box and
 * key handlers, and Closed clears control and merged resources. Each choice raises the event at
 * most once, with a code and a value, before Close.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using NLog;
using TrueSuite.EDS;
using TrueSuite.TBAUtilities;
using TrueSuite.WDS;

namespace TrueSuite.WLO
{
    public partial class CEnrollmentOfferDialog : Window
    {
        /*********************************************************************************
        Public Events
        *********************************************************************************/
        public event EnrollmentDlgUpdateDelegate m_EnrollmentDlgUpdateEvent;

        public CEnrollmentOfferDialog()
        {
            // Any exception from building the layout or loading strings is swallowed, which leaves
            // the remaining controls without text.
            try
            {
                InitializeComponent();

                // Load content from string namespace for localization purposes
                ProjectGlobal.LoadStrings();

                Mui.SetString(m_EnrollmentOfferDlg, "No_fingerprint_enrolled");
                Mui.SetString(m_EnrollmentOfferDlg_para1, "remember_biometric_Password");
                Mui.SetString(bGoStartedInEnroll, "Enrolling");
                Mui.SetString(ComboBoxItem1, "Don_t_remind_me_again");
                Mui.SetString(ComboBoxItem2, "Remind_me_in_10_mins");
                Mui.SetString(ComboBoxItem3, "Remind_me_in_60_mins");

                Mui.SetString(ComboBoxItem5, "Remind_me_in_a_day");
                Mui.SetString(chkText, "Do_not_show_again");
            }
            catch (Exception)
            { }

            try
            {
                // GetSessionUser fills these two strings by ref, and they are then used to look up
                // the theme name for that user.
                var strAdminUser = "";
                var strAdminPassword = "";
                var objLoginHelper = new CLoginUserUtilities();
                objLoginHelper.GetSessionUser(ref strAdminUser, ref strAdminPassword);
                var strTheme = CEnrollmentDatastore.GetInstance().GetTheme(strAdminUser, strAdminPassword);
                // An empty theme name falls back to "RenviNia", so the URI below always names a
                // file.
                if (strTheme == "") 
                    strTheme = "RenviNia";

                // This is a relative URI into the Themes folder of TrueSuite.SharedResources, so
                // theme "RenviNia" gives /Themes/RenviNia.xaml. A missing or bad file throws, is
                // caught below, and leaves the default look.
                var uri =
                    new Uri(
                        @"/TrueSuite.SharedResources;component/Themes/" + strTheme + ".xaml",
                        UriKind.Relative);
                Resources.MergedDictionaries.Add(Application.LoadComponent(uri) as ResourceDictionary);
            }
            catch (Exception)
            { }

            // Wiring the handlers on Loaded pairs each += with the -= on Unloaded, so they are
            // live only while the window is loaded.
            Loaded += delegate
            {
                CEnrollmentOfferDialogLoaded();
            };
            Unloaded += delegate
            {
                CEnrollmentOfferDialogUnloaded();
            };
            Closed += delegate
            {
                CEnrollmentOfferDialogClosed();
            };
        }

        /***********************************************************************************
        Private Events Handlers
        ***********************************************************************************/
        private void CEnrollmentOfferDialogLoaded()
        {
            cbxRemindTimer.SelectionChanged += (OnReminderSelected);
            this.KeyDown += window_KeyDown;
        }

        private void CEnrollmentOfferDialogUnloaded()
        {
            cbxRemindTimer.SelectionChanged -= (OnReminderSelected);
            this.KeyDown -= window_KeyDown;
        }

        /// <summary>
        /// Drops the control-level resources and the theme dictionary merged in the constructor
        /// once the window has closed. Any error is ignored because the window is already gone.
        /// </summary>
        private void CEnrollmentOfferDialogClosed()
        {
            try
            {
                m_EnrollmentOfferDlg.Resources.Clear();
                m_EnrollmentOfferDlg_para1.Resources.Clear();
                bGoStartedInEnroll.Resources.Clear();
                ComboBoxItem1.Resources.Clear();
                ComboBoxItem2.Resources.Clear();
                ComboBoxItem3.Resources.Clear();
                chkDontShow.Resources.Clear();
                GC.Collect();
                if (Resources.MergedDictionaries.Count > 0)
                {
                    Resources.MergedDictionaries.Clear();
                }
                GC.Collect();
            }
            catch (Exception)
            { }
        }

        /*****************************************************************
        These work around are for the bug W7-28172
        *****************************************************************/
        private void window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // SystemKey carries the key when Alt is held, so this swallows Alt+Space and stops the
            // window from acting on it.
            if ((e.SystemKey.ToString()).Equals("Space"))
            {
                e.Handled = true;
            }
        }
        /*****************************************************************
        Private Event Handlers
        *****************************************************************/
        private void OnGetStarted(object sender, EventArgs e)
        {
            if (m_EnrollmentDlgUpdateEvent != null)
            {
                // Code 0 with value -1 asks the caller to start enrollment, and no reminder index
                // applies.
                m_EnrollmentDlgUpdateEvent(0, -1);
            }
            this.Close(); // Go into enrollment
        }

        private void OnReminderSelected(object sender, EventArgs e)
        {
            // Index 0 is the first item in the XAML, ComboBoxItem5, and choosing it closes the
            // dialog without raising the event. Indices 1 to 3 are passed on as the reminder
            // value, so picking ComboBoxItem2 raises (1, 2).
            if (m_EnrollmentDlgUpdateEvent != null && cbxRemindTimer.SelectedIndex != 0)
            {
                m_EnrollmentDlgUpdateEvent(1, cbxRemindTimer.SelectedIndex);
            }
            this.Close(); // Exit for now, remind me later
        }
        private void chkDontShow_Click(object sender, RoutedEventArgs e)
        {
            // Only a click that leaves the box checked raises (1, 4), a value past the combo box
            // indices 1 to 3. A click that unchecks it still closes the dialog without notifying.
            if ((m_EnrollmentDlgUpdateEvent != null) && (chkDontShow.IsChecked == true))
            {
                m_EnrollmentDlgUpdateEvent(1, 4);
            }
            this.Close();
        }

        /// <summary>
        /// Callers receive intCode 0 for enrollment, or intCode 1 with intRemindTimer 1 to 4 for
        /// the other choices.
        /// </summary>
        public delegate void EnrollmentDlgUpdateDelegate(int intCode, int intRemindTimer);
    }
}
