using System;
using NLog;
using TrueSuite.OAE;
using TrueSuite.OAE.Domain;

namespace TrueSuite.OAE.Stub
{
    /** CMiscManager class
     */
    public class CMiscManager
    {
        /// <summary>
        /// Null when the logger lookup fails; tracing is then skipped.
        /// </summary>
        private static NLog.Logger m_objLogger = null;
        private static CMiscManager m_objMiscManager = null;
        private IOAE m_isensor;

        static CMiscManager()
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
        /// <returns>CMiscManager</returns>
        public static CMiscManager GetInstance()
        {
            // Not thread safe; parallel first calls can each construct.
            if (null == m_objMiscManager)
            {
                m_objMiscManager = new CMiscManager();
            }
            return m_objMiscManager;
        }

        /// <summary>
        /// App check the SDK type
        /// </summary>
        /// <returns>eSDKType</returns>
        public eSDKType GetSDKType()
        {
            // The facade exposes this result, and CLEDManager.SupportLED requires STANDARD.
            return m_isensor.GetSDKType();
        }

        public void Test()
        {
            m_isensor.Test();
        }

        /// <summary>
        /// Public; the facade builds its own instance here instead of using GetInstance.
        /// </summary>
        public CMiscManager()
        {
            

            try
            {
                if (null != m_objLogger)
                    m_objLogger.Trace("Entering CMiscManager()");
                // Resets the cached singleton field as a side effect of construction.
                Init();
                m_isensor = COAE.GetInstance();
                m_isensor.Initialize();
                if (null != m_objLogger)
                    m_objLogger.Trace("CMiscManager() Completed");
            }
            catch (Exception ex)
            {
                // Failures are logged; they are passed on only when no engine was found, so a
                // failed Initialize still leaves the manager on the engine.
                if (null != m_objLogger)
                    m_objLogger.Error("CMiscManager() failed: " + ex);
                if (null == m_isensor)
                    throw;
            }
        }
        private void Init()
        {
            m_objMiscManager = null;
        }
    }
}
