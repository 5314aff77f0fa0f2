/*
 * Shows a hand of ten finger controls, marks the fingers the session user has already enrolled,
 * and starts enrollment when an unenrolled finger is clicked. Each finger control gets a fixed
 * number from 1 to 10. That number is passed to the application controller's BeginEnrollment and
 * matched by the switch-based setters. Each finger button carries an integer enroll status: 0
 * accepts clicks, 1 marks the one pending finger, and 2 marks an enrolled finger. A separate
 * FingerEnroll flag marks enrolled fingers. The enrolled-finger list is read for the session user
 * at construction, when the sensor reports a connection, and whenever the control becomes visible.
 */
#region

using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using NLog;
using TrueSuite.AUTH;
using TrueSuite.OAE.Stub;
using TrueSuite.SharedResources;
using TrueSuite.TBAUtilities;

#endregion

namespace TrueSuite.FPR
{
    /// <summary>
    ///     Interaction logic for HandControl.xaml
    /// </summary>
    public partial class HandControl : UserControl
    {
        /// <summary>
        /// Set only by the constructor that takes a controller; it stays null when the
        /// parameterless constructor is used.
        /// </summary>
        private IApplicationController controller;

        /// <summary>
        /// Null when GetLogger throws, so every log call in this class is guarded by a null check.
        /// </summary>
        private Logger m_objLogger;

        /// <summary>
        /// Builds the full interactive hand: localized text and tooltips, finger numbers, click and
        /// sensor wiring on load, and an initial highlight of the session user's enrolled fingers.
        /// Each stage sits in its own try block, so a failure while loading strings does not stop
        /// the wiring, and an exception in the last block is logged rather than thrown.
        /// </summary>
        public HandControl()
        {
            // Must run first, because Finger1 to Finger10 and LayoutRoot are null until the XAML
            // has been loaded.
            InitializeComponent();
            try
            {
                m_objLogger = LogManager.GetLogger("TrueSuite.FPR.log");
            }
            catch (Exception)
            {
                m_objLogger = null;
            }

            try
            {
                // Fills localized text into the layout. Any exception here or in the tooltip lines
                // below is caught and ignored, so construction goes on.
                ProjectGlobal.LoadStrings(LayoutRoot);

                Finger1.ToolTip = Mui.GetString(258);
                Finger2.ToolTip = Mui.GetString(254);
                Finger3.ToolTip = Mui.GetString(255);
                Finger4.ToolTip = Mui.GetString(257);
                Finger5.ToolTip = Mui.GetString(256);
                Finger6.ToolTip = Mui.GetString(347);
                Finger7.ToolTip = Mui.GetString(343);
                Finger8.ToolTip = Mui.GetString(344);
                Finger9.ToolTip = Mui.GetString(346);
                Finger10.ToolTip = Mui.GetString(345);
            }
            catch (Exception)
            {
            }
            try
            {
                // Finger numbers must be set before any click can reach BeginEnrollment, which
                // receives FingerType.
                SetFingerTypeProperty();

                // Each Loaded adds one click subscription per finger and each Unloaded removes
                // one. Repeated load and unload cycles therefore do not stack handlers, as long as
                // the two lists stay in step.
                Loaded += (d, e) =>
                {
                    Finger1.lstEnrolledFinger.Click += lstEnrolledFinger1_Click;
                    Finger2.lstEnrolledFinger.Click += lstEnrolledFinger2_Click;
                    Finger3.lstEnrolledFinger.Click += lstEnrolledFinger3_Click;
                    Finger4.lstEnrolledFinger.Click += lstEnrolledFinger4_Click;
                    Finger5.lstEnrolledFinger.Click += lstEnrolledFinger5_Click;
                    Finger6.lstEnrolledFinger.Click += lstEnrolledFinger6_Click;
                    Finger7.lstEnrolledFinger.Click += lstEnrolledFinger7_Click;
                    Finger8.lstEnrolledFinger.Click += lstEnrolledFinger8_Click;
                    Finger9.lstEnrolledFinger.Click += lstEnrolledFinger9_Click;
                    Finger10.lstEnrolledFinger.Click += lstEnrolledFinger10_Click;


                    GC.Collect();

                    // The authentication module is a single shared instance, so its event holds a
                    // delegate to this control until the matching removal in Unloaded.
                    // ListenSensorEvent is switched on here and off again in Unloaded.
                    CAuthenticationModule.GetInstance().CheckSensorForFPR += HandControl_CheckSensorForFPR;
                    CAuthenticationModule.GetInstance().ListenSensorEvent(true);
                };

                Unloaded += (d, e) =>
                {
                    Finger1.lstEnrolledFinger.Click -= lstEnrolledFinger1_Click;
                    Finger2.lstEnrolledFinger.Click -= lstEnrolledFinger2_Click;
                    Finger3.lstEnrolledFinger.Click -= lstEnrolledFinger3_Click;
                    Finger4.lstEnrolledFinger.Click -= lstEnrolledFinger4_Click;
                    Finger5.lstEnrolledFinger.Click -= lstEnrolledFinger5_Click;
                    Finger6.lstEnrolledFinger.Click -= lstEnrolledFinger6_Click;
                    Finger7.lstEnrolledFinger.Click -= lstEnrolledFinger7_Click;
                    Finger8.lstEnrolledFinger.Click -= lstEnrolledFinger8_Click;
                    Finger9.lstEnrolledFinger.Click -= lstEnrolledFinger9_Click;
                    Finger10.lstEnrolledFinger.Click -= lstEnrolledFinger10_Click;

                    // Must mirror Loaded. Removing the delegate lets the shared instance drop its
                    // reference to this control.
                    CAuthenticationModule.GetInstance().CheckSensorForFPR -= HandControl_CheckSensorForFPR;
                    CAuthenticationModule.GetInstance().ListenSensorEvent(false);

                    GC.Collect();
                };
                // Same enrollment query as in HandControl_CheckSensorForFPR and
                // StackPanel_IsVisibleChanged. A change to how enrolled fingers are read must be
                // made in all three places.
                var objInitialSetup = new InitialSetup();
                int[] lstEnrolledFinger;
                var intEnrolledFingerCount = 0;
                var user = new CLoginUserUtilities();
                var strDomain = "";
                var strUser = "";
                // GetSessionUser fills domain and user through ref parameters; the empty strings
                // are only the initial values that ref requires.
                user.GetSessionUser(ref strDomain, ref strUser);
                // The returned enrolled/not-enrolled result is stored on the application
                // controller for use elsewhere. The out array holds the enrolled finger numbers,
                // and the count is only logged here.
                ApplicationController.Current.EnrolledUser = objInitialSetup.IsEnrolledUser(strDomain, strUser,
                    out lstEnrolledFinger, out intEnrolledFingerCount);
                if (m_objLogger != null)
                    m_objLogger.Trace("intEnrolledFingerCount = " + intEnrolledFingerCount);

                // A null array would make the foreach in SetEnrollPropertyAndHighlight throw; in
                // this constructor the catch below logs it.
                HighlightFingerForEnrolledFinger(lstEnrolledFinger, intEnrolledFingerCount);
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Handles sensor notifications while the control is loaded. On connect it checks the
        /// sensor flash, then re-reads the enrolled fingers and redraws the hand. On disconnect it
        /// clears every FingerEnroll flag but leaves the button enroll statuses as they are.
        /// </summary>
        private void HandControl_CheckSensorForFPR(bool IsSensorConnected)
        {
            if (IsSensorConnected)
            {
                // Called before the enrollment query, so any recovery prompt appears before the
                // hand is redrawn.
                CheckSensorFlash();

                var objInitialSetup = new InitialSetup();
                int[] lstEnrolledFinger;
                var intEnrolledFingerCount = 0;
                var user = new CLoginUserUtilities();
                var strDomain = "";
                var strUser = "";
                user.GetSessionUser(ref strDomain, ref strUser);

                // Refreshes the application-wide EnrolledUser value as well as the highlight.
                ApplicationController.Current.EnrolledUser = objInitialSetup.IsEnrolledUser(strDomain, strUser,
                    out lstEnrolledFinger, out intEnrolledFingerCount);
                if (m_objLogger != null)
                    m_objLogger.Trace("intEnrolledFingerCount = " + intEnrolledFingerCount);

                HighlightFingerForEnrolledFinger(lstEnrolledFinger, intEnrolledFingerCount);
            }
            else
            {
                // Clears only the highlight flags; there is no enrollment list to show while the
                // sensor is away.
                InitializeFingerEnrollProperty();
            }
        }

        /// <summary>
        /// Finger1's click starts enrollment only when its status is 0. A status of 1 (already
        /// pending) or 2 (enrolled) makes the click do nothing. Setting 1 marks this finger
        /// pending, and ResetEnrollStatus then returns any other pending finger to 0.
        /// </summary>
        public void lstEnrolledFinger1_Click(object sender, RoutedEventArgs e)
        {
            // Checked first, so with no sensor the click neither logs nor changes any status.
            if (!InitialSetup.SensorConnected()) return;
            if (m_objLogger != null)
                m_objLogger.Trace("entering lstEnrolledFinger1_Click()");
            if (FingerProperty.GetEnrollStatus(Finger1.lstEnrolledFinger) == 0)
            {
                FingerProperty.SetEnrollStatus(Finger1.lstEnrolledFinger, 1);
                ResetEnrollStatus("Finger1");

                // BeginEnrollment receives 1, the number SetFingerTypeProperty gave Finger1. Focus
                // moves to the finger control only when the call returns true.
                if (ApplicationController.Current.BeginEnrollment(Finger1.FingerType))
                {
                    Finger1.Focus();
                }
            }

            if (m_objLogger != null)
                m_objLogger.Trace("exiting lstEnrolledFinger1_Click()");
        }

        /// <summary>
        /// Same flow as lstEnrolledFinger1_Click, applied to Finger2, which carries FingerType 2.
        /// </summary>
        public void lstEnrolledFinger2_Click(object sender, RoutedEventArgs e)
        {
            if (!InitialSetup.SensorConnected()) return;
            if (m_objLogger != null)
                m_objLogger.Trace("entering lstEnrolledFinger2_Click()");
            if (FingerProperty.GetEnrollStatus(Finger2.lstEnrolledFinger) == 0)
            {
                FingerProperty.SetEnrollStatus(Finger2.lstEnrolledFinger, 1);
                ResetEnrollStatus("Finger2");

                if (ApplicationController.Current.BeginEnrollment(Finger2.FingerType))
                {
                    Finger2.Focus();
                }
            }

            if (m_objLogger != null)
                m_objLogger.Trace("exiting lstEnrolledFinger2_Click()");
        }

        /// <summary>
        /// Same flow as lstEnrolledFinger1_Click, applied to Finger3, which carries FingerType 3.
        /// </summary>
        public void lstEnrolledFinger3_Click(object sender, RoutedEventArgs e)
        {
            if (!InitialSetup.SensorConnected()) return;
            if (m_objLogger != null)
                m_objLogger.Trace("entering lstEnrolledFinger3_Click()");
            if (FingerProperty.GetEnrollStatus(Finger3.lstEnrolledFinger) == 0)
            {
                FingerProperty.SetEnrollStatus(Finger3.lstEnrolledFinger, 1);
                ResetEnrollStatus("Finger3");

                if (ApplicationController.Current.BeginEnrollment(Finger3.FingerType))
                {
                    Finger3.Focus();
                }
            }

            if (m_objLogger != null)
                m_objLogger.Trace("exiting lstEnrolledFinger3_Click()");
        }

        /// <summary>
        /// Same flow as lstEnrolledFinger1_Click, applied to Finger4, which carries FingerType 4.
        /// </summary>
        public void lstEnrolledFinger4_Click(object sender, RoutedEventArgs e)
        {
            if (!InitialSetup.SensorConnected()) return;
            if (m_objLogger != null)
                m_objLogger.Trace("entering lstEnrolledFinger4_Click()");
            if (FingerProperty.GetEnrollStatus(Finger4.lstEnrolledFinger) == 0)
            {
                FingerProperty.SetEnrollStatus(Finger4.lstEnrolledFinger, 1);
                ResetEnrollStatus("Finger4");

                if (ApplicationController.Current.BeginEnrollment(Finger4.FingerType))
                {
                    Finger4.Focus();
                }
            }

            if (m_objLogger != null)
                m_objLogger.Trace("exiting lstEnrolledFinger4_Click()");
        }

        /// <summary>
        /// Same flow as lstEnrolledFinger1_Click, applied to Finger5, which carries FingerType 5.
        /// </summary>
        public void lstEnrolledFinger5_Click(object sender, RoutedEventArgs e)
        {
            if (!InitialSetup.SensorConnected()) return;
            if (m_objLogger != null)
                m_objLogger.Trace("entering lstEnrolledFinger5_Click()");
            if (FingerProperty.GetEnrollStatus(Finger5.lstEnrolledFinger) == 0)
            {
                FingerProperty.SetEnrollStatus(Finger5.lstEnrolledFinger, 1);
                ResetEnrollStatus("Finger5");

                if (ApplicationController.Current.BeginEnrollment(Finger5.FingerType))
                {
                    Finger5.Focus();
                }
            }

            if (m_objLogger != null)
                m_objLogger.Trace("exiting lstEnrolledFinger5_Click()");
        }

        /// <summary>
        /// Same flow as lstEnrolledFinger1_Click, applied to Finger6, which carries FingerType 6.
        /// </summary>
        public void lstEnrolledFinger6_Click(object sender, RoutedEventArgs e)
        {
            if (!InitialSetup.SensorConnected()) return;
            if (m_objLogger != null)
                m_objLogger.Trace("entering lstEnrolledFinger6_Click()");
            if (FingerProperty.GetEnrollStatus(Finger6.lstEnrolledFinger) == 0)
            {
                FingerProperty.SetEnrollStatus(Finger6.lstEnrolledFinger, 1);
                ResetEnrollStatus("Finger6");

                if (ApplicationController.Current.BeginEnrollment(Finger6.FingerType))
                {
                    Finger6.Focus();
                }
            }

            if (m_objLogger != null)
                m_objLogger.Trace("exiting lstEnrolledFinger6_Click()");
        }

        /// <summary>
        /// Same flow as lstEnrolledFinger1_Click, applied to Finger7, which carries FingerType 7.
        /// </summary>
        public void lstEnrolledFinger7_Click(object sender, RoutedEventArgs e)
        {
            if (!InitialSetup.SensorConnected()) return;
            if (m_objLogger != null)
                m_objLogger.Trace("entering lstEnrolledFinger7_Click()");
            if (FingerProperty.GetEnrollStatus(Finger7.lstEnrolledFinger) == 0)
            {
                FingerProperty.SetEnrollStatus(Finger7.lstEnrolledFinger, 1);
                ResetEnrollStatus("Finger7");

                if (ApplicationController.Current.BeginEnrollment(Finger7.FingerType))
                {
                    Finger7.Focus();
                }
            }

            if (m_objLogger != null)
                m_objLogger.Trace("exiting lstEnrolledFinger7_Click()");
        }

        /// <summary>
        /// Same flow as lstEnrolledFinger1_Click, applied to Finger8, which carries FingerType 8.
        /// </summary>
        public void lstEnrolledFinger8_Click(object sender, RoutedEventArgs e)
        {
            if (!InitialSetup.SensorConnected()) return;
            if (m_objLogger != null)
                m_objLogger.Trace("entering lstEnrolledFinger8_Click()");
            if (FingerProperty.GetEnrollStatus(Finger8.lstEnrolledFinger) == 0)
            {
                FingerProperty.SetEnrollStatus(Finger8.lstEnrolledFinger, 1);
                ResetEnrollStatus("Finger8");

                if (ApplicationController.Current.BeginEnrollment(Finger8.FingerType))
                {
                    Finger8.Focus();
                }
            }

            if (m_objLogger != null)
                m_objLogger.Trace("exiting lstEnrolledFinger8_Click()");
        }

        /// <summary>
        /// Same flow as lstEnrolledFinger1_Click, applied to Finger9, which carries FingerType 9.
        /// </summary>
        public void lstEnrolledFinger9_Click(object sender, RoutedEventArgs e)
        {
            if (!InitialSetup.SensorConnected()) return;
            if (m_objLogger != null)
                m_objLogger.Trace("entering lstEnrolledFinger9_Click()");
            if (FingerProperty.GetEnrollStatus(Finger9.lstEnrolledFinger) == 0)
            {
                FingerProperty.SetEnrollStatus(Finger9.lstEnrolledFinger, 1);
                ResetEnrollStatus("Finger9");

                if (ApplicationController.Current.BeginEnrollment(Finger9.FingerType))
                {
                    Finger9.Focus();
                }
            }

            if (m_objLogger != null)
                m_objLogger.Trace("exiting lstEnrolledFinger9_Click()");
        }

        /// <summary>
        /// Same flow as lstEnrolledFinger1_Click, applied to Finger10, which carries FingerType 10.
        /// </summary>
        public void lstEnrolledFinger10_Click(object sender, RoutedEventArgs e)
        {
            if (!InitialSetup.SensorConnected()) return;
            if (m_objLogger != null)
                m_objLogger.Trace("entering lstEnrolledFinger10_Click()");
            if (FingerProperty.GetEnrollStatus(Finger10.lstEnrolledFinger) == 0)
            {
                FingerProperty.SetEnrollStatus(Finger10.lstEnrolledFinger, 1);
                ResetEnrollStatus("Finger10");

                if (ApplicationController.Current.BeginEnrollment(Finger10.FingerType))
                {
                    Finger10.Focus();
                }
            }

            if (m_objLogger != null)
                m_objLogger.Trace("exiting lstEnrolledFinger10_Click()");
        }

        /// <summary>
        /// Keeps at most one finger pending. Every finger other than the named one whose status is
        /// 1 goes back to 0, while statuses 0 and 2 are left alone. Example: clicking Finger3 while
        /// Finger5 is at 1 and Finger1 is at 2 leaves Finger5 at 0, Finger1 at 2 and Finger3 at 1.
        /// Names are compared as whole strings, so Finger1 never matches Finger10. A name outside
        /// Finger1 to Finger10 resets every pending finger.
        /// </summary>
        private void ResetEnrollStatus(string strFingerName)
        {
            if ("Finger1" != strFingerName && FingerProperty.GetEnrollStatus(Finger1.lstEnrolledFinger) == 1)
                FingerProperty.SetEnrollStatus(Finger1.lstEnrolledFinger, 0);
            if ("Finger2" != strFingerName && FingerProperty.GetEnrollStatus(Finger2.lstEnrolledFinger) == 1)
                FingerProperty.SetEnrollStatus(Finger2.lstEnrolledFinger, 0);
            if ("Finger3" != strFingerName && FingerProperty.GetEnrollStatus(Finger3.lstEnrolledFinger) == 1)
                FingerProperty.SetEnrollStatus(Finger3.lstEnrolledFinger, 0);
            if ("Finger4" != strFingerName && FingerProperty.GetEnrollStatus(Finger4.lstEnrolledFinger) == 1)
                FingerProperty.SetEnrollStatus(Finger4.lstEnrolledFinger, 0);
            if ("Finger5" != strFingerName && FingerProperty.GetEnrollStatus(Finger5.lstEnrolledFinger) == 1)
                FingerProperty.SetEnrollStatus(Finger5.lstEnrolledFinger, 0);
            if ("Finger6" != strFingerName && FingerProperty.GetEnrollStatus(Finger6.lstEnrolledFinger) == 1)
                FingerProperty.SetEnrollStatus(Finger6.lstEnrolledFinger, 0);
            if ("Finger7" != strFingerName && FingerProperty.GetEnrollStatus(Finger7.lstEnrolledFinger) == 1)
                FingerProperty.SetEnrollStatus(Finger7.lstEnrolledFinger, 0);
            if ("Finger8" != strFingerName && FingerProperty.GetEnrollStatus(Finger8.lstEnrolledFinger) == 1)
                FingerProperty.SetEnrollStatus(Finger8.lstEnrolledFinger, 0);
            if ("Finger9" != strFingerName && FingerProperty.GetEnrollStatus(Finger9.lstEnrolledFinger) == 1)
                FingerProperty.SetEnrollStatus(Finger9.lstEnrolledFinger, 0);
            if ("Finger10" != strFingerName && FingerProperty.GetEnrollStatus(Finger10.lstEnrolledFinger) == 1)
                FingerProperty.SetEnrollStatus(Finger10.lstEnrolledFinger, 0);
        }

        /// <summary>
        /// Offers a recovery only when all of these hold: the property query succeeds, the sensor
        /// is not flashed, the hardware id is one of the two listed values, the flash is secured,
        /// and the wrong-VID flag is set. Any other combination returns without showing anything.
        /// </summary>
        private void CheckSensorFlash()
        {
            // These are locals despite the m_ prefix. They are filled by reference in one call and
            // discarded when the method returns.
            var m_boolIsSensorFlashed = false;
            var m_boolIsFlashSecured = false;
            var m_intModuleHwid = 0;
            var m_boolIsFlashUpgradeMode = false;
            var m_boolIsFlashWrongVID = false;
            if (COAEStub.GetInstance().GetSensorAllProperty(ref m_boolIsSensorFlashed, ref m_boolIsFlashSecured,
                ref m_intModuleHwid, ref m_boolIsFlashUpgradeMode, ref m_boolIsFlashWrongVID))
                if (m_boolIsSensorFlashed == false)
                    if (m_intModuleHwid == 0x2580 || m_intModuleHwid == 0x1600) //our sensor HWID
                        if (m_boolIsFlashSecured)
                            if (m_boolIsFlashWrongVID)
                            {
                                var frmMsgbox = new TrueSuiteMessageBox();
                                // Recovery runs only if the dialog returns true; otherwise the
                                // sensor is left as it is.
                                if (frmMsgbox.ShowMyDialog(Mui.GetString(489), 1))
                                {
                                    COAEStub.GetInstance().RecoverySensorFlash();
                                }
                            }
        }


        /// <summary>
        /// Applies localized strings to LayoutRoot, the same call the parameterless constructor
        /// makes.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
           TBAUtilities.ProjectGlobal.LoadStrings(LayoutRoot);
        }

        /// <summary>
        /// Each time this control becomes visible, re-reads the session user's enrolled fingers and
        /// redraws the highlight. Becoming hidden does nothing.
        /// </summary>
        private void StackPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                // Same three steps as the constructor: read the session user, query the enrolled
                // fingers, then redraw.
                var objInitialSetup = new InitialSetup();
                int[] lstEnrolledFinger;
                var intEnrolledFingerCount = 0;
                var user = new CLoginUserUtilities();
                var strDomain = "";
                var strUser = "";
                user.GetSessionUser(ref strDomain, ref strUser);

                ApplicationController.Current.EnrolledUser = objInitialSetup.IsEnrolledUser(strDomain, strUser,
                    out lstEnrolledFinger, out intEnrolledFingerCount);
                if (m_objLogger != null)
                    m_objLogger.Trace("intEnrolledFingerCount = " + intEnrolledFingerCount);

                HighlightFingerForEnrolledFinger(lstEnrolledFinger, intEnrolledFingerCount);
            }
        }
        /// <summary>
        /// Sets finger numbers and refreshes two data providers on each load. Unlike the
        /// parameterless constructor, it does not load strings, wire finger clicks, listen for
        /// sensor events or read enrolled fingers.
        /// </summary>
        public HandControl(IApplicationController controller)
        {
            InitializeComponent();
            try
            {
                m_objLogger = LogManager.GetLogger("TrueSuite.FPR.log");
            }
            catch (Exception)
            {
                m_objLogger = null;
            }

            this.controller = controller;

            SetFingerTypeProperty();

            // FindResource throws if the key is missing, so lstFeaturesStatus must be defined in
            // this control's resources or higher up. It is looked up once here, while PwdProtected
            // is looked up on every load.
            var objObjectDataProvider =                (ObjectDataProvider) FindResource("lstFeaturesStatus");
            Loaded += (d, e) =>
            {
                // Refresh makes each ObjectDataProvider query its source again, so bound values
                // are current each time the control is loaded.
                objObjectDataProvider.Refresh();

                    var PwdProtected = (ObjectDataProvider) FindResource("PwdProtected");
                    PwdProtected.Refresh();
            };
            Unloaded += (d, e) =>
            {
                UpdateData();
                GC.Collect();
            };
        }

        public void UpdateData()
        {
        }

        /// <summary>
        /// Numbers Finger1 to Finger10 as 1 to 10. These values are what BeginEnrollment receives
        /// and what the switch cases in SetEnrollPropertyAndHighlight, SetFingerEnrolled and
        /// SetFingerUnEnrolledStatus match, so all of them must stay in step.
        /// </summary>
        private void SetFingerTypeProperty()
        {
            if (m_objLogger != null)
                m_objLogger.Trace("entering");
            Finger1.FingerType = 1;
            Finger2.FingerType = 2;
            Finger3.FingerType = 3;
            Finger4.FingerType = 4;
            Finger5.FingerType = 5;
            Finger6.FingerType = 6;
            Finger7.FingerType = 7;
            Finger8.FingerType = 8;
            Finger9.FingerType = 9;
            Finger10.FingerType = 10;
            if (m_objLogger != null)
                m_objLogger.Trace("exiting");
        }


        /// <summary>
        /// Sets FingerEnroll to true for each listed number from 1 to 10. Other numbers fall to
        /// default and are ignored, and a duplicate just sets the same flag again. It never clears
        /// a flag, so callers clear first. Example: {2, 7} turns on Finger2 and Finger7 and leaves
        /// the rest as they were.
        /// </summary>
        private void SetEnrollPropertyAndHighlight(int[] lstEnrolledFinger)
        {
            if (m_objLogger != null)
                m_objLogger.Trace("entering");
            foreach (var fnum in lstEnrolledFinger)
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Inside" + fnum);
                switch (fnum)
                {
                    case 1:
                        Finger1.FingerEnroll = true;
                        break;
                    case 2:
                        Finger2.FingerEnroll = true;
                        break;
                    case 3:
                        Finger3.FingerEnroll = true;
                        break;
                    case 4:
                        Finger4.FingerEnroll = true;
                        break;
                    case 5:
                        Finger5.FingerEnroll = true;
                        break;
                    case 6:
                        Finger6.FingerEnroll = true;
                        break;
                    case 7:
                        Finger7.FingerEnroll = true;
                        break;
                    case 8:
                        Finger8.FingerEnroll = true;
                        break;
                    case 9:
                        Finger9.FingerEnroll = true;
                        break;
                    case 10:
                        Finger10.FingerEnroll = true;
                        break;
                    default:
                        break;
                }
            }
            if (m_objLogger != null)
                m_objLogger.Trace("exiting");
        }

        /// <summary>
        /// Clears the FingerEnroll flag on all ten fingers; the enroll status on each button is not
        /// touched.
        /// </summary>
        private void InitializeFingerEnrollProperty()
        {
            if (m_objLogger != null)
                m_objLogger.Trace("entering");
            Finger1.FingerEnroll = false;
            Finger2.FingerEnroll = false;
            Finger3.FingerEnroll = false;
            Finger4.FingerEnroll = false;
            Finger5.FingerEnroll = false;
            Finger6.FingerEnroll = false;
            Finger7.FingerEnroll = false;
            Finger8.FingerEnroll = false;
            Finger9.FingerEnroll = false;
            Finger10.FingerEnroll = false;
            if (m_objLogger != null)
                m_objLogger.Trace("exiting");
        }

        /// <summary>
        /// Redraws from scratch. Clearing all flags first means a finger missing from the new list
        /// loses its mark. Example: showing {1, 3} and then {3} leaves only Finger3 set.
        /// </summary>
        public void HighlightFingerForEnrolledFinger(int[] lstEnrolledFinger, int intEnrolledFingerCount)
        {
            if (m_objLogger != null)
                m_objLogger.Trace("entering");
            InitializeFingerEnrollProperty();

            SetEnrollPropertyAndHighlight(lstEnrolledFinger);

            if (m_objLogger != null)
                m_objLogger.Trace("exiting");
        }

        /// <summary>
        /// Marks one finger as enrolled in both ways: FingerEnroll becomes true and the status
        /// becomes 2. Status 2 makes that finger's click handler do nothing and keeps
        /// ResetEnrollStatus from touching it. Numbers outside 1 to 10 change nothing.
        /// </summary>
        public void SetFingerEnrolled(int EnrolledFinger)
        {
            switch (EnrolledFinger)
            {
                case 1:
                    Finger1.FingerEnroll = true;
                    FingerProperty.SetEnrollStatus(Finger1.lstEnrolledFinger, 2);
                    break;
                case 2:
                    Finger2.FingerEnroll = true;
                    FingerProperty.SetEnrollStatus(Finger2.lstEnrolledFinger, 2);
                    break;
                case 3:
                    Finger3.FingerEnroll = true;
                    FingerProperty.SetEnrollStatus(Finger3.lstEnrolledFinger, 2);
                    break;
                case 4:
                    Finger4.FingerEnroll = true;
                    FingerProperty.SetEnrollStatus(Finger4.lstEnrolledFinger, 2);
                    break;
                case 5:
                    Finger5.FingerEnroll = true;
                    FingerProperty.SetEnrollStatus(Finger5.lstEnrolledFinger, 2);
                    break;
                case 6:
                    Finger6.FingerEnroll = true;
                    FingerProperty.SetEnrollStatus(Finger6.lstEnrolledFinger, 2);
                    break;
                case 7:
                    Finger7.FingerEnroll = true;
                    FingerProperty.SetEnrollStatus(Finger7.lstEnrolledFinger, 2);
                    break;
                case 8:
                    Finger8.FingerEnroll = true;
                    FingerProperty.SetEnrollStatus(Finger8.lstEnrolledFinger, 2);
                    break;
                case 9:
                    Finger9.FingerEnroll = true;
                    FingerProperty.SetEnrollStatus(Finger9.lstEnrolledFinger, 2);
                    break;
                case 10:
                    Finger10.FingerEnroll = true;
                    FingerProperty.SetEnrollStatus(Finger10.lstEnrolledFinger, 2);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns only the status to 0, so the finger accepts clicks again. FingerEnroll is left
        /// as it is, so the mark stays until HighlightFingerForEnrolledFinger or
        /// InitializeFingerEnrollProperty runs. Numbers outside 1 to 10 change nothing.
        /// </summary>
        public void SetFingerUnEnrolledStatus(int EnrolledFinger)
        {
            switch (EnrolledFinger)
            {
                case 1:
                    FingerProperty.SetEnrollStatus(Finger1.lstEnrolledFinger, 0);
                    break;
                case 2:
                    FingerProperty.SetEnrollStatus(Finger2.lstEnrolledFinger, 0);
                    break;
                case 3:
                    FingerProperty.SetEnrollStatus(Finger3.lstEnrolledFinger, 0);
                    break;
                case 4:
                    FingerProperty.SetEnrollStatus(Finger4.lstEnrolledFinger, 0);
                    break;
                case 5:
                    FingerProperty.SetEnrollStatus(Finger5.lstEnrolledFinger, 0);
                    break;
                case 6:
                    FingerProperty.SetEnrollStatus(Finger6.lstEnrolledFinger, 0);
                    break;
                case 7:
                    FingerProperty.SetEnrollStatus(Finger7.lstEnrolledFinger, 0);
                    break;
                case 8:
                    FingerProperty.SetEnrollStatus(Finger8.lstEnrolledFinger, 0);
                    break;
                case 9:
                    FingerProperty.SetEnrollStatus(Finger9.lstEnrolledFinger, 0);
                    break;
                case 10:
                    FingerProperty.SetEnrollStatus(Finger10.lstEnrolledFinger, 0);
                    break;
                default:
                    break;
            }
        }

        
    }
}
