/*
 * Shows a note and a Yes button whose state follows whether the fingerprint sensor is connected,
 * and offers sensor flash recovery when the sensor reports a matching state. The constructor sets
 * the starting state. Each Loaded then subscribes to the authentication module's sensor event and
 * turns listening on, and each Unloaded undoes both, so connect and disconnect events update the
 * page only while it is shown. Yes looks up the session user's enrollment. For an enrolled user it
 * hides the static shell, checks verification, and then either shows the shell on the manager or
 * closes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TrueSuite.AUTH;
using TrueSuite.Wpf.Controls;
using TrueSuite.TBAUtilities;
using TrueSuite.SharedResources;

namespace TrueSuite.FPR
{
    public partial class FindSensorControl : UserControl
    {
        /// <summary>
        /// Static, so every instance shares one shell; it must be assigned before Yes is clicked,
        /// since the click handler calls Hide, Show or Close on it.
        /// </summary>
        public static ApplicationShell shell;
        
        /// <summary>
        /// Wired to Loaded in XAML, so the note and button text are reset here on every load;
        /// without a sensor the note shows the disconnected text and Yes is hidden.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ProjectGlobal.LoadStrings(LayoutRoot);
            Mui.SetString(this.TextNote, "IDS_FindSensorControl_TEXT_NOTE");
            Mui.SetString(this.button_Yes, "IDS_FindSensorControl_BUTTON_YES1");
            if (!InitialSetup.SensorConnected())
            {
                TextNote.Text = Mui.GetString("IDS_TS_SENSOR_UNCONNECT_LABEL");
                this.button_Yes.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Static page marker starting at 1; the Yes handler sets it to 2 before the enrollment
        /// check, so it changes even when the user has no enrolled fingers.
        /// </summary>
        public static int m_bInFirstPage = 1;
        public FindSensorControl()
        {
            InitializeComponent();
            try
            {
                 // Subscribing on Loaded rather than once in the constructor ties the handler to
                 // the time the control is loaded, and Unloaded removes it again.
                 this.Loaded += (d, e) =>
                 {
                     System.GC.Collect();
                     CAuthenticationModule.GetInstance().CheckSensorForFPR += new CheckSensorForFPRDelegate(FindSensorControl_CheckSensorForFPR);

                     CAuthenticationModule.GetInstance().ListenSensorEvent(true);
                 };
                 this.Unloaded += (d, e) =>
                 {
                     // Removing a new delegate still detaches the one added on Loaded, because
                     // delegates compare equal by target and method.
                     CAuthenticationModule.GetInstance().CheckSensorForFPR -= new CheckSensorForFPRDelegate(FindSensorControl_CheckSensorForFPR);

                     CAuthenticationModule.GetInstance().ListenSensorEvent(false);
                     System.GC.Collect();
                 };

                 // Sets the starting state before any sensor event arrives; every exception in
                 // this block, including any from the flash check, is swallowed.
                 if (!InitialSetup.SensorConnected())
                 {
                     TextNote.Text = Mui.GetString("IDS_TS_SENSOR_UNCONNECT_LABEL");
                     this.button_Yes.Visibility = Visibility.Hidden;
                 }
                 else
                 {
                     CheckSensorFlash();
                 }
            }
            catch
            { }            
        }

        private void btnButtonYes1(object sender, RoutedEventArgs e)
        {
                m_bInFirstPage = 2;
                InitialSetup frm = new InitialSetup();
                string sUserName = "";
                string domain = "";
                CLoginUserUtilities CPP = new CLoginUserUtilities();
                CPP.GetSessionUser(ref sUserName, ref domain);
                Int32[] iFinger;
                Int32 iCnt;
                // IsEnrolledUser fills iFinger and iCnt; only iCnt is used here, and a count of
                // zero ends the handler without touching the shell.
                ApplicationController.Current.EnrolledUser = frm.IsEnrolledUser(sUserName, domain, out iFinger, out iCnt);
                if (iCnt > 0)
                {
                    try
                    {
                        // A failure in Hide is only reported in a message box, so the verification
                        // check below still runs.
                        shell.Hide();
                    }
                    catch (Exception  ex)
                    {
                        MessageBox.Show (ex.ToString()); 
                    }
                    if (frm.IsUserVerified(sUserName, domain))
                    {
                        //Is enrolled and verified
                        try
                        {
                            shell.Show();
                            ApplicationController.Current.NavigateToTrueSuiteManager(5);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.ToString());
                        }
                    }
                    else
                    {
                        // An enrolled user who is not verified ends with the shell closed.
                        shell.Close();
                    }
                }
        }

        /// <summary>
        /// Runs on each sensor event while the control is loaded; a connect restores the note and
        /// Yes button and repeats the flash check, while a disconnect shows the disconnected text
        /// and hides Yes.
        /// </summary>
        void FindSensorControl_CheckSensorForFPR(bool IsSensorConnected)
        {
            if (IsSensorConnected)
            {
                TextNote.Text = Mui.GetString("IDS_FindSensorControl_TEXT_NOTE");
                this.button_Yes.Visibility = Visibility.Visible;

                CheckSensorFlash();
            }
            else
            {
                TextNote.Text= Mui.GetString("IDS_TS_SENSOR_UNCONNECT_LABEL");
                this.button_Yes.Visibility = Visibility.Hidden;               
            }
        }
        /// <summary>
        /// Prompts only when the property query returns true, the sensor is not frozen, status
        /// equals one of the two listed codes, and both logo flags are set; any other combination
        /// returns without a dialog. Recovery runs only if the user confirms.
        /// </summary>
        private void CheckSensorFlash()
        {
            bool bfreeze = false;
            bool bReConnect = false;
            int status = 0;
            bool bTpsensorLogoFound = false;
            bool bAppLicationLogoFound = false;
            
            if (TrueSuite.OAE.Stub.COAEStub.GetInstance().GetSensorAllProperty(ref bfreeze, ref bReConnect, ref status,
                    ref bTpsensorLogoFound, ref bAppLicationLogoFound) && !bfreeze)
            {
                if (status == 9552 || status == 5632)
                {
                    if (bTpsensorLogoFound)
                    {
                        if (bAppLicationLogoFound)
                        {
                            TrueSuiteMessageBox MessageBox = new TrueSuiteMessageBox();
                            
                            bool bConfirm = MessageBox.ShowMyDialog(Mui.GetString("IDS_TS_SENSOR_FLASHING_BOX"), 1);
                            if (bConfirm)
                            {
                                TrueSuite.OAE.Stub.COAEStub.GetInstance().RecoverySensorFlash();
                            }
                        }
                    }
                }
            }
        }
    }
}
