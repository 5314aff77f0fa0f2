// Enrollment: touches on the engine until three touches of the same finger agree, then the print
// is stored with the user's log-on in the enrollment datastore.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NLog;
using TrueSuite.EDS;
using TrueSuite.OAE;
using TrueSuite.OAE.Domain;

namespace TrueSuite.ENRL
{
    /// <summary>
    /// The enrollment module. StartEnrollment returns at once; the enrollment runs on its own
    /// thread and reports through EnrollmentUpdateEvent, posted to the caller's synchronization
    /// context when it has one (a UI thread), else raised on the enrollment thread.
    /// </summary>
    public class CEnrollmentModule
    {
        public delegate void EnrollmentUpdateDelegate(int intResultCode, string strDescription, int intCustomData, string strCustomData, int intFingerID);

        public const int ENROLLMENT_SUCCESS = 1;
        public const int ENROLLMENT_FAILURE = 2;
        public const int ENROLLMENT_SENSORERROR = 3;
        public const int ENROLLMENT_FeatureGenerationFailed = 4;
        public const int ENROLLMENT_MOREGOODSWIPE = 5;
        public const int ENROLLMENT_GOODSWIPE = 6;
        public const int ENROLLMENT_BADSWIPE = 7;
        public const int ENROLLMENT_DUPLICATED = 8;
        public const int ENROLLMENT_SENSOR_NOT_FOUND = 9;
        public const int ENROLLMENT_SENSOR_UNPLUGGED = 10;

        /// <summary>
        /// Touches of one finger that must agree before its print is enrolled.
        /// </summary>
        private const int m_nSwipesNeeded = 3;

        private static CEnrollmentModule m_objModule = null;
        private static readonly object m_objLock = new object();
        private static Logger m_objLogger = LogManager.GetLogger("TrueSuite.ENRL.Log");

        private Thread m_thdEnrollment = null;
        private volatile bool m_bAbort = false;

        public event EnrollmentUpdateDelegate EnrollmentUpdateEvent;

        /// <summary>
        /// Gets object (Note: it is singleton class so only one instance will be created)
        /// </summary>
        public static CEnrollmentModule GetInstance()
        {
            lock (m_objLock)
            {
                if (null == m_objModule)
                {
                    m_objModule = new CEnrollmentModule();
                }
                return m_objModule;
            }
        }

        /// <summary>
        /// Starts enrolling a finger (an eFingerType number) of the user, whose log-on password is
        /// stored with the print.
        /// </summary>
        public void StartEnrollment(string strUserName, string strDomainName, int intFingerID, string strPassword)
        {
            SynchronizationContext objContext = SynchronizationContext.Current;
            if (!COAE.GetInstance().IsSensorConnected())
            {
                Raise(objContext, ENROLLMENT_SENSOR_NOT_FOUND, 0, intFingerID);
                return;
            }
            m_bAbort = false;
            m_thdEnrollment = new Thread(() => Enroll(strUserName, strDomainName, intFingerID, strPassword, objContext));
            m_thdEnrollment.IsBackground = true;
            m_thdEnrollment.Start();
        }

        /// <summary>
        /// Ends a running enrollment without storing anything.
        /// </summary>
        public void AbortEnrollment()
        {
            m_bAbort = true;
            COAE.GetInstance().AbortEnrollmentTransaction();
            Thread thdEnrollment = m_thdEnrollment;
            if (null != thdEnrollment && Thread.CurrentThread != thdEnrollment)
            {
                thdEnrollment.Join();
            }
        }

        /// <summary>
        /// Ends a running enrollment and starts one for another finger; the handlers of
        /// EnrollmentUpdateEvent stay subscribed.
        /// </summary>
        public void RestartEnrollment(string strUserName, string strDomainName, int intFingerID, string strPassword)
        {
            AbortEnrollment();
            StartEnrollment(strUserName, strDomainName, intFingerID, strPassword);
        }

        private void Enroll(string strUserName, string strDomainName, int intFingerID, string strPassword, SynchronizationContext objContext)
        {
            IOAE objEngine = COAE.GetInstance();
            byte[] byFirst = null;
            int nGood = 0;
            bool bUnplugged = false;
            objEngine.BeginTransaction(true);
            // The sensor is watched while the enrollment waits: pulling it out ends the wait.
            using (new Timer(o => { if (!objEngine.IsSensorConnected()) { bUnplugged = true; objEngine.AbortEnrollmentTransaction(); } }, null, 500, 500))
            try
            {
                while (nGood < m_nSwipesNeeded)
                {
                    byte[] byTouched;
                    if (m_bAbort || 1 != objEngine.WaitForTouch(out byTouched))
                    {
                        if (bUnplugged && !m_bAbort)
                        {
                            Raise(objContext, ENROLLMENT_SENSOR_UNPLUGGED, 0, intFingerID);
                        }
                        return;
                    }
                    if (null == byFirst && IsEnrolledElsewhere(objEngine, byTouched, strUserName, strDomainName, intFingerID))
                    {
                        Raise(objContext, ENROLLMENT_DUPLICATED, 0, intFingerID);
                    }
                    else if (null != byFirst && !objEngine.MatchTemplate(byFirst, byTouched))
                    {
                        Raise(objContext, ENROLLMENT_BADSWIPE, OAEDefs.DSID_USAGEFEEDBACK_WRONG_FINGER, intFingerID);
                    }
                    else
                    {
                        byFirst = byTouched;
                        if (++nGood < m_nSwipesNeeded)
                        {
                            Raise(objContext, ENROLLMENT_GOODSWIPE, 0, intFingerID);
                        }
                    }
                }
            }
            finally
            {
                objEngine.EndTransaction();
            }

            int intResult = ENROLLMENT_SUCCESS;
            try
            {
                CEnrollmentDatastore.GetInstance().SaveEnrolledFinger(strUserName, strDomainName, strPassword, intFingerID, byFirst);
            }
            catch (Exception e)
            {
                if (m_objLogger != null)
                    m_objLogger.Error("Storing the enrolled print failed: " + e.Message);
                intResult = ENROLLMENT_FAILURE;
            }
            Raise(objContext, intResult, 0, intFingerID);
        }

        /// <summary>
        /// True when the print is already enrolled, other than as this user's same finger.
        /// </summary>
        private static bool IsEnrolledElsewhere(IOAE objEngine, byte[] byTouched, string strUserName, string strDomainName, int intFingerID)
        {
            EDSUserCollection objUsers = null;
            CEnrollmentDatastore.GetInstance().GetAllUsersInfo(ref objUsers);
            foreach (EDSUser objUser in objUsers)
            {
                bool bSameUser = objUser.Is(strUserName, strDomainName);
                foreach (EDSFinger objFinger in objUser.Fingers)
                {
                    if (!(bSameUser && objFinger.FingerID == intFingerID) && objEngine.MatchTemplate(objFinger.Template, byTouched))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IsSensorConnected()
        {
            return COAE.GetInstance().IsSensorConnected();
        }

        /// <summary>
        /// Tells whether the sensor can keep a payload (the log-on password) with a print (it has
        /// sound flash) and whether it runs in its secure mode; both false without a sensor.
        /// </summary>
        public void GetSensorProperty(ref bool bPayloadExist, ref bool bVMode)
        {
            bool bIsSecurity, bIsInit, bHaveFlash, bFlashCorrupt;
            int intSensorID;
            bool bConnected = COAE.GetInstance().GetSensorAllProperty(out bIsSecurity, out bIsInit, out intSensorID, out bHaveFlash, out bFlashCorrupt);
            bPayloadExist = bConnected && bHaveFlash && !bFlashCorrupt;
            bVMode = bConnected && bIsSecurity;
        }

        /// <summary>
        /// Gets the sensor's model id.
        /// </summary>
        public int GetSensorID()
        {
            bool bIsSecurity, bIsInit, bHaveFlash, bFlashCorrupt;
            int intSensorID;
            COAE.GetInstance().GetSensorAllProperty(out bIsSecurity, out bIsInit, out intSensorID, out bHaveFlash, out bFlashCorrupt);
            return intSensorID;
        }

        private static EDSUser ReadUser(string strUserName, string strDomainName)
        {
            EDSUser objUser = null;
            CEnrollmentDatastore.GetInstance().GetUser(strUserName, strDomainName, ref objUser);
            return objUser;
        }

        /// <summary>
        /// Gives the fingers (eFingerType numbers, ascending) the user enrolled and returns their
        /// count.
        /// </summary>
        public int GetEnrolledFingerIDs(string strUserName, string strDomainName, out int[] arrFingerIDs)
        {
            EDSUser objUser = ReadUser(strUserName, strDomainName);
            arrFingerIDs = null == objUser ? new int[0] : objUser.Fingers.Select(f => f.FingerID).OrderBy(n => n).ToArray();
            return arrFingerIDs.Length;
        }

        /// <summary>
        /// Gives every user with an enrolled print and their fingers; false when the store cannot
        /// be read.
        /// </summary>
        public bool GetAllEnrolledUserInfo(out List<UserInfo> lstUsers)
        {
            EDSUserCollection objUsers = null;
            bool bRead = 1 == CEnrollmentDatastore.GetInstance().GetAllUsersInfo(ref objUsers);
            lstUsers = objUsers.Where(u => u.Fingers.Count > 0).Select(u => new UserInfo
            {
                UserName = u.UserName,
                DomainName = u.DomainName,
                FingerIndexList = u.Fingers.Select(f => (eFingerType)f.FingerID).OrderBy(f => f).ToList()
            }).ToList();
            return bRead;
        }

        /// <summary>
        /// Removes one enrolled print of the user; false when it was not enrolled.
        /// </summary>
        public bool DeleteEnrolledFinger(string strUserName, string strDomainName, int intFingerID)
        {
            return CEnrollmentDatastore.GetInstance().DeleteEnrolledFinger(strUserName, strDomainName, intFingerID);
        }

        /// <summary>
        /// Removes the user with their prints, log-on and settings.
        /// </summary>
        public void DeleteEnrolledUser(string strUserName, string strDomainName)
        {
            CEnrollmentDatastore.GetInstance().DeleteUser(strUserName, strDomainName);
        }

        /// <summary>
        /// Removes every user.
        /// </summary>
        public void DeleteAllEnrolledUser()
        {
            CEnrollmentDatastore.GetInstance().Save(new EDSUserCollection());
        }

        /// <summary>
        /// Turns Windows log-on with a finger on (1) or off (0) for the user.
        /// </summary>
        public void SetWinLogOnStatus(string strUserName, string strDomainName, int intStatus)
        {
            CEnrollmentDatastore.GetInstance().SetWinLogOnStatus(strUserName, strDomainName, intStatus);
        }

        public int GetWinLogOnStatus(string strUserName, string strDomainName)
        {
            EDSUser objUser = ReadUser(strUserName, strDomainName);
            return null == objUser ? 0 : objUser.WinLogOn;
        }

        /// <summary>
        /// 1 when a log-on password is kept with the user's enrollment, else 0.
        /// </summary>
        public int IsUserPasswordProtected(string strUserName, string strDomainName)
        {
            EDSUser objUser = ReadUser(strUserName, strDomainName);
            return (null == objUser || string.IsNullOrEmpty(objUser.Password)) ? 0 : 1;
        }

        /// <summary>
        /// Gets the log-on password kept with the user's prints (unchanged when the user is not
        /// enrolled).
        /// </summary>
        public void GetPasswordFromPayload(string strUserName, string strDomainName, ref string strPassword)
        {
            EDSUser objUser = ReadUser(strUserName, strDomainName);
            if (null != objUser)
            {
                strPassword = objUser.Password;
            }
        }

        /// <summary>
        /// The same password as GetPasswordFromPayload: it is kept with the enrollment, not in a
        /// blob of the sensor.
        /// </summary>
        public void GetPasswordFromBlob(string strUserName, string strDomainName, ref string strPassword)
        {
            GetPasswordFromPayload(strUserName, strDomainName, ref strPassword);
        }

        private void Raise(SynchronizationContext objContext, int intResultCode, int intCustomData, int intFingerID)
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Enrollment update " + intResultCode + " for finger " + intFingerID);
            EnrollmentUpdateDelegate objHandlers = EnrollmentUpdateEvent;
            if (null == objHandlers)
            {
                return;
            }
            if (null != objContext)
            {
                objContext.Post(o => objHandlers(intResultCode, "", intCustomData, "", intFingerID), null);
            }
            else
            {
                objHandlers(intResultCode, "", intCustomData, "", intFingerID);
            }
        }
    }
}
