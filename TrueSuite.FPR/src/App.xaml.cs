/*
 * Starts the launcher as a single instance. The constructor picks a thread culture from the
 * machine's LanguageID setting, creates a named mutex and switches to explicit shutdown; OnStartup
 * then takes the mutex or exits. Once it owns the mutex, OnStartup runs one of two dialog
 * sequences on the UI thread. These signal the splash screen to close, require the get-start and
 * verify windows, warn about an old media player and may offer a sensor reflash. Unless a sequence
 * set bShuttondownApp, ApplicationShell is then shown modally, and OnExit releases the mutex only
 * if OnStartup acquired it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using NLog;
using Microsoft.Win32;
using System.Threading;
using TrueSuite.SharedResources;
using Xceed.Wpf.DataGrid;
using TrueSuite.OAE.Stub;
using System.Globalization;

namespace TrueSuite.FPR
{
    public partial class App : Application
    {
        /// <summary>
        /// Typed delegate that lets CloseApp be queued through Dispatcher.BeginInvoke, which takes
        /// a Delegate rather than a method group.
        /// </summary>
        private delegate void CloseAppDelegate();
        private delegate void ShowAppDelegate();
        //Used for one isntance of app
        private static Mutex m_Mutex = null;
        /// <summary>
        /// Set only after WaitOne succeeds, because ReleaseMutex throws when the calling thread
        /// does not own the mutex.
        /// </summary>
        private static bool bIsMutexAcquired = false;
        private ApplicationShell AppShell;
        /// <summary>
        /// Captured in OnStartup once the mutex is held; the dialog sequences queue CloseApp on it.
        /// </summary>
        private Dispatcher m_mainDispathch;
        /// <summary>
        /// Set by a dialog sequence when the user backs out, so OnStartup skips creating the shell.
        /// </summary>
        private bool bShuttondownApp = false;
        public App()
        {
            try
            {
                Licenser.LicenseKey = "<XCEED-LICENSE-KEY>";

                // Both the UI culture and the formatting culture of the startup thread are set
                // before any window exists, so every window created on this thread uses them.
                string culture = GetUICulture();
                System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);

                //Single Instance Mutex for FPR
                m_Mutex = new Mutex(false, "TrueSuite Application Singleton");
                // With explicit shutdown, closing the get-start, verify or shell windows does not
                // end the process; only a Shutdown call does.
                this.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            }
            catch
            {
                // Any failure in the setup above ends the process with exit code 0.
                this.Shutdown(0);
            }
        }

        /// <summary>
        /// Maps the LanguageID value under HKLM Software\TrueSuite to a culture name. For example,
        /// 1036 gives fr-FR, while 1033, any unlisted number, a missing key or a failed read gives
        /// en-US.
        /// </summary>
        public static string GetUICulture()
        {
            int languageid = 1033;
            try
            {
                // A missing key leaves the default. A value stored as anything other than a DWORD
                // makes the int cast throw, which is swallowed, so languageid stays 1033.
                using (RegistryKey rkTrueSuite = Registry.LocalMachine.OpenSubKey(@"Software\TrueSuite"))
                {
                    if (rkTrueSuite != null)
                        languageid = (int)rkTrueSuite.GetValue("LanguageID", 1033);
                }
            }
            catch
            { }

            string culture = "";
            switch (languageid)
            {
                case 1031:
                    culture = "de-DE";
                    break;
                case 1034:
                    culture = "es-ES";
                    break;
                case 1036:
                    culture = "fr-FR";
                    break;
                default:
                    culture = "en-US";
                    break;
            }

            return culture;
        }

        /// <summary>
        /// Hides Application.Run so that an exception escaping the dispatcher loop is swallowed. In
        /// that case the method returns 0; otherwise it returns the exit code given to Shutdown.
        /// </summary>
        internal new int Run()
        {
            int iRetValue = 0;
            try
            {
                iRetValue = base.Run();
            }
            catch (Exception)
            {
                //No Logging due to static Logger objects
            }

            return iRetValue;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            try
            {
                // Waits at most 100 ms for the named mutex. When another running copy holds it,
                // WaitOne returns false and this copy exits. The mutex is later released in
                // OnExit, which runs on this same UI thread, as mutex ownership requires.
                if (m_Mutex.WaitOne(100, false))
                {
                    bIsMutexAcquired = true;
                    m_mainDispathch = this.Dispatcher;

                    //if this is Window7
                    if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1)
                    {
                        // Windows 7 is detected as version 6.1. Both branches run their sequence
                        // synchronously on the UI thread and differ only in which sequence they
                        // call.
                        ApplicationShellDialogThreadForWin7();

                        // ShowDialog blocks here until the shell closes or is hidden (LockApp hides
                        // it and shows it again); shutdown is explicit, so the shell's Closed event
                        // ends the process.
                        if (bShuttondownApp == false)
                        {
                            AppShell = new ApplicationShell();
                            this.MainWindow = AppShell;
                            AppShell.Closed += delegate { Shutdown(0); };
                            AppShell.LaunchFPR();
                            AppShell.ShowDialog();
                            
                        }
                    }
                    else
                    {
                        ApplicationShellDialogThread();

                        if (bShuttondownApp == false)
                        {
                            AppShell = new ApplicationShell();
                            this.MainWindow = AppShell;
                            AppShell.Closed += delegate { Shutdown(0); };
                            AppShell.LaunchFPR();
                            AppShell.ShowDialog();
                        }
                    }
                }
                else
                {
                    // Another copy owns the mutex, so this one exits without showing anything.
                    Shutdown(0);
                }
            }
            catch (Exception)
            {
                // Any exception from the dialogs or shell ends the process with exit code 0.
                Shutdown(0);
            }
        }

        private bool IsSensorConnected()
        {
            return InitialSetup.SensorConnected();
        }

        /// <summary>
        /// Returns true on Windows Vista or later without reading anything. Earlier, it reads
        /// PlayerVersion and compares the number before the first comma, or else before the first
        /// period, against 9. For example, "10,0,0,3646" gives 10 and true, while "9,0,0,2980"
        /// gives 9 and false.
        /// </summary>
        public bool CheckMediaPlay10()
        {
            //if OS < Windows 
            if (Environment.OSVersion.Version.Major < 6)
            {
                try
                {
                    RegistryKey oReg = Registry.LocalMachine;
                    RegistryKey oSubKey = oReg.OpenSubKey("Software");
                    // If PlayerUpgrade is missing, oSubKey becomes null and GetValue throws; the
                    // catch below swallows that, and the method ends with true. A missing
                    // PlayerVersion value instead returns false.
                    oSubKey = oSubKey.OpenSubKey(@"Microsoft\MediaPlayer\PlayerUpgrade");

                    string sversion = (string)oSubKey.GetValue("PlayerVersion");
                    if (sversion != null)
                    {

                        int iSeparator = 0;
                        iSeparator = sversion.IndexOf(',');
                        // IndexOf returns -1 when there is no comma and 0 when the string starts
                        // with one; both cases fall through to the period search.
                        if ((iSeparator <= 0) || (iSeparator > sversion.Length - 1))
                        {
                            iSeparator = sversion.IndexOf('.');
                            if ((iSeparator <= 0) || (iSeparator > sversion.Length - 1))
                                return false;

                            string sMajor1 = sversion.Substring(0, iSeparator);
                            // A major part that is not numeric makes Convert.ToInt32 throw; the
                            // exception is caught and the method returns true.
                            if (Convert.ToInt32(sMajor1) > 9)
                                return true;
                            else
                                return false;
                        }

                        string sMajor = sversion.Substring(0, iSeparator);
                        if (Convert.ToInt32(sMajor) > 9)
                            return true;
                        else
                            return false;
                    }
                    else
                        return false;
                }
                catch { }
            }

            return true;
        }

        /// <summary>
        /// Target of the queued CloseAppDelegate; ends the process with exit code 0.
        /// </summary>
        private void CloseApp()
        {
            this.Shutdown(0);
        }
        //-----------------------------------------
        private void ApplicationShellDialogThreadForWin7()
        {
            //This is Window7
            //When the FPR Launcher starts and the SplashScreen is gone then send a signal to close the SplashScreen
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Loaded, (DispatcherOperationCallback)delegate(object f)
                          {   //must close splash screen after main app showed.
                              // Queued at Loaded priority, so this runs only when the dispatcher
                              // next processes its queue, for example while a modal window opened
                              // below is pumping messages.
                              CloseSplashScreen();
                              return null;
                          }, this);

            #region Verify Session

            // A user who is not enrolled must first complete the get-start window, and every user
            // must then pass verification. On this path a refusal calls CloseApp directly.
            if (ApplicationController.Current.EnrolledUser == false)
            {
                if (ApplicationController.Current.PopupGetStartWnd() == false)
                {
                    bShuttondownApp = true;
                    CloseApp();
                    return;
                }
            }

            if (ApplicationController.Current.PopupVerifyWnd() == false)
            {
                bShuttondownApp = true;
                CloseApp();
                return;
            }

            #endregion

            bool bSensorConnected = IsSensorConnected();            

            #region Check MediaPlayer
            
            // The media-player warning is only informational; after OK the sequence continues.
            if(CheckMediaPlay10() == false)
            {
                TrueSuiteMessageBox oDialog = new TrueSuiteMessageBox();
                oDialog.ShowMyDialog(TrueSuite.TBAUtilities.Mui.GetString((int)StringResourceIds.IDS_MSG_FPLAUN_OSSENSORMEDIAWARNING),
                    (int)TBAUtilities.ButtonType.BTN_OK);
                oDialog.Close();
                oDialog = null;
                GC.Collect();
            }
            #endregion

            #region Is Sensor Flashed?

            if (bSensorConnected == true)
            {
                //Check for COAE
                bool bSensorBusy = false;
                bool bSensorInBootMode = false;
                int iDeviceInstanceID = 0;
                bool bHaveFlash = false;
                bool bFlashCorrupt = false;
                // GetSensorAllProperty fills the five flags by reference. A false return, or a
                // busy sensor, skips the flash prompt entirely.
                bool bHasProperty = COAEStub.GetInstance().GetSensorAllProperty(ref bSensorBusy,
                                                                                ref bSensorInBootMode,
                                                                                ref iDeviceInstanceID,
                                                                                ref bHaveFlash,
                                                                                ref bFlashCorrupt);
                if (bHasProperty == true)
                {
                    if (bSensorBusy == false)
                    {
                        // This Windows 7 path prompts only for UT_ST and EC_MM sensors; the other
                        // path checks a different set of device IDs.
                        if (iDeviceInstanceID == (int)OAE.OaeConstants.UT_ST == true ||
                            iDeviceInstanceID == (int)OAE.OaeConstants.EC_MM == true)
                        {
                            if (bHaveFlash == true && bFlashCorrupt == true)
                            {
                                //Prompt: The ~ appears to not be flashed with firmware. You will not be able to ~ until it is. Flash now?
                                TrueSuiteMessageBox oFlashMessageDialog = new TrueSuiteMessageBox();
                                // Yes starts RecoverySensorFlash and returns, with bShuttondownApp
                                // still false, so OnStartup goes on to show the shell. No sets the
                                // flag and queues CloseApp, so OnStartup skips the shell and the
                                // queued shutdown ends the app.
                                if (oFlashMessageDialog.ShowMyDialog(TrueSuite.TBAUtilities.Mui.GetString((int)StringResourceIds.IDS_MSG_FPLAUN_NOFLASHED), 
                                    (int)TBAUtilities.ButtonType.BTN_YESNO) == true)
                                {
                                    COAEStub.GetInstance().RecoverySensorFlash();
                                    oFlashMessageDialog.Close();
                                    oFlashMessageDialog = null;
                                    GC.Collect();
                                    return;
                                }
                                else
                                {
                                    oFlashMessageDialog.Close();
                                    oFlashMessageDialog = null;
                                    GC.Collect();
                                    bShuttondownApp = true;
                                    m_mainDispathch.BeginInvoke(DispatcherPriority.Normal, new CloseAppDelegate(CloseApp));
                                }
                            }
                        }
                    }
                }
            }
            #endregion
        }

        private void ApplicationShellDialogThread()
        {
            //When the FPR Launcher starts and the SplashScreen is gone then send a signal to close the SplashScreen
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Loaded, (DispatcherOperationCallback)delegate(object f)
            {   //must close splash screen after main app showed.
                CloseSplashScreen();
                return null;
            }, this);

            #region Verify Session
            
            // Same checks as the Windows 7 sequence, but a refusal queues CloseApp on the main
            // dispatcher instead of calling it.
            if (ApplicationController.Current.EnrolledUser == false)
            {
                if (ApplicationController.Current.PopupGetStartWnd() == false)
                {
                    bShuttondownApp = true;
                    m_mainDispathch.BeginInvoke(DispatcherPriority.Normal, new CloseAppDelegate(CloseApp));
                    return;
                }
            }

            if (ApplicationController.Current.PopupVerifyWnd() == false)
            {
                bShuttondownApp = true;
                m_mainDispathch.BeginInvoke(DispatcherPriority.Normal, new CloseAppDelegate(CloseApp));
                return;
            }

            #endregion

            bool bSensorConnected = IsSensorConnected();

            #region Check MediaPlayer
            
            if (CheckMediaPlay10() == false)
            {
                TrueSuiteMessageBox oDialog = new TrueSuiteMessageBox();
                oDialog.ShowMyDialog(TrueSuite.TBAUtilities.Mui.GetString((int)StringResourceIds.IDS_MSG_FPLAUN_OSSENSORMEDIAWARNING),
                    (int)TBAUtilities.ButtonType.BTN_OK);
                oDialog.Close();
                oDialog = null;
                GC.Collect();
            }
            #endregion

            #region Is Sensor Flashed?

            if (bSensorConnected == true)
            {
                //Check for COAE
                bool bSensorBusy = false;
                bool bSensorInBootMode = false;
                int iDeviceInstanceID = 0;
                bool bHaveFlash = false;
                bool bFlashCorrupt = false;

                bool bHasProperty = COAEStub.GetInstance().GetSensorAllProperty(ref bSensorBusy,
                                                                                ref bSensorInBootMode,
                                                                                ref iDeviceInstanceID,
                                                                                ref bHaveFlash,
                                                                                ref bFlashCorrupt);
                if (bHasProperty == true)
                {
                    if (bSensorBusy == false)
                    {
                        // Prompts only for the UT_SDU, UT_NEXT, SAP_3 and UT_FIRST sensors.
                        if ((iDeviceInstanceID == (int)OAE.OaeConstants.UT_SDU ||
                            iDeviceInstanceID == (int)OAE.OaeConstants.UT_NEXT ||
                            iDeviceInstanceID == (int)OAE.OaeConstants.SAP_3 ||
                            iDeviceInstanceID == (int)OAE.OaeConstants.UT_FIRST) == true)
                        {
                            if (bHaveFlash == true && bFlashCorrupt == true)
                            {
                                //Prompt: The ~ appears to not be flashed with firmware. You will not be able to ~ until it is. Flash now?
                                TrueSuiteMessageBox oFlashMessageDialog = new TrueSuiteMessageBox();
                                // Yes flashes and returns; No sets the flag and queues CloseApp, as in
                                // the Windows 7 sequence.
                                if (oFlashMessageDialog.ShowMyDialog(TrueSuite.TBAUtilities.Mui.GetString((int)StringResourceIds.IDS_MSG_FPLAUN_NOFLASHED),
                                    (int)TBAUtilities.ButtonType.BTN_YESNO) == true)
                                {
                                    COAEStub.GetInstance().RecoverySensorFlash();
                                    oFlashMessageDialog.Close();
                                    oFlashMessageDialog = null;
                                    GC.Collect();
                                    return;
                                }
                                else
                                {
                                    oFlashMessageDialog.Close();
                                    oFlashMessageDialog = null;
                                    GC.Collect();
                                    bShuttondownApp = true;
                                    m_mainDispathch.BeginInvoke(DispatcherPriority.Normal, new CloseAppDelegate(CloseApp));
                                }
                            }
                        }
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Releases the mutex only if this copy acquired it, so that another copy can start; any
        /// exception is swallowed and base.OnExit still runs.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            //Close Mutex
            try
            {
                if (bIsMutexAcquired == true)
                {
                    m_Mutex.ReleaseMutex();
                    bIsMutexAcquired = false;
                }
            }
            catch (Exception)
            {
                //No Logging due to static Logger objects
            }

            base.OnExit(e);
        }

        /// <summary>
        /// Opens the named manual-reset event, creating it if needed, and sets it, so a process
        /// waiting on the same name is released. The handle is disposed at once.
        /// </summary>
        private static void CloseSplashScreen()
        {
            //Send signal to Close splash Screen
            using (EventWaitHandle waitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, "CloseSplashScreenEvent." + "TrueSuite.SplashScreenStarter"))
            {
                waitHandle.Set();
            }
        }
    }
}
