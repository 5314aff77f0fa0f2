/*
 * Starts the splash executable when a finger touches the sensor. The constructor resolves the
 * session user and subscribes to configuration update events. Each finger-on event is checked
 * against several conditions under a lock before a single STA worker thread is started. That
 * worker sets the RunFromTTL status for the session user, runs the splash process, and clears both
 * the status and the running flag when the process exits. The user names are captured once at
 * construction and used for every datastore call.
 */
using System;
using System.Threading;
using System.Diagnostics;
using NLog;

using TrueSuite.OAE;
using TrueSuite.EDS;
using TrueSuite.TBAUtilities;

namespace TrueSuite.TouchControl
{
    class TouchToLaunch
    {
        static Logger m_Logger = null;
        private TouchControlConfig m_objTouchControlConfig;
        private CLoginUserUtilities m_objloginuser;
        private Thread m_thdTouchToLaunch = null;
        /// <summary>
        /// True from the moment a worker is started until its ThreadProc finishes; this flag stops
        /// overlapping launches.
        /// </summary>
        private bool m_IsAPPRunning = false;
        /// <summary>
        /// Guards the check-and-set of m_IsAPPRunning in the event handler; ThreadProc clears the
        /// flag without taking it.
        /// </summary>
        private readonly object m_LaunchLock = new object();
        private string m_strUserName;
        private string m_strDomainName;

        /// <summary>
        /// The order matters: if GetSessionUser or the config creation throws, the remaining steps
        /// are skipped, so the event is never subscribed and no launch can happen.
        /// </summary>
        public TouchToLaunch()
        {
            try
            {
                m_objloginuser = new CLoginUserUtilities();
                m_objloginuser.GetSessionUser(ref m_strUserName, ref m_strDomainName);
                m_objTouchControlConfig = new TouchControlConfig();
                m_objTouchControlConfig.ConfigUpdatedEvent += new ConfigUpdatedEventDelegate(OnConfigUpdatedHandler);
                m_Logger = LogManager.GetLogger("TrueSuite.TouchControl.Log");
            }
            catch (Exception )
            {
                m_Logger = null;
            }
        }
        /// <summary>
        /// Removing a new delegate instance works because delegates compare equal by target and
        /// method; a null config throws here and is swallowed.
        /// </summary>
        ~TouchToLaunch()
        {
            try
            {
                m_objTouchControlConfig.ConfigUpdatedEvent -= new ConfigUpdatedEventDelegate(OnConfigUpdatedHandler);
            }
            catch (Exception)
            {}
        }

        #region Private Functions

        /// <summary>
        /// Only finger-on events act; finger-off and all others are ignored. Exceptions are logged
        /// at trace level and not rethrown.
        /// </summary>
        private void OnConfigUpdatedHandler(eConfigUpdatedEventType ConfigUpdatedEvent)
        {
            try
            {
                if (m_Logger != null)
                { m_Logger.Trace("Entering OnConfigUpdatedHandler()"); }
                switch (ConfigUpdatedEvent)
                {
                    case eConfigUpdatedEventType.ConfigUpdated_Event_SensorFingerOn:
                        if (m_Logger != null)
                        { m_Logger.Trace("Config Updated Event: Finger On"); }

                        lock (m_LaunchLock)
                        {
                        // The conditions short-circuit in order: the in-memory flag first, then
                        // the process scan, then three datastore reads. A launch requires
                        // IsUserEnrolled to return exactly 0.
                        if (!m_IsAPPRunning &&
                            !IsTSRunningInXP() &&
                            IsTouchToLaunchEnabled() &&
                            IsShowStartWindowAgain() &&
                            CEnrollmentDatastore.GetInstance().IsUserEnrolled(m_strUserName, m_strDomainName) == 0)
                        {

                            if (m_Logger != null)
                            {
                                m_Logger.Trace("UserName: " + m_strUserName + " + DomainName:" + m_strDomainName);
                                m_Logger.Trace("Prepare to launch TrueSuiteApplication");
                            }
                            m_thdTouchToLaunch = new Thread(new ThreadStart(ThreadProc));
                            m_thdTouchToLaunch.SetApartmentState(ApartmentState.STA);
                            m_thdTouchToLaunch.Priority = ThreadPriority.Normal;
                            // Set before Start, under the launch lock, so a second touch cannot
                            // start a second thread.
                            m_IsAPPRunning = true;
                            m_thdTouchToLaunch.Start();
                        }
                        }
                        // Reset after every finger-on event, whether or not a launch happened, and
                        // outside the lock.
                        m_objTouchControlConfig.IsFingerOn = false;
                        break;

                    case eConfigUpdatedEventType.ConfigUpdated_Event_SensorFingerOff:
                        break;

                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                { m_Logger.Trace("Exiting OnConfigUpdatedHandler()" + e.Message); }
            }
            finally
            {
                if (m_Logger != null)
                { m_Logger.Trace("Exiting OnConfigUpdatedHandler()"); }
            }
        }

        /// <summary>
        /// Blocks until the splash process exits, then clears the running flag and the RunFromTTL
        /// status. If the start or the wait throws, both are still cleared.
        /// </summary>
        private void ThreadProc()
        {   
            try
            {
                if (m_Logger != null)
                { m_Logger.Trace("Entering ThreadProc()"); }

                // The install path is concatenated directly with the exe name, so it must end with
                // a path separator.
                string strInstallDirPath = "";
                CDBUtilities.GetInstance().GetInstallDirPath(ref strInstallDirPath);
                SetRunFromTTLStatus(1);
                using (Process p = Process.Start(strInstallDirPath + "TrueSuite.SplashScreen.exe"))
                {
                    p.WaitForExit();
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                { m_Logger.Error("Exception Occured in ThreadProc(): " + e.Message); }
            }
            finally
            {
                SetRunFromTTLStatus(0);
                m_IsAPPRunning = false;
                if (m_Logger != null)
                { m_Logger.Trace("Exiting ThreadProc()"); }
            }

        }

        /// <summary>
        /// Returns true only when the datastore reports status 0; any other value or an exception
        /// gives false.
        /// </summary>
        private bool IsTouchToLaunchEnabled()
        {
            bool bRet = false;
            Int32 nStatus = 0;
            try
            {
                if (m_Logger != null)
                { m_Logger.Trace("Entering IsTouchToLaunchEnabled()"); }

                CEnrollmentDatastore.GetInstance().GetTouchToLaunchStatus(m_strUserName, m_strDomainName, ref nStatus);
                if (nStatus == 0)
                {
                    bRet = true;
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                { m_Logger.Error("Exception Occured in IsTouchToLaunchEnabled(): " + e.Message); }
            }
            finally
            {
                if (m_Logger != null)
                { m_Logger.Trace("Exiting IsTouchToLaunchEnabled() with bRet= " + bRet.ToString()); }
            }
            return bRet;
        }

        /// <summary>
        /// Same rule as IsTouchToLaunchEnabled: status 0 means show, anything else or a failure
        /// means do not show.
        /// </summary>
        private bool IsShowStartWindowAgain()
        {
            bool bRet = false;
            Int32 nStatus = 0;
            try
            {
                if (m_Logger != null)
                { m_Logger.Trace("Entering IsShowStartWindowAgain()"); }

                CEnrollmentDatastore.GetInstance().GetShowStartWindowAgainStatus(m_strUserName, m_strDomainName, ref nStatus);
                if (nStatus == 0)
                {
                    bRet = true;
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                { m_Logger.Error("Exception Occured in IsShowStartWindowAgain(): " + e.Message); }
            }
            finally
            {
                if (m_Logger != null)
                { m_Logger.Trace("Exiting IsShowStartWindowAgain() with bRet= " + bRet.ToString()); }
            }
            return bRet;
        }

        /// <summary>
        /// Failures are logged and swallowed, so ThreadProc's finally always goes on to clear the
        /// running flag.
        /// </summary>
        private void SetRunFromTTLStatus(int status)
        {
            try
            {
                if (m_Logger != null)
                { m_Logger.Trace("Entering SetRunFromTTLStatus()"); }

                CEnrollmentDatastore.GetInstance().SetRunFromTTLStatus(m_strUserName, m_strDomainName, status);
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                { m_Logger.Error("Exception Occured in SetRunFromTTLStatus(): " + e.Message); }
            }
            finally
            {
                if (m_Logger != null)
                { m_Logger.Trace("Exiting SetRunFromTTLStatus()"); }
            }
        }

        /// <summary>
        /// Only scans processes when the OS major version is below 6; on later systems it always
        /// returns false.
        /// </summary>
        private bool IsTSRunningInXP()
        {
            //By default: not running.
            bool bRet = false;
            try
            {
                if (m_Logger != null)
                { m_Logger.Trace("Entering IsTSRunningInXP()"); }

                if (Environment.OSVersion.Version.Major < 6)
                {
                    if (m_Logger != null)
                    { m_Logger.Trace("OS Version is Windows XP"); }

                    Process[] processes = Process.GetProcesses();
                    foreach (Process proc in processes)
                    {
                        // This is a case-insensitive substring match on the process name, and the
                        // loop keeps scanning after a match; the result is the same either way.
                        if (proc.ProcessName.ToLower().Contains("truesuiteapplication"))
                        {
                            bRet = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (m_Logger != null)
                { m_Logger.Error("Exception Occured in IsTSRunningInXP(): " + e.Message); }
            }
            finally
            {
                if (m_Logger != null)
                { m_Logger.Trace("Exiting IsTSRunningInXP() with bRet= " + bRet.ToString()); }
            }
            return bRet;
        }
        #endregion
    }
}
