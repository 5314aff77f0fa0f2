/*
 * Backs a WPF settings panel for the screen saver, Windows fingerprint logon, pre-boot
 * authentication with single swipe, application auto-lock, swipe lockout and password recovery.
 * The constructor attaches Checked, Unchecked and ValueChanged handlers first. On each Loaded
 * event the panel reads a snapshot from Administration and CSSSettingsManager and assigns it to
 * the controls. Any assignment that changes a control's state runs its handler, which writes the
 * value back to the OAE stub, the registry, the static AutoLock.m_settings or the screen saver
 * manager. Each handler catches its own exceptions, so a failed store call does not undo the new
 * state of the box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using NLog;
using TrueSuite.WLO;
using TrueSuite.WDS;
using TrueSuite.OAE;
using TrueSuite.TBAUtilities;
using TrueSuite.SharedResources;
using TrueSuite.OAE.Domain;
using TrueSuite.OAE.Stub;
using System.Diagnostics;
using Microsoft.Win32;
using TrueSuite.ENRL;
using TrueSuite.EDS;
using TrueSuite.FPL;
using TrueSuite.ProfileManagement;

namespace TrueSuite.FPR
{
    public partial class CorporateAdministration : System.Windows.Controls.UserControl
    {

        //Variables

        public ApplicationShell shell;
        /// <summary>
        /// Stays null when LogManager throws in the constructor, which is why every use below is
        /// guarded by a null check.
        /// </summary>
        private NLog.Logger m_objLogger;
        /// <summary>
        /// Loaded can fire again each time the control re-enters the visual tree. This flag makes
        /// the U2F grid-row removal happen once; without it, each later load would remove two more
        /// rows.
        /// </summary>
        private bool m_bU2FRowsRemoved = false;

        //Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public CorporateAdministration()
        {
            //set up logging
            try
            {
                // Logging is optional. If the logger cannot be created, the control still builds
                // and runs without traces.
                m_objLogger = LogManager.GetLogger("TrueSuite.FPR.log");                
            }
            catch (Exception Ex)
            {
                m_objLogger = null;
            }
            if (m_objLogger != null)
            {
                m_objLogger.Trace("Entering");
            }


            // Must run before the string and handler setup below, because those steps use the
            // named XAML elements it creates.
            InitializeComponent();
            try
            {
                // Loads the bulk strings for the layout, then sets the text of specific controls
                // by numeric string id. Any failure is swallowed, so the control keeps whatever
                // text it already had and construction goes on.
                ProjectGlobal.LoadStrings(LayoutRoot);
                Mui.SetString(this.m_AdministrationPanelActiveUser, 134);
                Mui.SetString(this.m_AdministrationPanelPersonalizationSettings, 310);
                Mui.SetString(this.chkscreenSaver, 352);
                Mui.SetString(this.LabelWait, 485);
                Mui.SetString(this.Labelminutes, 288);
                Mui.SetString(this.Labelresume, 302);
                Mui.SetString(this.m_TS_SECURITY_SETTING, 561);
                Mui.SetString(this.chkPreBoot, 474);
                Mui.SetString(this.chkSingleSwipe, 389);
                Mui.SetString(this.WindowsLogin, 498);
                Mui.SetString(this.chkSingleSwipe, 389);
                Mui.SetString(this.LabelSwipLock, 473);
                Mui.SetString(this.LabelSwipLockAttempts, 128);
                Mui.SetString(this.LabelSwipLockTime, 437);
                Mui.SetString(this.LabelSwipLockTimeTicks, 121);
                Mui.SetString(this.LabelLockApp, 264);
                Mui.SetString(this.LabelLockApp, 264);
                Mui.SetString(this.LabelLockAppTime, 122);
                Mui.SetString(this.chkAllowPWDRecovery, 142);

                Mui.SetString(this.txtRequireFingerprintLogOn, 339);
            }
            catch (Exception ex){}

            // Handlers are attached here, before Loaded, so that the value assignments in
            // CorporateAdministrationLoaded fire them and push the loaded state through the same
            // paths the user's clicks take.
            this.chkscreenSaver.Checked += new System.Windows.RoutedEventHandler(chkscreenSaver_Checked);
            this.chkscreenSaver.Unchecked += new System.Windows.RoutedEventHandler(chkscreenSaver_UnChecked);
            this.sbSCreenSaver.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sbSCreenSaver_ValueChanged);
            this.chkresume.Checked += new System.Windows.RoutedEventHandler(chkresume_Checked);
            this.chkresume.Unchecked += new System.Windows.RoutedEventHandler(chkresume_UnChecked);
            this.WindowsLogin.Checked += new System.Windows.RoutedEventHandler(chkWinLogIn_Checked);
            this.WindowsLogin.Unchecked += new System.Windows.RoutedEventHandler(chkWinLogIn_UnChecked);
            this.chkRequireFingerprintLogOn.Checked += new System.Windows.RoutedEventHandler(chkRequireFPToLogon_Checked);
            this.chkRequireFingerprintLogOn.Unchecked += new System.Windows.RoutedEventHandler(chkRequireFPToLogon_UnChecked);
            this.chkPreBoot.Checked += new System.Windows.RoutedEventHandler(chkPreBoot_Checked);
            this.chkPreBoot.Unchecked += new System.Windows.RoutedEventHandler(chkPreBoot_UnChecked);
            this.chkSingleSwipe.Checked += new System.Windows.RoutedEventHandler(chkSingleSwipe_Checked);
            this.chkSingleSwipe.Unchecked += new System.Windows.RoutedEventHandler(chkSingleSwipe_UnChecked);
            this.chkLockApp.Checked += new System.Windows.RoutedEventHandler(chkLockApp_Checked);
            this.chkLockApp.Unchecked += new System.Windows.RoutedEventHandler(chkLockApp_UnChecked);
            this.chkSwipLock.Checked += new System.Windows.RoutedEventHandler(chkSwipLock_Checked);
            this.chkSwipLock.Unchecked += new System.Windows.RoutedEventHandler(chkSwipLock_UnChecked);
            this.chkAllowPWDRecovery.Checked += new RoutedEventHandler(chkAllowPWDRecovery_Checked);
            this.chkAllowPWDRecovery.Unchecked += new RoutedEventHandler(chkAllowPWDRecovery_UnChecked);


            // The lambdas discard the event arguments. Both methods run on every Loaded and
            // Unloaded, not just the first.
            this.Loaded += (d, e) => { CorporateAdministrationLoaded(); };
            this.Unloaded += (d, e) => { CorporateAdministrationUnloaded(); };
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CorporateAdministration()
        {
            // Removing a newly built delegate works because C# delegate equality compares the
            // target and the method, so each -= matches the one added in the constructor. Any
            // exception is swallowed.
            try
            {
                this.chkscreenSaver.Checked -= new System.Windows.RoutedEventHandler(chkscreenSaver_Checked);
                this.chkscreenSaver.Unchecked -= new System.Windows.RoutedEventHandler(chkscreenSaver_UnChecked);
                this.sbSCreenSaver.ValueChanged -= new RoutedPropertyChangedEventHandler<double>(sbSCreenSaver_ValueChanged);
                this.chkresume.Checked -= new System.Windows.RoutedEventHandler(chkresume_Checked);
                this.chkresume.Unchecked -= new System.Windows.RoutedEventHandler(chkresume_UnChecked);
                this.WindowsLogin.Checked -= new System.Windows.RoutedEventHandler(chkWinLogIn_Checked);
                this.WindowsLogin.Unchecked -= new System.Windows.RoutedEventHandler(chkWinLogIn_UnChecked);
                this.chkRequireFingerprintLogOn.Checked -= new System.Windows.RoutedEventHandler(chkRequireFPToLogon_Checked);
                this.chkRequireFingerprintLogOn.Unchecked -= new System.Windows.RoutedEventHandler(chkRequireFPToLogon_UnChecked);
                this.chkPreBoot.Checked -= new System.Windows.RoutedEventHandler(chkPreBoot_Checked);
                this.chkPreBoot.Unchecked -= new System.Windows.RoutedEventHandler(chkPreBoot_UnChecked);
                this.chkSingleSwipe.Checked -= new System.Windows.RoutedEventHandler(chkSingleSwipe_Checked);
                this.chkSingleSwipe.Unchecked -= new System.Windows.RoutedEventHandler(chkSingleSwipe_UnChecked);
                this.chkLockApp.Checked -= new System.Windows.RoutedEventHandler(chkLockApp_Checked);
                this.chkLockApp.Unchecked -= new System.Windows.RoutedEventHandler(chkLockApp_UnChecked);
                this.chkSwipLock.Checked -= new System.Windows.RoutedEventHandler(chkSwipLock_Checked);
                this.chkSwipLock.Unchecked -= new System.Windows.RoutedEventHandler(chkSwipLock_UnChecked);
                this.chkAllowPWDRecovery.Checked -= new RoutedEventHandler(chkAllowPWDRecovery_Checked);
                this.chkAllowPWDRecovery.Unchecked -= new RoutedEventHandler(chkAllowPWDRecovery_UnChecked);
                
            }
            catch (Exception ex){}
        }

        #region Event Handlers
        /// <summary>
        /// Fills the panel from stored settings on each load. The order of the assignments matters,
        /// because each change of state runs a handler that writes back or enables other controls.
        /// </summary>
        private void CorporateAdministrationLoaded()
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Enter CorporateAdministrationLoaded()");
                }
                System.GC.Collect();
                TrueSuite.FPR.Administration administrationObj = new TrueSuite.FPR.Administration();
                TrueSuite.FPR.EnrolledUserData enrolledUserDataObj = new TrueSuite.FPR.EnrolledUserData();
                // The EnrolledUserData created on the line above is replaced by this result. All
                // the box states and slider values below come from it.
                enrolledUserDataObj = administrationObj.GetCorporateAdministrationPanelData();

                this.m_AdministrationData.Content = enrolledUserDataObj.UserName;

                // When this changes the box, chkscreenSaver_Checked or _UnChecked enables or
                // disables the timeout slider and the resume box and calls
                // ScreenSaver.SetScreenSaverActive.
                this.chkscreenSaver.IsChecked = enrolledUserDataObj.IsSSLActive;
                // Set after the screen saver box because the WindowsLogin handlers call
                // UpdateStatus, which reads chkscreenSaver.IsChecked. Unchecking also clears the
                // FUS flag for the current user and disables the require-fingerprint box.
                this.WindowsLogin.IsChecked = enrolledUserDataObj.IsFLOActive;
                this.chkAllowPWDRecovery.IsChecked = enrolledUserDataObj.IsPWDRecoveryActive;
                // Its handlers write RequireFPToLogon as the string TRUE or FALSE. Whether the box
                // is enabled follows WindowsLogin, which was set on the line before.
                this.chkRequireFingerprintLogOn.IsChecked = enrolledUserDataObj.IsRequireFingerprintLogOnActive;
                // Pre-boot is set before single swipe, because EnablePBA stores SSO as off; the
                // single swipe box then stores it on again when it was on.
                this.chkPreBoot.IsChecked = enrolledUserDataObj.IsPBAActive;
                // When pre-boot was turned off just above, its UnChecked handler already disabled
                // this box and cleared it. Assigning IsSSOActive here can then check it again
                // while it stays disabled.
                this.chkSingleSwipe.IsChecked = enrolledUserDataObj.IsSSOActive;
                // Each slider is set before its box, so the box's Checked handler puts the stored
                // values into AutoLock.m_settings, as the shell does at start.
                this.SliderLockApp.Value = enrolledUserDataObj.ValueLockAPPDuration;
                // On checking, this writes LockAPP=1, copies SliderLockApp.Value into
                // AutoLock.m_settings.Duration and restarts the timer.
                this.chkLockApp.IsChecked = enrolledUserDataObj.IsLockAPPActive;
                this.SliderSwipLock.Value = enrolledUserDataObj.ValueSwipLockMaxTrialTimes;
                this.SliderSwipLockTime.Value = enrolledUserDataObj.ValueSwipLockDuration;
                // chkSwipLock_Checked reads both sliders set just above. For example, 0 attempts
                // and 5 minutes give Number=1 and LockOut=300.
                this.chkSwipLock.IsChecked = enrolledUserDataObj.IsSwipLockActive;

                int timeout;
                bool IsScreenSaverSecure;
                // Reads the current timeout and secure-resume flag from the singleton settings
                // manager. These values are stored apart from the EnrolledUserData snapshot.
                CSSSettingsManager.GetInstance().GetSSTimeOutandIsSecure(out timeout, out IsScreenSaverSecure);

                // A WPF slider clamps the value to its Minimum and Maximum. If the value changes,
                // sbSCreenSaver_ValueChanged writes it back (truncated to int) with the current
                // secure flag.
                this.sbSCreenSaver.Value = timeout;
                // The resume handlers re-read the timeout and store it again with the new flag, so
                // setting this does not alter the timeout.
                this.chkresume.IsChecked = IsScreenSaverSecure;

                // Under the U2F SDK, two rows of the settings grid are dropped. The flag keeps
                // this to the first load of this instance.
                if (!m_bU2FRowsRemoved && COAEStub.GetInstance().GetSDKType() == eSDKType.SDK_U2F)
                {
                    // Row 3 is removed before row 2 so that index 2 still names the original row
                    // 2. In the other order, removing 2 first would shift original row 3 to index
                    // 2, and RemoveAt(3) would then drop original row 4.
                    this.m_SettingGrid.RowDefinitions.RemoveAt(3);
                    this.m_SettingGrid.RowDefinitions.RemoveAt(2);
                    m_bU2FRowsRemoved = true;
                }

                // The custom id picks what to hide. Cases 0, 2, 3 and every unlisted value hide
                // the password-recovery box. Case 1 hides the whole personalization expander and
                // keeps that box. Case 253 hides nothing.
                int customID = TrueSuite.TBAUtilities.InstallationUtilities.GetCustomID();

                switch( customID)
                {
                    case 0:
                        // Height 0 together with Collapsed takes the box out of layout. Its
                        // handlers stay attached but can no longer be reached from the UI.
                        this.chkAllowPWDRecovery.Height = 0;
                        chkAllowPWDRecovery.Resources.Clear();
                        chkAllowPWDRecovery.Visibility = System.Windows.Visibility.Collapsed;
                        System.GC.Collect();
                        break;
                    case 1:
                        // Collapsing the expander hides every control inside it. Their handlers
                        // and the values assigned above are left in place.
                        expPersonalizationSettings.Height = 0;
                        expPersonalizationSettings.Resources.Clear();
                        expPersonalizationSettings.Visibility = System.Windows.Visibility.Collapsed;
                        System.GC.Collect();
                        break;
                    case 2:
                        this.chkAllowPWDRecovery.Height = 0;
                        chkAllowPWDRecovery.Resources.Clear();
                        chkAllowPWDRecovery.Visibility = System.Windows.Visibility.Collapsed;
                        System.GC.Collect();
                        break;
                    case 3:
                        this.chkAllowPWDRecovery.Height = 0;
                        chkAllowPWDRecovery.Resources.Clear();
                        chkAllowPWDRecovery.Visibility = System.Windows.Visibility.Collapsed;
                        System.GC.Collect();
                        break;
                    case 253:
                        break;
                    default:
                        this.chkAllowPWDRecovery.Height = 0;
                        chkAllowPWDRecovery.Resources.Clear();
                        chkAllowPWDRecovery.Visibility = System.Windows.Visibility.Collapsed;
                        System.GC.Collect();
                        break;
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining assignments. Controls after the failing step
                // keep their earlier state, and only the error text is logged.
                if (m_objLogger != null)
                {
                    m_objLogger.Error(ex.ToString());
                }
            }
            finally
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Exit CorporateAdministrationLoaded()");
                }
            }
        }

        /// <summary>
        /// Only forces a collection and traces. Handlers stay attached, so a control shown again
        /// reuses them and re-runs CorporateAdministrationLoaded.
        /// </summary>
        private void CorporateAdministrationUnloaded()
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Enter CorporateAdministrationUnloaded()");
                }
                System.GC.Collect();

            }
            catch (Exception ex){}
            finally
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Exit CorporateAdministrationUnloaded()");
                }
            }
        }
       

        /// <summary>
        /// Enables the five controls that depend on the screen saver, then turns the screen saver
        /// on. The same path runs when CorporateAdministrationLoaded checks the box.
        /// </summary>
        private void chkscreenSaver_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                LabelWait.IsEnabled = true;
                sbSCreenSaver.IsEnabled = true;
                Labelminutes.IsEnabled = true;
                chkresume.IsEnabled = true;
                Labelresume.IsEnabled = true;

                ScreenSaver.SetScreenSaverActive(true);
            }
            catch (Exception ex){ }
        }

        /// <summary>
        /// The reverse of the Checked handler. The stored timeout and secure flag are not touched,
        /// so they return when the box is checked again.
        /// </summary>
        private void chkscreenSaver_UnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                LabelWait.IsEnabled = false;
                sbSCreenSaver.IsEnabled = false;
                Labelminutes.IsEnabled = false;
                chkresume.IsEnabled = false;
                Labelresume.IsEnabled = false;

                ScreenSaver.SetScreenSaverActive(false);
            }
            catch (Exception ex){ }
        }
        /// <summary>
        /// Declared with RoutedEventArgs but attached as
        /// RoutedPropertyChangedEventHandler&lt;double&gt;. This is allowed because
        /// RoutedPropertyChangedEventArgs&lt;double&gt; derives from RoutedEventArgs.
        /// </summary>
        private void sbSCreenSaver_ValueChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                // The cast truncates the slider value. For example, 4.7 becomes a timeout of 4.
                int timeout = (int)sbSCreenSaver.Value;
                int prevtimeout;
                bool IsScreenSaverSecure;
                // The setter takes both values, so the current secure flag is read first and
                // passed back unchanged. The old timeout read here is discarded.
                CSSSettingsManager.GetInstance().GetSSTimeOutandIsSecure(out prevtimeout, out IsScreenSaverSecure);
                CSSSettingsManager.GetInstance().SetSSTimeOutandIsSecure(timeout, IsScreenSaverSecure);

            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Error(ex.ToString());
                }
            }

        }
        private void chkresume_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                int timeout;
                bool IsScreenSaverSecure;
                // Reads first so the stored timeout is written back unchanged while only the
                // secure flag becomes true.
                CSSSettingsManager.GetInstance().GetSSTimeOutandIsSecure(out timeout, out IsScreenSaverSecure);
                CSSSettingsManager.GetInstance().SetSSTimeOutandIsSecure(timeout, true);
            }
            catch (Exception ex){ }
        }
        private void chkresume_UnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                int timeout;
                bool IsScreenSaverSecure;
                // Same read-then-write pattern as chkresume_Checked. The timeout is kept and the
                // secure flag is set to false.
                CSSSettingsManager.GetInstance().GetSSTimeOutandIsSecure(out timeout, out IsScreenSaverSecure);
                CSSSettingsManager.GetInstance().SetSSTimeOutandIsSecure(timeout, false);
            }
            catch (Exception ex){ }
        }

        /// <summary>
        /// Stores the new logon state through UpdateStatus, then lets the user change the
        /// require-fingerprint setting.
        /// </summary>
        private void chkWinLogIn_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                UpdateStatus();
                this.chkRequireFingerprintLogOn.IsEnabled = true;
                
            }
            catch (Exception ex){ }
        }

        /// <summary>
        /// Turning Windows fingerprint logon off stores the new state, clears the FUS flag for the
        /// current Windows user, and resets touch-controls index 1 to 0. Any other index is left as
        /// it is.
        /// </summary>
        private void chkWinLogIn_UnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                UpdateStatus();
                // The bool result is ignored. A datastore failure is swallowed inside SaveFusFlag
                // and the remaining steps still run.
                SaveFusFlag(Environment.UserName, Environment.UserDomainName, false);
                Administration administrationObj = new Administration();
                int touchCtrlIndex = administrationObj.GetTouchControlsIndex();
                // Only index 1 is reset. For example, a stored index of 2 is kept.
                if (touchCtrlIndex == 1)
                    administrationObj.SaveTouchControlsIndex(0);
                // Only the box's enabled state changes. Its checked state and the RequireFPToLogon
                // registry value stay as they were.
                this.chkRequireFingerprintLogOn.IsEnabled = false;
            }
            catch (Exception ex){ }
        }

        private void chkRequireFPToLogon_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                // Store the check state to registry
                TrueSuite.TBAUtilities.CRegistryServices objclass = new CRegistryServices();
                // The value is stored as a string here, while the other registry settings in this
                // class are stored as integers.
                objclass.SetValue(0, "Software\\TrueSuite", "RequireFPToLogon", "TRUE");
                }
                catch (Exception ex){ }
        }

        private void chkRequireFPToLogon_UnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                // Store the check state to registry
                TrueSuite.TBAUtilities.CRegistryServices objclass = new CRegistryServices();
                objclass.SetValue(0, "Software\\TrueSuite", "RequireFPToLogon", "FALSE");
                }
                catch (Exception ex){ }
        }


        /// <summary>
        /// Makes single swipe selectable, then enables pre-boot authentication through the OAE stub
        /// singleton.
        /// </summary>
        private void chkPreBoot_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                chkSingleSwipe.IsEnabled = true;
                TrueSuite.OAE.Stub.IOAEStub objOAE = TrueSuite.OAE.Stub.COAEStub.GetInstance();
                objOAE.EnablePBA();
            }
            catch (Exception ex){ }
        }

        /// <summary>
        /// Disables the box and pre-boot first, then clears the box. Clearing it runs
        /// chkSingleSwipe_UnChecked after DisablePBA, so that handler's status query sees the state
        /// after the disable.
        /// </summary>
        private void chkPreBoot_UnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                chkSingleSwipe.IsEnabled = false;
                TrueSuite.OAE.Stub.IOAEStub objOAE = TrueSuite.OAE.Stub.COAEStub.GetInstance();
                objOAE.DisablePBA();
                // Setting false fires chkSingleSwipe_UnChecked synchronously, but only when the
                // box was checked.
                chkSingleSwipe.IsChecked = false;
            }
            catch (Exception ex){ }
        }

        /// <summary>
        /// Enables SSO through the OAE stub. This also runs when CorporateAdministrationLoaded
        /// re-checks the box after EnablePBA.
        /// </summary>
        private void chkSingleSwipe_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                TrueSuite.OAE.Stub.IOAEStub objOAE = TrueSuite.OAE.Stub.COAEStub.GetInstance();
                objOAE.EnableSSO();
                
            }
            catch (Exception ex){ }
        }

        private void chkSingleSwipe_UnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                bool bEnabled = false;
                bool bSSOenabled = false;
                TrueSuite.OAE.Stub.IOAEStub objOAE = TrueSuite.OAE.Stub.COAEStub.GetInstance();
                // Three cases follow. If the status read succeeds and PBA is enabled, SSO is
                // disabled. If it succeeds and PBA is disabled, nothing is called. If the read
                // fails, SSO is disabled anyway.
                if (objOAE.GetPBAStatus(out bEnabled, out bSSOenabled))
                {
                    if(bEnabled)
                        objOAE.DisableSSO();
                }
                else
                    objOAE.DisableSSO();
            }
            catch (Exception ex){ }
        }

        /// <summary>
        /// Persists LockAPP=1 and starts the auto-lock using the current slider value.
        /// </summary>
        private void chkLockApp_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                TrueSuite.TBAUtilities.CRegistryServices objclass = new CRegistryServices();
                objclass.SetValue(0, "Software\\TrueSuite", "LockAPP", 1);
                SliderLockApp.IsEnabled = true;
                int value = (int)SliderLockApp.Value;
                // The duration is set before EnableLock and RestartTimer so that the timer starts
                // with the new value rather than the old one.
                TrueSuite.TBAUtilities.AutoLock.m_settings.Duration = value;
                TrueSuite.TBAUtilities.AutoLock.EnableLock();
                TrueSuite.TBAUtilities.AutoLock.RestartTimer();
                
            }
            catch (Exception ex){ }
        }

        /// <summary>
        /// The timer is stopped before the lock is disabled. Duration in AutoLock.m_settings is
        /// kept for the next enable.
        /// </summary>
        private void chkLockApp_UnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                TrueSuite.TBAUtilities.CRegistryServices objclass = new CRegistryServices();
                objclass.SetValue(0, "Software\\TrueSuite", "LockAPP", 0);
                SliderLockApp.IsEnabled = false;
                TrueSuite.TBAUtilities.AutoLock.StopTimer();
                TrueSuite.TBAUtilities.AutoLock.DisableLock();
            }
            catch (Exception ex){ }
        }

        /// <summary>
        /// Stops the timer, updates the in-memory and registry duration from the slider (truncated
        /// to int), then restarts the timer so the new duration applies right away.
        /// </summary>
        private void SliderLockApp_ValueChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                TrueSuite.TBAUtilities.CRegistryServices objclass = new CRegistryServices();
                TrueSuite.TBAUtilities.AutoLock.StopTimer();
                int value = (int)SliderLockApp.Value;
                TrueSuite.TBAUtilities.AutoLock.m_settings.Duration = value;
                objclass.SetValue(0, "Software\\TrueSuite", "LockAPPDuration", value);
                TrueSuite.TBAUtilities.AutoLock.RestartTimer();
            }
            catch(Exception ex) {} 
        }
        
        /// <summary>
        /// Copies both sliders into AutoLock.m_settings and turns the swipe lock on. Only
        /// EnableLockAuth is written to the registry here; MaxTrialTimes and LockTime are written
        /// by the slider handlers.
        /// </summary>
        private void chkSwipLock_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                TrueSuite.TBAUtilities.CRegistryServices objclass = new CRegistryServices();
                SliderSwipLock.IsEnabled = true;
                SliderSwipLockTime.IsEnabled = true;
                int value = (int)SliderSwipLock.Value;
                // Zero attempts is raised to 1. For example, a slider at 0 gives Number=1, and a
                // slider at 3 gives 3.
                TrueSuite.TBAUtilities.AutoLock.m_settings.Number = (value == 0) ? 1 : value;
                value = (int)SliderSwipLockTime.Value;
                // Converts minutes to seconds with a floor of one minute. For example, 5 gives 300
                // and 0 gives 60.
                TrueSuite.TBAUtilities.AutoLock.m_settings.LockOut = ((value == 0) ? 1 : value) * 60;
                TrueSuite.TBAUtilities.AutoLock.m_settings.IsSwipLockStatus = true;
                objclass.SetValue(0, "Software\\TrueSuite", "EnableLockAuth", 1);
            }
            catch (Exception ex){ }
        }

        /// <summary>
        /// Clears only the status flag and the registry switch. Number and LockOut stay in memory
        /// for the next check.
        /// </summary>
        private void chkSwipLock_UnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                TrueSuite.TBAUtilities.CRegistryServices objclass = new CRegistryServices();
                SliderSwipLock.IsEnabled = false;
                SliderSwipLockTime.IsEnabled = false;
                TrueSuite.TBAUtilities.AutoLock.m_settings.IsSwipLockStatus = false;
                objclass.SetValue(0, "Software\\TrueSuite", "EnableLockAuth", 0);
            }
            catch (Exception ex){ }
        }

        /// <summary>
        /// Uses the same zero-to-one rule as chkSwipLock_Checked. The registry gets the adjusted
        /// Number, so 0 is stored as 1, and 3.9 is truncated to 3.
        /// </summary>
        private void SliderSwipLock_ValueChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                TrueSuite.TBAUtilities.CRegistryServices objclass = new CRegistryServices();
                int value = (int)SliderSwipLock.Value;
                TrueSuite.TBAUtilities.AutoLock.m_settings.Number = (value == 0) ? 1 : value;
                objclass.SetValue(0, "Software\\TrueSuite", "MaxTrialTimes", TrueSuite.TBAUtilities.AutoLock.m_settings.Number);
            }
            catch (Exception ex){ }
        }
        
        /// <summary>
        /// Stores LockTime in seconds. For example, a slider at 2 gives 120, and 0 gives 60.
        /// </summary>
        private void SliderSwipLockTime_ValueChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                TrueSuite.TBAUtilities.CRegistryServices objclass = new CRegistryServices();
                int value = (int)SliderSwipLockTime.Value;
                TrueSuite.TBAUtilities.AutoLock.m_settings.LockOut = ((value == 0) ? 1 : value)*60;
                objclass.SetValue(0,"Software\\TrueSuite","LockTime",TrueSuite.TBAUtilities.AutoLock.m_settings.LockOut);
            }
            catch (Exception ex){ }
        }

        /// <summary>
        /// Persists AllowPWDRecovery as 1. The box is collapsed for most custom ids in
        /// CorporateAdministrationLoaded.
        /// </summary>
        private void chkAllowPWDRecovery_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                TrueSuite.TBAUtilities.CRegistryServices objclass = new CRegistryServices();
                objclass.SetValue(0, "Software\\TrueSuite", "AllowPWDRecovery", 1);
            }
            catch (Exception ex){ }
        }

        /// <summary>
        /// Persists AllowPWDRecovery as 0.
        /// </summary>
        private void chkAllowPWDRecovery_UnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                TrueSuite.TBAUtilities.CRegistryServices objclass = new CRegistryServices();
                objclass.SetValue(0, "Software\\TrueSuite", "AllowPWDRecovery", 0);
            }
            catch (Exception ex){ }
        }

        #endregion Event Handlers

        /// <summary>
        /// Updates states and statuses when either a Windows Logon state changes or a Screen Saver state changes
        /// </summary>
        private void UpdateStatus()
        {
            // Called by both Windows logon handlers. Because it also sends the screen saver box
            // state, CorporateAdministrationLoaded sets that box before WindowsLogin.
            try
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Trace("Entering");
                }
                Administration admin = new Administration();
                // IsChecked.Value throws InvalidOperationException when either box is
                // indeterminate (null). The catch below swallows it, and nothing is stored.
                admin.UpdateData(WindowsLogin.IsChecked.Value, chkscreenSaver.IsChecked.Value);
            }
            catch (Exception ex){ }
        }
        

        /// <summary>
        /// Public wrapper around the enrollment datastore singleton. In this class it is called
        /// with the current Windows user name and domain from Environment.
        /// </summary>
        public bool SaveFusFlag( string username, string domainname, bool value)
        {
            bool bStatus = false;
            try
            {
                // The flag is written for the given user and domain. Returns false if
                // the datastore throws, otherwise true.
                TrueSuite.EDS.CEnrollmentDatastore.GetInstance().SetFusFlag(username, domainname, value);
                bStatus = true;
            }
            catch (Exception ex) { }
            return bStatus;
        }
    }
}
