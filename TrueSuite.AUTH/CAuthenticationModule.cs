// Verification and identification: waits for a touch on the engine and matches it against the
// prints enrolled in the enrollment datastore.
using System;
using System.Text;
using System.Threading;
using System.Windows.Threading;
using NLog;
using TrueSuite.EDS;
using TrueSuite.OAE;
using TrueSuite.TBAUtilities;

namespace TrueSuite.AUTH
{
    /// <summary>
    /// Result of an identification for touch control: code 1 with the finger and the matched
    /// user's name, domain and password (UTF-16, AES-encrypted with the caller's key and IV);
    /// -1 no enrolled print matched; -2 aborted.
    /// </summary>
    public delegate void IdentificationForTouchControlDelegate(int intAuthenticationCode, int intFingerID, byte[] byUserName, byte[] byDomain, byte[] byPassword);

    /// <summary>
    /// Result of VerifyUserForFPR: 1 the touch matched a print of the user, -1 it did not, -2
    /// aborted or no sensor.
    /// </summary>
    public delegate void VerificationForFPRDelegate(int intAuthenticationCode);

    /// <summary>
    /// Result of VerifyUserForLock, with the codes of VerificationForFPRDelegate.
    /// </summary>
    public delegate void VerificationForLockDelegate(int intAuthenticationCode);

    /// <summary>
    /// The sensor was plugged in (true) or pulled out (false).
    /// </summary>
    public delegate void CheckSensorForFPRDelegate(bool bSensorConnected);

    /// <summary>
    /// The authentication module. Its calls block until a touch or an abort and raise their
    /// result event on the calling thread before they return. While someone listens, it also
    /// watches the sensor and raises CheckSensorForFPR on the listener's thread.
    /// </summary>
    public class CAuthenticationModule
    {
        private static CAuthenticationModule m_objModule = null;
        private static readonly object m_objLock = new object();
        private static Logger m_objLogger = LogManager.GetLogger("TrueSuite.AUTH.Log");

        public event IdentificationForTouchControlDelegate IdentificationUpdateForTouchControl;
        public event VerificationForWebLogonDelegate VerificationUpdateForWebLogon;
        public event VerificationForFPRDelegate VerificationUpdateForFPR;
        public event VerificationForLockDelegate VerificationUpdateForLock;
        public event CheckSensorForFPRDelegate CheckSensorForFPR;

        private int m_nSensorListeners = 0;
        private Timer m_objSensorTimer = null;
        private bool m_bSensorConnected;
        private SynchronizationContext m_objSensorContext;

        /// <summary>
        /// Gets object (Note: it is singleton class so only one instance will be created)
        /// </summary>
        public static CAuthenticationModule GetInstance()
        {
            lock (m_objLock)
            {
                if (null == m_objModule)
                {
                    m_objModule = new CAuthenticationModule();
                }
                return m_objModule;
            }
        }

        /// <summary>
        /// Waits for a touch and identifies it against every enrolled print; the result goes to
        /// IdentificationUpdateForTouchControl.
        /// </summary>
        public void IdentifyUserForTouchControl(string strKey, string strIV)
        {
            EDSUser objUser;
            int intFingerID;
            int intCode = WaitForEnrolledTouch(null, null, out objUser, out intFingerID);
            byte[] byUserName = null;
            byte[] byDomain = null;
            byte[] byPassword = null;
            if (1 == intCode)
            {
                CAesEncrypt objAes = new CAesEncrypt();
                objAes.EncryptByteFromByte(Encoding.Unicode.GetBytes(objUser.UserName), strKey, strIV, out byUserName);
                objAes.EncryptByteFromByte(Encoding.Unicode.GetBytes(objUser.DomainName), strKey, strIV, out byDomain);
                objAes.EncryptByteFromByte(Encoding.Unicode.GetBytes(objUser.Password ?? ""), strKey, strIV, out byPassword);
            }
            if (m_objLogger != null)
                m_objLogger.Trace("IdentifyUserForTouchControl: code " + intCode + ", finger " + intFingerID);

            IdentificationForTouchControlDelegate objHandlers = IdentificationUpdateForTouchControl;
            if (null != objHandlers)
            {
                objHandlers(intCode, intFingerID, byUserName, byDomain, byPassword);
            }
        }

        /// <summary>
        /// Waits for a touch of the user and matches it against the user's enrolled prints; the
        /// result goes to VerificationUpdateForWebLogon and is returned. The calling thread's
        /// dispatcher keeps running meanwhile, so that work posted to it (such as Abort) is done.
        /// bRegistration (saving a new log-in) and intType (which password job asks) do not change
        /// the check.
        /// </summary>
        public int VerifyUserForWebLogon(string strUserName, string strDomainName, bool bRegistration, int intType)
        {
            int intCode = VerifyOnCallingThread(strUserName, strDomainName);
            if (m_objLogger != null)
                m_objLogger.Trace("VerifyUserForWebLogon: code " + intCode);

            VerificationForWebLogonDelegate objHandlers = VerificationUpdateForWebLogon;
            if (null != objHandlers)
            {
                objHandlers(intCode, false);
            }
            return intCode;
        }

        /// <summary>
        /// Waits for a touch of the user and matches it against the user's enrolled prints (-2 at
        /// once when no sensor is connected); the result goes to VerificationUpdateForFPR before
        /// it is returned. The calling thread's dispatcher keeps running meanwhile.
        /// </summary>
        public int VerifyUserForFPR(string strUserName, string strDomainName)
        {
            int intCode = COAE.GetInstance().IsSensorConnected() ? VerifyOnCallingThread(strUserName, strDomainName) : -2;
            if (m_objLogger != null)
                m_objLogger.Trace("VerifyUserForFPR: code " + intCode);

            VerificationForFPRDelegate objHandlers = VerificationUpdateForFPR;
            if (null != objHandlers)
            {
                objHandlers(intCode);
            }
            return intCode;
        }

        /// <summary>
        /// As VerifyUserForFPR, for unlocking the locked program; the result goes to
        /// VerificationUpdateForLock. With the swipe lock on (AutoLock.m_settings), touches that do
        /// not match are answered by another wait: after Number of them the sensor takes no touch
        /// for LockOut seconds, and then Number tries follow again.
        /// </summary>
        public int VerifyUserForLock(string strUserName, string strDomainName)
        {
            int intCode = -2;
            int nFailed = 0;
            while (COAE.GetInstance().IsSensorConnected() && -1 == (intCode = VerifyOnCallingThread(strUserName, strDomainName))
                && AutoLock.m_settings.IsSwipLockStatus)
            {
                if (0 == ++nFailed % Math.Max(1, AutoLock.m_settings.Number))
                {
                    DispatcherFrame objFrame = new DispatcherFrame();
                    using (new Timer(o => objFrame.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() => objFrame.Continue = false)),
                        null, AutoLock.m_settings.LockOut * 1000, Timeout.Infinite))
                    {
                        Dispatcher.PushFrame(objFrame);
                    }
                }
            }
            if (m_objLogger != null)
                m_objLogger.Trace("VerifyUserForLock: code " + intCode);

            VerificationForLockDelegate objHandlers = VerificationUpdateForLock;
            if (null != objHandlers)
            {
                objHandlers(intCode);
            }
            return intCode;
        }

        /// <summary>
        /// Starts (true) or stops (false) watching the sensor for one listener; while any listener
        /// is left, a change of the sensor's connection is raised through CheckSensorForFPR on the
        /// thread of the first listener.
        /// </summary>
        public void ListenSensorEvent(bool bListen)
        {
            lock (m_objLock)
            {
                if (bListen && 1 == ++m_nSensorListeners)
                {
                    m_objSensorContext = SynchronizationContext.Current;
                    m_bSensorConnected = COAE.GetInstance().IsSensorConnected();
                    m_objSensorTimer = new Timer(o => CheckSensor(), null, 500, 500);
                }
                else if (!bListen && m_nSensorListeners > 0 && 0 == --m_nSensorListeners)
                {
                    m_objSensorTimer.Dispose();
                    m_objSensorTimer = null;
                }
            }
        }

        private void CheckSensor()
        {
            bool bConnected = COAE.GetInstance().IsSensorConnected();
            SynchronizationContext objContext;
            lock (m_objLock)
            {
                if (null == m_objSensorTimer || bConnected == m_bSensorConnected)
                {
                    return;
                }
                m_bSensorConnected = bConnected;
                objContext = m_objSensorContext;
            }
            if (m_objLogger != null)
                m_objLogger.Trace("Sensor connected: " + bConnected);

            SendOrPostCallback objRaise = o =>
            {
                CheckSensorForFPRDelegate objHandlers = CheckSensorForFPR;
                if (null != objHandlers)
                {
                    objHandlers(bConnected);
                }
            };
            if (null != objContext)
            {
                objContext.Post(objRaise, null);
            }
            else
            {
                objRaise(null);
            }
        }

        /// <summary>
        /// Ends a verification that waits for a touch; it then reports -2.
        /// </summary>
        public void Abort()
        {
            COAE.GetInstance().AbortAuthenticationTransaction();
        }

        /// <summary>
        /// Runs WaitForEnrolledTouch for the user on a thread of its own while the calling
        /// thread's dispatcher keeps running, so that work posted to it (such as Abort) is done.
        /// </summary>
        /// <returns>1 matched, -1 no match, -2 aborted</returns>
        private int VerifyOnCallingThread(string strUserName, string strDomainName)
        {
            int intCode = -2;
            DispatcherFrame objFrame = new DispatcherFrame();
            Thread objWaiter = new Thread(() =>
            {
                EDSUser objUser;
                int intFingerID;
                try
                {
                    intCode = WaitForEnrolledTouch(strUserName, strDomainName, out objUser, out intFingerID);
                }
                finally
                {
                    objFrame.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() => objFrame.Continue = false));
                }
            });
            objWaiter.IsBackground = true;
            objWaiter.Start();
            // An abort is only heard once the transaction has begun.
            while (objWaiter.IsAlive && !COAE.GetInstance().IsAuthenticationInProgress())
            {
                Thread.Sleep(10);
            }
            Dispatcher.PushFrame(objFrame);
            objWaiter.Join();
            return intCode;
        }

        /// <summary>
        /// Runs one authentication transaction: waits for a touch and looks for an enrolled print
        /// of the given user (of every user when strUserName is null) that matches it.
        /// </summary>
        /// <returns>1 matched (user and finger set), -1 no match, -2 aborted</returns>
        private int WaitForEnrolledTouch(string strUserName, string strDomainName, out EDSUser objUser, out int intFingerID)
        {
            objUser = null;
            intFingerID = -1;
            IOAE objEngine = COAE.GetInstance();
            objEngine.BeginTransaction(false);
            try
            {
                byte[] byTouched;
                if (1 != objEngine.WaitForTouch(out byTouched))
                {
                    return -2;
                }
                EDSUserCollection objUsers = null;
                CEnrollmentDatastore.GetInstance().GetAllUsersInfo(ref objUsers);
                foreach (EDSUser objCandidate in objUsers)
                {
                    if (null != strUserName && !objCandidate.Is(strUserName, strDomainName))
                    {
                        continue;
                    }
                    foreach (EDSFinger objFinger in objCandidate.Fingers)
                    {
                        if (objEngine.MatchTemplate(objFinger.Template, byTouched))
                        {
                            objUser = objCandidate;
                            intFingerID = objFinger.FingerID;
                            return 1;
                        }
                    }
                }
                return -1;
            }
            finally
            {
                objEngine.EndTransaction();
            }
        }
    }
}
