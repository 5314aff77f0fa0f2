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
    /// The authentication module. Its calls block until a touch or an abort and raise their
    /// result event on the calling thread before they return.
    /// </summary>
    public class CAuthenticationModule
    {
        private static CAuthenticationModule m_objModule = null;
        private static readonly object m_objLock = new object();
        private static Logger m_objLogger = LogManager.GetLogger("TrueSuite.AUTH.Log");

        public event IdentificationForTouchControlDelegate IdentificationUpdateForTouchControl;
        public event VerificationForWebLogonDelegate VerificationUpdateForWebLogon;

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
        /// Ends a verification that waits for a touch; it then reports -2.
        /// </summary>
        public void Abort()
        {
            COAE.GetInstance().AbortAuthenticationTransaction();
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
