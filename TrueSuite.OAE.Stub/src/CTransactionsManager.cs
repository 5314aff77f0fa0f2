using System;
using NLog;
using TrueSuite.OAE;
using TrueSuite.OAE.Domain;

namespace TrueSuite.OAE.Stub
{
    /** CTransactionsManager class
     */
    public class CTransactionsManager
    {
        /// <summary>
        /// Shared across instances; null when the logger lookup fails, and tracing is then skipped.
        /// </summary>
        private static NLog.Logger m_objLogger = null;
        private static CTransactionsManager m_objTransactionsManager = null;
        private IOAE m_isensor;

        static CTransactionsManager()
        {
            try
            {
                m_objLogger = LogManager.GetLogger("TrueSuite.OAE.Stub.Log");
            }
            catch (Exception ex)
            {
                m_objLogger = null;
            }
        }

        /// <summary>
        /// Gets object (Note: it is singleton class so only one instance will be created)
        /// </summary>
        /// <returns>CTransactionsManager</returns>
        public static CTransactionsManager GetInstance()
        {
            // Lazy and unlocked, so concurrent first calls are not guarded.
            if (null == m_objTransactionsManager)
            {
                m_objTransactionsManager = new CTransactionsManager();
            }
            return m_objTransactionsManager;
        }

        /// <summary>
        /// Abort the captured transaction
        /// </summary>
        public void AbortTransaction()
        {
            // Not exposed through IOAEStub; the facade only offers the enrollment and
            // authentication aborts.
            m_isensor.AbortTransaction();
        }

        /// <summary>
        /// Abort authentication transaction
        /// </summary>
        public void AbortAuthenticationTransaction()
        {
            m_isensor.AbortAuthenticationTransaction();
        }

        /// <summary>
        /// Abort Enrollment transaction 
        /// </summary>
        public void AbortEnrollmentTransaction()
        {
            m_isensor.AbortEnrollmentTransaction();
        }

        /// <summary>
        /// Returns whether transaction(authentication or enrollment) in progress or not
        /// </summary>
        /// <returns>true if in progress and false if not in progress </returns>
        public bool IsTransactionInProgress()
        {
            // Answers for either kind of run; the two checks below separate enrollment from
            // authentication.
            return m_isensor.IsTransactionInProgress();
        }

        /// <summary>
        /// Returns whether authentication in progress or not
        /// </summary>
        /// <returns>true if authentication transaction in progress and false if not in progress </returns>
        public bool IsAuthenticationInProgress()
        {
            return m_isensor.IsAuthenticationInProgress();
        }

        /// <summary>
        /// Returns whether Enrollment in progress or not
        /// </summary>
        /// <returns>true if enrollment transaction in progress and false if not in progress </returns>

        public bool IsEnrollmentInProgress()
        {
            return m_isensor.IsEnrollmentInProgress();
        }

        /// <summary>
        /// Trace messages here carry the CPBASettingsManager name, so log lines from this class
        /// look like they come from that one.
        /// </summary>
        public CTransactionsManager()
        {
           
            try
            {
                if (null != m_objLogger)
                    m_objLogger.Trace("Entering CPBASettingsManager()");
                // Drops the cached singleton, so GetInstance and direct construction do not share
                // one instance.
                Init();
                m_isensor = COAE.GetInstance();
                // Initialize is called on the shared engine again, once per manager built.
                m_isensor.Initialize();
                if (null != m_objLogger)
                    m_objLogger.Trace("CPBASettingsManager() Completed");
            }
            catch (Exception ex)
            {
                // The exception is logged; it is rethrown only when no engine was found, so no
                // manager is left with a null sensor and a failed Initialize keeps the engine.
                if (null != m_objLogger)
                    m_objLogger.Error("CTransactionsManager() failed: " + ex.ToString());
                if (null == m_isensor)
                    throw;
            }
        }
        private void Init()
        {
            m_objTransactionsManager = null;
        }
        
    }
}
