using System;
using NLog;
using TrueSuite.OAE;
using TrueSuite.OAE.Domain;

namespace TrueSuite.OAE.Stub
{
    /** CPBASettingsManager class
     */
    public class CPBASettingsManager
    {
        /// <summary>
        /// Stays null when the logger lookup throws, so every trace call in this class checks for
        /// null first.
        /// </summary>
        private static NLog.Logger m_objLogger = null;
        private static CPBASettingsManager m_objPBASettingsManager = null;
        private IOAE m_isensor;

        /// <summary>
        /// Runs once before first use; a failed lookup leaves logging off instead of failing type
        /// initialization.
        /// </summary>
        static CPBASettingsManager()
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
        /// <returns>CPBASettingsManager</returns>
        public static CPBASettingsManager GetInstance()
        {
            // The check is not locked, so two threads calling at once can each build an instance.
            if (null == m_objPBASettingsManager)
            {
                m_objPBASettingsManager = new CPBASettingsManager();
            }
            return m_objPBASettingsManager;
        }

        /// <summary>
        /// Enable PBA
        /// </summary>
        /// <returns>true if sucessfull and false if unsucessful </returns>
        public bool EnablePBA(bool IsEnableSSO)
        {           
            // The flag goes to the engine along with enabling PBA; the facade passes true to turn
            // SSO on and false both to enable PBA and to disable SSO.
            if (m_isensor.EnablePBA(IsEnableSSO))
            {               
                return true;
            }
            return false;
        }

        /// <summary>
        /// Disable PBA
        /// </summary>
        /// <returns>true if sucessfull and false if unsucessful </returns>
        public bool DisablePBA()
        {            
            if (m_isensor.DisablePBA())
            {               
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets PBA status
        /// </summary>
        /// <param name="PBAStatus">if PBA(Pre boot authentication)is enabled  then return true else false</param>
        /// <param name="SSOStatus">if SSO is enabled then return true else false</param>
        /// <returns>true if sucessfull and false if unsucessful </returns>
        public bool GetPBAStatus(out bool PBAStatus, out bool SSOStatus)
        {
            // Out parameters must be assigned before the engine call, which takes them by ref.
            PBAStatus = false;
            SSOStatus = false;          
            if (m_isensor.GetPBAStatus(ref PBAStatus, ref SSOStatus))
            {           
                return true;
            }
            return false;
        }

        /// <summary>
        /// The values come straight from the engine; this class neither checks nor maps them.
        /// </summary>
        public bool GetSensorAllProperty(out bool bIsSecurity, out bool bIsInit, out Int32 m_SensorID, out bool bHaveFlash, out bool bFlashCorrupt)
        {
            return m_isensor.GetSensorAllProperty(out bIsSecurity, out bIsInit, out m_SensorID, out bHaveFlash, out bFlashCorrupt);
        }

        public bool RecoverySensorFlash()
        {
            return m_isensor.RecoverySensorFlash();
        }
        /// <summary>
        /// Public, so callers can build extra instances past GetInstance, and the facade does.
        /// </summary>
        public CPBASettingsManager()
        {
            try
            {
                if (null != m_objLogger)
                    m_objLogger.Trace("Entering CPBASettingsManager()");
                // Init clears the shared singleton field, so an instance cached by GetInstance is
                // dropped whenever any instance is built here.
                Init();
                m_isensor = COAE.GetInstance();
                // Initialize runs on the shared engine once per manager that is built, so the
                // engine sees it several times.
                m_isensor.Initialize();
                if (null != m_objLogger)
                    m_objLogger.Trace("CPBASettingsManager() Completed");
            }
            catch (Exception ex)
            {
                // A failed engine lookup or Initialize is logged; only a failed lookup is passed on,
                // so a failed Initialize still leaves the manager on the engine.
                if (null != m_objLogger)
                    m_objLogger.Error(ex.ToString());
                if (null == m_isensor)
                    throw;
            }
        }
        private void Init()
        {
            m_objPBASettingsManager = null;
        }
    }
}
