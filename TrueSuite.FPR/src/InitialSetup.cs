using System;
using TrueSuite.ENRL;
using TrueSuite.AUTH;
using TrueSuite.EDS;
using System.Windows;
using NLog;
using System.Security.Principal;

namespace TrueSuite.FPR
{
    /// <summary>
    /// This class used for Initialization perform on Logon Form
    /// </summary>
    internal class InitialSetup
    {
        #region private variables
        /// <summary>
        /// Flag value of User verification
        /// </summary>
        bool m_UserVerified;

        /// <summary>
        /// Flag value of User Lock verification
        /// </summary>
        bool m_UserLockVerified;

        /// <summary>
        /// object for logger
        /// </summary>
        Logger m_objLogger = null;

        /// <summary>
        /// Public field holding a password string; it starts empty and nothing in this class reads
        /// or writes it.
        /// </summary>
        public string m_strPassword = string.Empty;
        #endregion

        #region constructor and destructor
        /// <summary>
        /// Default constructor for InitialSetup class which creates object of Logger
        /// </summary>
        public InitialSetup()
        {
            try
            {
                // A failure to get the logger leaves it null, and every trace call below checks
                // for null first, so logging is optional.
                m_objLogger = LogManager.GetLogger("TrueSuite.FPR.log");
            }
            catch (Exception)
            {
                m_objLogger = null;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// This method checks LoginUser is enrolled or not
        /// </summary>
        /// <param name="strUserName">Logged in user name</param>
        /// <param name="strDomainName">Logged in Domain name</param>
        /// <param name="lstFingerIDs">Out : respected Finger IDs of done entry.</param>
        /// <param name="intEnrolledFingerCount">Out : Count of enrolled Fingers of login user</param>
        /// <returns>If User is Enrolled User then return true, else false</returns>
        public bool IsEnrolledUser(string strUserName, string strDomainName, out int[] lstFingerIDs, out int intEnrolledFingerCount)
        {
            // Logs before the enrollment query so a hang or exception inside it can be located
            // from the trace.
            if(m_objLogger != null)
                m_objLogger.Trace("Inside IsEnrolledUser, before calling CEnrollmentModule.GetInstance().GetEnrolledFingerIDs ");

            intEnrolledFingerCount = CEnrollmentModule.GetInstance().GetEnrolledFingerIDs(strUserName, strDomainName, out lstFingerIDs);
           
            // A count of zero or less means not enrolled; lstFingerIDs is still set by the callee
            // in that case.
            if (intEnrolledFingerCount > 0)
            {
                if(m_objLogger != null)
                    m_objLogger.Trace("Inside IsEnrolledUser, Login user is a enrolled user ");
                return true;
            }
            
            if(m_objLogger != null)
                m_objLogger.Trace("Inside IsEnrolledUser, not enrolled user ");

            return false;
        }

        
        /// <summary>
        /// This Method checks whether the sensor is connected or not
        /// </summary>
        /// <returns>Is Sensor Connected</returns>
        public static bool SensorConnected()
        {
            return CEnrollmentModule.GetInstance().IsSensorConnected();
        }
        

        /// <summary>
        /// This method checks whether login user is verified or not
        /// </summary>
        /// <param name="strUserName">Logged in user name</param>
        /// <param name="strDomainName">Logged in Domain name</param>
        /// <returns>Return true if LoginUser is verified else return false</returns>
        public bool IsUserVerified(string strUserName, string strDomainName)
        {
            if(m_objLogger != null)
                m_objLogger.Trace("Inside IsUserVerified, before calling CAuthenticationModule.GetInstance().VerifyUserForFPR ");
            // The handler is attached before the call so a result raised during VerifyUserForFPR
            // is caught; it detaches itself on the first callback.
            m_UserVerified = false;
            CAuthenticationModule.GetInstance().VerificationUpdateForFPR += new VerificationForFPRDelegate(VerificationForFPREventHandler);
            CAuthenticationModule.GetInstance().VerifyUserForFPR(strUserName,strDomainName);

            // Reads the flag straight after the call, so a true result needs the callback to have
            // run before VerifyUserForFPR returned. The flag is cleared before each call, so an
            // earlier success on this instance does not carry over.
            if (m_UserVerified)
            {
                return true;                
            }

            return false;
        }

        /// <summary>
        /// This method checks whether login user is verified or not
        /// </summary>
        /// <param name="strUserName">Logged in user name</param>
        /// <param name="strDomainName">Logged in Domain name</param>
        /// <returns>Return true if LoginUser is verified else return false</returns>
        public bool IsUserVerifiedForLock(string strUserName, string strDomainName)
        {
            if(m_objLogger != null)
                m_objLogger.Trace("Inside IsUserVerified, before calling CAuthenticationModule.GetInstance().VerifyUserForLock ");
            // Same pattern as IsUserVerified, with its own flag and event so lock checks and
            // sign-in checks do not share state.
            m_UserLockVerified = false;
            CAuthenticationModule.GetInstance().VerificationUpdateForLock += new VerificationForLockDelegate(VerificationForLockEventHandler);
            CAuthenticationModule.GetInstance().VerifyUserForLock(strUserName, strDomainName);

            if (m_UserLockVerified)
            {
                return true;
            }
            return false;
        }
        #endregion 

        #region Event Handler Methods
        /// <summary>
        /// Event Handler for verification event
        /// </summary>
        /// <param name="intAuthenticationCode">Verification status flag</param>
        private void VerificationForFPREventHandler(int intAuthenticationCode)
        {
            // Detaches first so one verification yields one callback even if the module raises the
            // event again.
            CAuthenticationModule.GetInstance().VerificationUpdateForFPR -= new VerificationForFPRDelegate(VerificationForFPREventHandler);
            // 1 sets verified, -1 clears it, -2 only logs and leaves the flag as it was; any other
            // code is ignored.
            if (intAuthenticationCode == 1)
            {
                m_UserVerified = true;

                if(m_objLogger != null)
                    m_objLogger.Trace("Inside VerificationForFPREventHandler, intAuthenticationCode == 1 ");                
            }
            else if (intAuthenticationCode == -1)
            {
                m_UserVerified = false;
                
                if(m_objLogger != null)
                    m_objLogger.Trace("Inside VerificationForFPREventHandler, intAuthenticationCode == -1 ");
            }
            else if (intAuthenticationCode == -2)
            {
                if(m_objLogger != null)
                    m_objLogger.Trace("Inside VerificationForFPREventHandler, intAuthenticationCode == -2 ");
            }
        }

        /// <summary>
        /// Event Handler for verification event
        /// </summary>
        /// <param name="intAuthenticationCode">Verification status flag</param>
        private void VerificationForLockEventHandler(int intAuthenticationCode)
        {
            // Detaches first so each lock verification is handled once.
            CAuthenticationModule.GetInstance().VerificationUpdateForLock -= new VerificationForLockDelegate(VerificationForLockEventHandler);
            // Codes are handled as in the FPR handler: 1 verified, -1 not verified, -2 logged
            // only.
            if (intAuthenticationCode == 1)
            {
                m_UserLockVerified = true;
                
                if(m_objLogger != null)
                    m_objLogger.Trace("Inside VerificationForLockEventHandler, intAuthenticationCode == 1 ");
            }
            else if (intAuthenticationCode == -1)
            {
                m_UserLockVerified = false;
                
                if(m_objLogger != null)
                    m_objLogger.Trace("Inside VerificationForLockEventHandler, intAuthenticationCode == -1 ");
            }
            else if (intAuthenticationCode == -2)
            {    
                if(m_objLogger != null)
                    m_objLogger.Trace("Inside VerificationForLockEventHandler, intAuthenticationCode == -2 ");
            }
        }

        #endregion

        #region enrollment check
        /// <summary>
        /// This method checks whether any user has enrolled in TrueSuite or not
        /// </summary>
        /// <returns>Return true if atleast one user has enrolled in TrueSuite else false</returns>
        public bool IsAnyUserEnrolledInTrueSuite()
        {
            // Only a return of exactly 1 counts as enrolled; any other value gives false.
            if (CEnrollmentDatastore.GetInstance().IsEnrollmentExistsForAnyUser() == 1)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
