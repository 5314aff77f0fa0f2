/*
 * Runs a per-session fingerprint identify loop that Main drives from a hidden form's lifetime.
 * Main takes a named mutex, initializes the sensor, reads the session user and whether a FUS
 * account is enrolled, subscribes to config changes, starts a worker thread and then blocks in
 * ShowDialog. The worker waits until the config reports an enrolled user and TouchControl enabled,
 * then identifies a finger and either quick-launches for the current user or disconnects the
 * console session for another enrolled user. Config events wake the worker through m_AutoEvent or
 * abort an in-progress authentication, and session lock, logoff or console disconnect close the
 * form. Main then clears m_IsActiveSession, wakes the worker, aborts any authentication and waits
 * on m_AutoExitEvent before releasing the mutex.
 */
using System;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using NLog;
using TrueSuite.TBAUtilities;
using TrueSuite.OAE;
using TrueSuite.OAE.Stub;
using TrueSuite.EDS;
using System.Runtime.InteropServices;

namespace TrueSuite.TouchControl
{
    class TouchControl
    {
        /// <summary>
        /// Disconnects a Windows session; VerifyLoginUser passes the active console session ID and
        /// false for bWait, so the call does not wait for the disconnect to finish, and its return
        /// value is not read.
        /// </summary>
        [DllImport("wtsapi32.dll", SetLastError = true)]
        protected static extern bool WTSDisconnectSession(IntPtr hServer, int sessionId, bool bWait);

        /// <summary>
        /// Returns the ID of the session attached to the physical console, which VerifyLoginUser
        /// passes straight to WTSDisconnectSession.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        protected static extern int WTSGetActiveConsoleSessionId();

        private const int WTS_CURRENT_SESSION = -1;
        /// <summary>
        /// A zero handle is the WTS API's way of naming the local server.
        /// </summary>
        readonly static IntPtr WTS_CURRENT_SERVER_HANDLE = IntPtr.Zero;

        /// <summary>
        /// Created in Main after the worker starts; ShowDialog on it keeps Main blocked until the
        /// session handler closes it.
        /// </summary>
        static TouchControlHiddenForm m_hideForm = null;

        //messages from TouchControlHiddenForm, get from static
        static WindowsSessionMessageHandler m_objmessageHandler = null;

        /// <summary>
        /// Every use is guarded by a null check except the mutex-failure trace in Main.
        /// </summary>
        static Logger m_Logger = LogManager.GetLogger("TrueSuite.TouchControl.Log");

        /// <summary>
        /// Named mutex; Main runs the whole session only while it holds it and releases it in its
        /// finally block.
        /// </summary>
        static Mutex m_objMutex = null;

        /// <summary>
        /// Sensor singleton shared by Main, the worker and the config handler, which all test
        /// IsTransactionInProgress and IsAuthenticationInProgress before calling
        /// AbortAuthenticationTransaction.
        /// </summary>
        static IOAE m_isensor = null;

        /// <summary>
        /// Computed once in Main for the session user and never refreshed, so an enrollment made
        /// later does not change the FUS decision in VerifyLoginUser.
        /// </summary>
        static bool m_bAnotherUserEnrolled = false;

        /// <summary>
        /// Both names are filled once by GetSessionUser in Main before the worker starts, and are
        /// read by the worker for every identify and quick launch.
        /// </summary>
        static string m_strusername = "";
        static string m_strdomainname = "";

        /// <summary>
        /// Kept alive only for the GetSessionUser call in Main.
        /// </summary>
        static CLoginUserUtilities m_objloginuser = null;

        //config file update event
        static TouchControlConfig m_objTouchControlConfig = null;

        /// <summary>
        /// Auto-reset: a Set releases one waiting thread, and if the worker is not waiting yet the
        /// event stays signaled, so its next WaitOne returns at once instead of blocking.
        /// </summary>
        static AutoResetEvent m_AutoEvent = null;

        /// <summary>
        /// Set by the worker when it ends; Main polls it every 500 ms during shutdown.
        /// </summary>
        static AutoResetEvent m_AutoExitEvent = null;

        static TouchToLaunch m_objTouchToLaunch = null;

        /// <summary>
        /// Runs TouchControlThreadProc; Main does not join it and learns of its end only through
        /// m_AutoExitEvent.
        /// </summary>
        static Thread m_TouchControlThread = null;

        //only support one user login session now
        static bool m_IsActiveSession = true;

        /// <summary>
        /// Worker entry point; the outer finally sets m_AutoExitEvent even when IsSessionUser
        /// returns false or VerifyLoginUser throws, so Main's shutdown wait can always finish.
        /// </summary>
        static void TouchControlThreadProc()
        {
            try
            {
                if (m_Logger != null)
                    m_Logger.Trace("Entering TouchControlThreadProc()");

                try
                {
                    if (m_Logger != null)
                        m_Logger.Trace("Entering verifyLoginUser thread");

                    //only in user session, touchcontrol
                    if (IsSessionUser())
                        VerifyLoginUser();
                }
                catch (Exception e)
                {
                    if (m_Logger != null)
                        m_Logger.Error(e.Message);
                }
                finally
                {
                    if (m_Logger != null)
                        m_Logger.Trace("Exiting verifyLoginUser thread");
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                    m_Logger.Error("Exception Occured in TouchControlThreadProc(): " + e.Message);
            }
            finally
            {
                if (m_Logger != null)
                    m_Logger.Trace("Exiting TouchControlThreadProc()");

                //signal main thread exit, whatever way the worker ended
                if (m_AutoExitEvent != null)
                    m_AutoExitEvent.Set();
            }
        }

        /// <summary>
        /// STA is needed for the Windows Forms dialog shown on this thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (m_Logger != null)
                m_Logger.Trace("Entering Main()");

            // Created without initial ownership; ownership is taken only by the WaitOne below.
            m_objMutex = new Mutex(false, "TouchControlMutex");
            if (m_objMutex == null)
                m_Logger.Trace("Create Mutex failed");

            bool bLocked = false;

            try
            {
                if (m_Logger != null)
                    m_Logger.Trace("Entering TouchControl");

                // Waits at most 100 ms; if another holder keeps the mutex, Main skips all setup
                // and goes straight to the finally, leaving bLocked false so nothing is released.
                if (m_objMutex.WaitOne(100, false))
                {
                    //mutex lock acquired
                    bLocked = true;

                    //init the sensor, for identify
                    m_isensor = COAE.GetInstance();
                    // Initialized before anything else touches the sensor, since the worker, the
                    // config handler and the shutdown path all call it.
                    m_isensor.Initialize();

                    //wait event to signal identify start, because config file not ready at boot.
                    m_AutoEvent = new AutoResetEvent(false);

                    // The worker sets this event when it ends, however it ends, and Main waits
                    // on it before releasing the mutex.
                    m_AutoExitEvent = new AutoResetEvent(false);

                    //verify user name
                    m_objloginuser = new CLoginUserUtilities();
                    // Must run before the worker starts, because VerifyLoginUser reads these names
                    // without waiting for them.
                    m_objloginuser.GetSessionUser(ref m_strusername, ref m_strdomainname);
                    
                    //has other fus user account?GetFlashData in EDS: fus flag, action path... 
                    m_bAnotherUserEnrolled = IsFusUserEnrolled(m_strusername, m_strdomainname);

                    //config file to initialize
                    m_objTouchControlConfig = new TouchControlConfig();
                    //config file change callback
                    m_objTouchControlConfig.ConfigUpdatedEvent += new ConfigUpdatedEventDelegate(OnConfigUpdatedHandler);

                    //quick launch instance
                    m_objTouchToLaunch = new TouchToLaunch();
                    //start up the TouchControlThread, for identify
                    m_TouchControlThread = new Thread(TouchControlThreadProc);
                    // From here the worker runs alongside the form; the fields it reads are
                    // already set, except m_IsActiveSession, which Main clears at shutdown.
                    m_TouchControlThread.Start();

                    //messages from TouchControlHiddenForm, get from static
                    m_objmessageHandler = new WindowsSessionMessageHandler();
                    // Lock, logoff and console-disconnect messages reach
                    // m_messageHandler_WindowsSessionMessageRecieved, which closes m_hideForm and
                    // so ends ShowDialog below.
                    m_objmessageHandler.WindowsSessionMessageRecieved += new WindowsSessionMessageDelegate(m_messageHandler_WindowsSessionMessageRecieved);

                    m_hideForm = new TouchControlHiddenForm();

                    if (m_Logger != null)
                        m_Logger.Trace("Before show dialog");

                    // Runs a modal message loop on this thread and returns only when the form is
                    // closed, which is normally on a session lock, logoff or console disconnect.
                    m_hideForm.ShowDialog();

                    if (m_Logger != null)
                        m_Logger.Trace("End show dialog");

                    // Removing with a fresh delegate instance works because delegates compare
                    // equal when their target and method match.
                    if (m_objmessageHandler != null)
                        m_objmessageHandler.WindowsSessionMessageRecieved -= new WindowsSessionMessageDelegate(m_messageHandler_WindowsSessionMessageRecieved);

                    // The worker checks this flag before and after its wait, before a console
                    // disconnect and after each identify, and leaves its loop once it is false.
                    m_IsActiveSession = false;

                    if (m_Logger != null)
                        m_Logger.Trace("Set event to exit thread");

                    //set the event to exit thread
                    m_AutoEvent.Reset();
                    // Leaves the event signaled so a worker blocked in WaitOne wakes, sees
                    // m_IsActiveSession false and breaks out.
                    m_AutoEvent.Set();

                    //the case: idling in identify, then login or logoff
                    if (m_isensor.IsTransactionInProgress() && m_isensor.IsAuthenticationInProgress())
                    {
                        if (m_Logger != null)
                            m_Logger.Trace("Abort Current Authentication Transaction");
                        // Ends an identify that is already waiting on the sensor, so the worker
                        // can reach its next m_IsActiveSession check.
                        m_isensor.AbortAuthenticationTransaction();
                    }

                    //unregister
                    m_objTouchControlConfig.ConfigUpdatedEvent -= new ConfigUpdatedEventDelegate(OnConfigUpdatedHandler);

                    //wait until exit the thread
                    if (m_Logger != null)
                        m_Logger.Trace("Wait for Thread exiting");

                    // This waits in short intervals, aborting any identify the worker started in the
                    // meantime. Main continues only after the worker signals that it has ended.
                    while (!m_AutoExitEvent.WaitOne(500, false))
                    {
                        // Covers the race where the worker started a new identify after the first
                        // abort above; each 500 ms timeout aborts it again until the worker
                        // signals its exit.
                        if (m_isensor.IsTransactionInProgress() && m_isensor.IsAuthenticationInProgress())
                            m_isensor.AbortAuthenticationTransaction();
                    }

                    if (m_Logger != null)
                        m_Logger.Trace("Thread exit successfully");
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                    m_Logger.Error("Exception Occured in Main(): " + e.Message);
            }
            finally
            {
                // Releases only when this thread acquired the mutex, since releasing a mutex the
                // thread does not own throws.
                if (bLocked)
                {
                    m_objMutex.ReleaseMutex();
                    bLocked = false;
                }

                if (m_Logger != null)
                    m_Logger.Trace("Exiting Main()");
            }
        }

        /// <summary>
        /// Runs when TouchControlConfig raises ConfigUpdatedEvent, and splits events into two
        /// groups: enrolled and enabled events set m_AutoEvent to wake a waiting worker, while
        /// no-user, disabled and template-updated events abort any in-progress authentication so
        /// the worker goes back to check the config. Any other event value is ignored.
        /// </summary>
        static void OnConfigUpdatedHandler(eConfigUpdatedEventType ConfigUpdatedEvent)
        {
            try
            {
                if (m_Logger != null)
                    m_Logger.Trace("Entering OnConfigUpdatedHandler()");

                switch (ConfigUpdatedEvent)
                {
                    case eConfigUpdatedEventType.ConfigUpdated_Event_AnyUserEnrolled:
                        if (m_Logger != null)
                            m_Logger.Trace("Config Updated Event: Any User Enrolled");
                        //set the event
                        m_AutoEvent.Set();
                        break;
                    case eConfigUpdatedEventType.ConfigUpdated_Event_NoUserEnrolled:
                        if (m_Logger != null)
                            m_Logger.Trace("Config Updated Event: No User Enrolled");
                        //user could be idling in identify, disable
                        if (m_isensor.IsTransactionInProgress() && m_isensor.IsAuthenticationInProgress())
                        {
                            if (m_Logger != null)
                                m_Logger.Trace("Abort Current Authentication Transaction");
                            // After the abort, the worker loops back, finds IsAnyUserEnrolled
                            // false and blocks on m_AutoEvent.
                            m_isensor.AbortAuthenticationTransaction();
                        }
                        break;

                    case eConfigUpdatedEventType.ConfigUpdated_Event_TouchControlEnabled:
                        if (m_Logger != null)
                            m_Logger.Trace("Config Updated Event: TouchControl Enabled");
                        //set the event
                        m_AutoEvent.Set();
                        break;
                    case eConfigUpdatedEventType.ConfigUpdated_Event_TouchControlDisabled:
                        if (m_Logger != null)
                            m_Logger.Trace("Config Updated Event: TouchControl Disabled");
                        //user could be idling in identify, disable
                        if (m_isensor.IsTransactionInProgress() && m_isensor.IsAuthenticationInProgress())
                        {
                            if (m_Logger != null)
                                m_Logger.Trace("Abort Current Authentication Transaction");
                            // As above, the worker then finds IsTouchControlEnabled false and
                            // waits.
                            m_isensor.AbortAuthenticationTransaction();
                        }
                        break;

                    case eConfigUpdatedEventType.ConfigUpdated_Event_FingerTemplateUpdated:
                        if (m_Logger != null)
                            m_Logger.Trace("Config Updated Event: FingerTemplate Updated");
                        //fp data in DB is updated: Abort current transaction, new users could login into window, but not TouchControl.
                        if (m_isensor.IsTransactionInProgress() && m_isensor.IsAuthenticationInProgress())
                        {
                            if (m_Logger != null)
                                m_Logger.Trace("Abort Current Authentication Transaction");
                            // Restarting the identify makes the next transaction run against the
                            // updated finger data.
                            m_isensor.AbortAuthenticationTransaction();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                    m_Logger.Trace("Exiting OnConfigUpdatedHandler()" + e.Message);
            }
            finally
            {
                if (m_Logger != null)
                    m_Logger.Trace("Exiting OnConfigUpdatedHandler()");
            }
        }

        /// <summary>
        /// Worker loop: each pass waits on m_AutoEvent until the config reports at least one
        /// enrolled user and TouchControl enabled, runs one identify through
        /// TouchControlTransaction, and acts on the result. It ends when m_IsActiveSession turns
        /// false or a FUS user triggers a console disconnect, then sets m_AutoExitEvent for Main.
        /// </summary>
        static void VerifyLoginUser()
        {
            try
            {
                if (m_Logger != null)
                    m_Logger.Trace("Entering VerifyLoginUser()");
                if (m_Logger != null)
                    m_Logger.Trace("Username is " + m_strusername + ", Domainname is " + m_strdomainname);

                // Starts as a failed result with finger ID -1; each pass replaces it with the
                // result of IsUserIdentified.
                sTouchControlTransactionEvent TransactionEvent = new sTouchControlTransactionEvent();
                TransactionEvent.TransactionResult = eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_FAIL;
                TransactionEvent.FingerID = -1;

                while (true)
                {
                    //if no active session, this thread exit and also the TouchControl thread(windows form).
                    //disable config change
                    if (m_IsActiveSession)
                    {
                        // Blocks only when one of the two flags is off; the enrolled or enabled
                        // events, or Main at shutdown, set m_AutoEvent to release it.
                        if (!m_objTouchControlConfig.IsAnyUserEnrolled || !m_objTouchControlConfig.IsTouchControlEnabled)
                        {
                            if (m_Logger != null)
                                m_Logger.Trace("Wait event");

                            // Waits with no timeout, so the worker relies on a config event or
                            // Main's shutdown Set to continue.
                            m_AutoEvent.WaitOne();
                        }
                    }

                    //disable config change
                    if (!m_IsActiveSession)
                        break;

                    //at least one user enrolled && TouchControl enabled, continue
                    if (!m_objTouchControlConfig.IsAnyUserEnrolled)
                        continue;
                    // A wake-up that did not turn on both flags, for example enabled while still
                    // no user is enrolled, loops back to wait again.
                    if (!m_objTouchControlConfig.IsTouchControlEnabled)
                        continue;

                    //disable config change
                    if (!m_IsActiveSession)
                        break;

                    if (m_Logger != null)
                        m_Logger.Trace("Start TouchControl Identify");

                    //Identify finger, if current user is the windows current user, return OK. else launch FUS.
                    TouchControlTransaction objTouchControlTran = new TouchControlTransaction();
                    // Example: a finger matching m_strusername gives CURRENTUSER and a quick
                    // launch; a match for another enrolled account gives FUSUSER; anything else
                    // falls to the final branch and the loop identifies again.
                    TransactionEvent = objTouchControlTran.IsUserIdentified(m_strusername, m_strdomainname);

                    if (TransactionEvent.TransactionResult == eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_CURRENTUSER)
                    {
                        if (m_Logger != null)
                            m_Logger.Trace("Current User: Start Quick launch");

                        QuickLaunch objTouchControlLaunch = new QuickLaunch();
                        // Passes the matched FingerID so the launch can depend on which finger was
                        // used; the loop then continues with another identify.
                        objTouchControlLaunch.StartQuickLaunch(m_strusername, m_strdomainname, TransactionEvent.FingerID);
                    }
                    else if (TransactionEvent.TransactionResult == eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_FUSUSER)
                    {
                        if (m_Logger != null)
                            m_Logger.Trace("FUS User: Start FUS");

                        // The disconnect runs only when all three hold: OS major version above 5,
                        // the FUS flag set for the account running this process, and a FUS account
                        // found for the session user at startup.
                        if (System.Environment.OSVersion.Version.Major > 5 && IsFusEnabled() && m_bAnotherUserEnrolled)
                        {
                            if (m_Logger != null)
                                m_Logger.Trace("FUS Starting-->");

                            //disable config change
                            if (!m_IsActiveSession)
                                break;

                            // The catch also covers failures of the interop calls themselves, such
                            // as a missing entry point, since both are made inside the try.
                            try
                            {
                                //get current windows session id
                                WTSDisconnectSession(WTS_CURRENT_SERVER_HANDLE, WTSGetActiveConsoleSessionId(), false);
                            }
                            catch (Exception e)
                            {
                                if (m_Logger != null)
                                    m_Logger.Trace("Exception in WTSDisconnectSession(): " + e.Message);
                            }

                            if (m_Logger != null)
                                m_Logger.Trace("FUS Ending<--");
                            //For fU windows login time out(2 sec)
                            Thread.Sleep(2000);
                        }
                        else
                        {
                            EDSUserCollection userCollection = null;
                            // ClearAutoLogonUser runs only when GetAllUsersInfo returns 1.
                            if (CEnrollmentDatastore.GetInstance().GetAllUsersInfo(ref userCollection) == 1)
                            {
                                CEnrollmentDatastore.GetInstance().ClearAutoLogonUser();
                            }
                            // Rewriting the result keeps the break below from firing, so a FUS
                            // match that could not switch users leads to another identify instead
                            // of ending the worker.
                            TransactionEvent.TransactionResult = eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_NOTCURRENTUSER;
                        }
                    }
                    else
                    {
                        //just failure, wait next
                        if (m_Logger != null)
                            m_Logger.Trace("Do Nothing");
                    }

                    // Forces a full collection after each pass, when that pass's transaction and
                    // launch objects are no longer referenced.
                    System.GC.Collect();

                    //exit the FUS
                    //when session unlocked, will continue identify, so not exit thread
                    if ((TransactionEvent.TransactionResult == eTouchControlTransactionIdentifiedResult.TOUCHCONTROLTRANSACTION_IDENTIFIED_FUSUSER) ||
                        (!m_IsActiveSession))
                        break;
                }

                // Only a FUS result that went through the disconnect branch, or an ended session,
                // reaches here; the thread proc's finally sets m_AutoExitEvent again, which Main's
                // wait tolerates.
                if (m_Logger != null)
                    m_Logger.Trace("Set Exit event");

                //verify complete, signal main thread exit
                m_AutoExitEvent.Reset();
                m_AutoExitEvent.Set();
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                    m_Logger.Trace("Exiting VerifyLoginUser()" + e.Message);
            }
            finally
            {
                if (m_Logger != null)
                    m_Logger.Trace("Exiting VerifyLoginUser()");
            }
        }

        /// <summary>
        /// Looks up whether a FUS account is saved for the given user, choosing flash or disk
        /// storage from the sensor's properties. Returns false when GetSensorAllProperty returns
        /// false or any call throws; otherwise it returns what the GetFusUser call reports.
        /// </summary>
        static bool IsFusUserEnrolled(string strusername, string strdomainname)
        {
            if (m_Logger != null)
                m_Logger.Trace("Entering IsFusUserEnrolled()");

            bool bExistSavedAccount = false;
            try
            {
                //Security sensor mode
                bool bIsEnhanced = false;
                bool bIsSecurityEnhanced = false;
                int nDeviceID = 0;
                bool bSupportsFlash = false;
                bool bSupportsBackupTemplate = false;
                // All five values are out-parameters filled by the stub; only a true return lets
                // the lookup run.
                if (COAEStub.GetInstance().GetSensorAllProperty(ref bIsEnhanced, ref bIsSecurityEnhanced, ref nDeviceID, ref bSupportsFlash, ref bSupportsBackupTemplate))
                {
                    // A security-enhanced sensor always reads from flash, whatever its device ID
                    // or custom ID.
                    if (bIsSecurityEnhanced)
                    {
                        if (m_Logger != null)
                            m_Logger.Trace("Security Sensor in Enhanced mode");

                        //save to flash
                        bExistSavedAccount = CEnrollmentDatastore.GetInstance().GetFusUser(strusername, strdomainname, true, bIsSecurityEnhanced);
                    }
                    else if (!bIsSecurityEnhanced)
                    {
                        if (m_Logger != null)
                            m_Logger.Trace("Not Security Sensor");

                        // Tracks whether the flash branch ran, so the disk lookup below runs only
                        // as its fallback.
                        bool bUsedFlash = false;

                        // Flash is used only for these two device IDs, with the Talnevel custom ID
                        // and flash support without backup templates. Every other non-enhanced
                        // case falls through to disk.
                        if (nDeviceID == 0x2550 || nDeviceID == 0x1600)
                        {
                            // Example: device ID 0x2550 with a custom ID other than Talnevel
                            // leaves bUsedFlash false, so GetFusUser is called with false for the
                            // flash argument.
                            if (InstallationUtilities.GetCustomID() == (int)eCustomIDType.Talnevel)
                            {
                                if (bSupportsFlash && !bSupportsBackupTemplate)
                                {
                                    if (m_Logger != null)
                                        m_Logger.Trace("Not Security Sensor: Use Flash to store");

                                    bExistSavedAccount = CEnrollmentDatastore.GetInstance().GetFusUser(strusername, strdomainname, true, bIsSecurityEnhanced);

                                    bUsedFlash = true;
                                }
                            }
                        }

                        if (!bUsedFlash)
                        {
                            if (m_Logger != null)
                                m_Logger.Trace("Not Security Sensor: Use HDD to store");

                            // The third argument false selects disk storage; bIsSecurityEnhanced
                            // is always false on this path.
                            bExistSavedAccount = CEnrollmentDatastore.GetInstance().GetFusUser(strusername, strdomainname, false, bIsSecurityEnhanced);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                    m_Logger.Trace("Exiting IsFusUserEnrolled()" + e.Message);
            }
            finally
            {
                if (m_Logger != null)
                    m_Logger.Trace("Exiting IsFusUserEnrolled() With Return: " + bExistSavedAccount);
            }

            return bExistSavedAccount;
        }

        //Window/smartcard, true; FUS, false
        static bool IsSessionUser()
        {
            if (m_Logger != null)
                m_Logger.Trace("Entering IsSessionUser()");

            bool bUserMode = false;

            try
            {
                bUserMode = System.Environment.UserInteractive;

                if (m_Logger != null)
                    m_Logger.Trace("current session return " + bUserMode);
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                    m_Logger.Trace("Exiting IsSessionUser()" + e.Message);
            }
            finally
            {
                if (m_Logger != null)
                    m_Logger.Trace("Exiting IsSessionUser()");
            }

            return bUserMode;
        }

        /// <summary>
        /// Reads the FUS flag for the account running this process, from Environment.UserName and
        /// UserDomainName, not for the names stored from GetSessionUser; returns false if the
        /// lookup throws.
        /// </summary>
        static bool IsFusEnabled()
        {
            if (m_Logger != null)
                m_Logger.Trace("Entering IsFusEnabled()");

            bool bEnabled = false;
            try
            {
                CEnrollmentDatastore.GetInstance().GetFusFlag(System.Environment.UserName, System.Environment.UserDomainName, ref bEnabled);
                if (bEnabled)
                {
                    if (m_Logger != null)
                        m_Logger.Trace("Fus is enabled");
                }
                else
                {
                    if (m_Logger != null)
                        m_Logger.Trace("Fus is disabled");
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                    m_Logger.Trace("Exiting IsFusEnabled()" + e.Message);
            }
            finally
            {
                if (m_Logger != null)
                    m_Logger.Trace("Exiting IsFusEnabled()");
            }

            return bEnabled;
        }


        //from TouchControlHiddenForm, as messages recieved
        static void m_messageHandler_WindowsSessionMessageRecieved(WindowsSessionChangeMessages msg, long data)
        {
            try
            {
                if (m_Logger != null)
                    m_Logger.Trace("Entering m_messageHandler_WindowsSessionMessageRecieved(): " + msg.ToString());

                //windows session end, close the form and exit this process
                if (msg == WindowsSessionChangeMessages.WM_WTSSESSION_CHANGE_LOCK
                    || msg == WindowsSessionChangeMessages.WM_WTSSESSION_CHANGE_LOGOFF
                    || msg == WindowsSessionChangeMessages.WM_WTSSESSION_CHANGE_CONSOLE_DISCONNECT)
                {
                    // Return after Close only skips the rest of the try, and the finally still
                    // logs the exit.
                    m_hideForm.Close();
                    return;
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                    m_Logger.Error("Exception Occured in m_messageHandler_WindowsSessionMessageRecieved(): " + e.Message);
            }
            finally
            {
                if (m_Logger != null)
                    m_Logger.Trace("Exiting m_messageHandler_WindowsSessionMessageRecieved()");
            }
        }
    }
}
