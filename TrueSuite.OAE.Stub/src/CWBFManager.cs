using System;
using NLog;
using TrueSuite.OAE;
using TrueSuite.OAE.Domain;

namespace TrueSuite.OAE.Stub
{
    /** CWBFManager class
     */
    public class CWBFManager
    {
        /// <summary>
        /// Null after a failed lookup; every trace call checks for it.
        /// </summary>
        private static NLog.Logger m_objLogger = null;
        private static CWBFManager m_objWBFManager = null;
        private IOAE m_isensor;

        static CWBFManager()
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
        /// <returns>CWBFManager</returns>
        public static CWBFManager GetInstance()
        {
            // No lock; a race on first use can create two instances.
            if (null == m_objWBFManager)
            {
                m_objWBFManager = new CWBFManager();
            }
            return m_objWBFManager;
        }

        public void WBFInitializeSystem()
        {
            m_isensor.WBFInitializeSystem();
        }

        public void WBFCloseSystem()
        {
            m_isensor.WBFCloseSystem();
        }

        /// <summary>
        /// Returns the engine's int code as is; bStatus and sourceType are whatever the engine
        /// writes.
        /// </summary>
        public int GetWinBioEnabled(out bool bStatus, out uint sourceType)
        {
            return m_isensor.GetWinBioEnabled(out bStatus, out sourceType);
        }
        public int GetWinBioLoginEnabled(out bool bStatus, out uint sourceType)
        {
            return m_isensor.GetWinBioLoginEnabled(out bStatus, out sourceType);
        }
        public int GetWinBioDomainLoginEnabled(out bool bStatus, out uint sourceType)
        {
            return m_isensor.GetWinBioDomainLoginEnabled(out bStatus, out sourceType);
        }

        /// <summary>
        /// User and domain pass through unchecked, so null or empty handling is left to the engine.
        /// </summary>
        public void GetMapUserForWinLogonStatus(string strUserName, string strDomainName, out bool bStatus)
        {
            m_isensor.GetMapUserForWinLogonStatus(strUserName, strDomainName, out bStatus);
        }
        public CWBFManager()
        {
            try
            {
                if (null != m_objLogger)
                    m_objLogger.Trace("Entering CWBFManager()");
                // Clears the shared cached instance, so any later GetInstance builds a new
                // manager.
                Init();
                m_isensor = COAE.GetInstance();
                m_isensor.Initialize();
                if (null != m_objLogger)
                    m_objLogger.Trace("CWBFManager() Completed");
            }
            catch (Exception ex)
            {
                // Errors from COAE.GetInstance or Initialize are logged; only a failed lookup is
                // passed to the caller, so a failed Initialize still leaves the manager on the engine.
                if (null != m_objLogger)
                    m_objLogger.Error("CWBFManager() failed: " + ex.ToString());
                if (null == m_isensor)
                    throw;
            }
        }
        private void Init()
        {
            m_objWBFManager = null;
        }
    }
}
