/*
 * Forwards LED light-show calls to the engine returned by COAE.GetInstance, and decides whether
 * LEDs are usable from three engine checks. The constructor fetches and initializes that engine,
 * and the static constructor sets up a logger that every trace checks for null.
 */
using System;
using NLog;
using TrueSuite.OAE;
using TrueSuite.OAE.Domain;

namespace TrueSuite.OAE.Stub
{
    public class CLEDManager
    {
        private static NLog.Logger m_objLogger = null;
        private static CLEDManager m_objLEDManager = null;
        /// <summary>
        /// Set in the constructor before Initialize runs, and an exception thrown before it is set
        /// is rethrown, so every built instance holds a non-null engine.
        /// </summary>
        private IOAE m_isensor;

        static CLEDManager()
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
        /// <returns>CLEDManager</returns>
        public static CLEDManager GetInstance()
        {
            if (null == m_objLEDManager)
            {
                m_objLEDManager = new CLEDManager();
            }
            return m_objLEDManager;
        }

        public void EnableLightShow(bool bEnable)
        {
            m_isensor.EnableLightShow(bEnable);
        }

        public bool GetEnableLightShow()
        {
            return m_isensor.GetEnableLightShow();
        }

        public void SetLightShow(string xmlPath)
        {
            m_isensor.SetLightShow(xmlPath);
        }

        public bool SupportLED()
        {
            bool bReturn = false;

            // All three must hold, and && stops at the first false, so a disconnected sensor skips
            // the SDK and LED queries.
            if ((m_isensor.IsSensorConnected()) &&
                (m_isensor.GetSDKType() == eSDKType.STANDARD) &&
                (m_isensor.IsLEDSupported()))
            {
                bReturn = true;
            }

            return bReturn;
        }

        public CLEDManager()
        {


            try
            {
                if (null != m_objLogger)
                    m_objLogger.Trace("Entering CLEDManager()");
                Init();
                m_isensor = COAE.GetInstance();
                m_isensor.Initialize();
                if (null != m_objLogger)
                    m_objLogger.Trace("CLEDManager() Completed");
            }
            catch (Exception ex)
            {
                // The error is logged; it is passed on only when no engine was found, so a failed
                // Initialize still leaves the manager on the engine.
                if (null != m_objLogger)
                    m_objLogger.Error("CLEDManager() failed: " + ex);
                if (null == m_isensor)
                    throw;
            }
        }
        private void Init()
        {
            // Clears the cached instance on each construction; GetInstance then stores the new
            // object, while a direct new leaves the cache empty until GetInstance builds another.
            m_objLEDManager = null;
        }
    }
}
