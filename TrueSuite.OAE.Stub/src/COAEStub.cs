using System;
using NLog;
using TrueSuite.OAE.Domain;

namespace TrueSuite.OAE.Stub
{
    /** COAEStub class
     */
    public class COAEStub : IOAEStub
    {
        /// <summary>
        /// Shared by all instances; null means tracing is skipped.
        /// </summary>
        private static NLog.Logger m_objlogger = null;
        private static COAEStub m_objCOAEStub = null;
        private CPBASettingsManager m_objPBASettingsManager;
        private CTransactionsManager m_objTransactionsManager;
        private CMiscManager m_objMiscManager;
        private CLEDManager m_objLEDManager;
        private CWBFManager m_objWBFManager;


        /// <summary>
        /// A failed logger lookup is swallowed here so the type still loads with logging off.
        /// </summary>
        static COAEStub()
        {
            try
            {
                m_objlogger = LogManager.GetLogger("TrueSuite.OAE.Stub.Log");
            }
            catch (Exception ex)
            {
                m_objlogger = null;
            }
        }
        /// <summary>
        /// Gets object (Note: it is singleton class so only one instance will be created)
        /// </summary>
        /// <returns>COAEStub</returns>
        public static COAEStub GetInstance()
        {
            // Unlocked lazy creation; concurrent first calls may each construct a stub.
            if (null == m_objCOAEStub)
            {
                m_objCOAEStub = new COAEStub();
            }

            return m_objCOAEStub;
        }

        /// <summary>
        /// Enable PBA
        /// </summary>
        /// <returns>true if sucessfull and false if unsucessful </returns>
        public bool EnablePBA()
        {
            if (null != m_objlogger)
                m_objlogger.Trace("Enter EnablePBA()");
            // Passing false enables PBA without SSO; this is the same call DisableSSO makes.
            if (m_objPBASettingsManager.EnablePBA(false))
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
            if (null != m_objlogger)
                m_objlogger.Trace("Enter DisablePBA()");
            if (m_objPBASettingsManager.DisablePBA())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Enable SSO
        /// </summary>
        /// <returns>true if sucessfull and false if unsucessful </returns>
        public bool EnableSSO()
        {
            if (null != m_objlogger)
                m_objlogger.Trace("Enter EnableSSO()");
            // SSO is turned on by enabling PBA with the SSO flag, so this also enables PBA.
            if (m_objPBASettingsManager.EnablePBA(true))
            {
                return true;
            }
            return false;
        }

        
        /// <summary>
        /// Disable SSO
        /// </summary>
        /// <returns>true if sucessfull and false if unsucessful </returns>
        public bool DisableSSO()
        {
            if (null != m_objlogger)
                m_objlogger.Trace("Enter DisableSSO()");
            // Re-enables PBA with SSO off instead of issuing a separate disable, so PBA is left
            // enabled afterwards.
            if (m_objPBASettingsManager.EnablePBA(false))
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
            // Set to false before the call, so callers see false/false if the manager returns
            // false.
            PBAStatus = false;
            SSOStatus = false;
            if (null != m_objlogger)
                m_objlogger.Trace("Enter GetPBAStatus()");

            if (m_objPBASettingsManager.GetPBAStatus(out PBAStatus, out SSOStatus))
            {                
                return true;
            }
            return false;
        }

        /// <summary>
        /// Abort enrollment transaction 
        /// </summary>
        public void AbortEnrollmentTransaction()
        {
            m_objTransactionsManager.AbortEnrollmentTransaction();
        }
        /// <summary>
        /// Abort authentication transaction
        /// </summary>
        public void AbortAuthenticationTransaction()
        {
            m_objTransactionsManager.AbortAuthenticationTransaction();
        }
        /// <summary>
        /// Returns whether transaction(authentication or enrollment) in progress or not
        /// </summary>
        /// <returns>true if in progress and false if not in progress </returns>
        public bool IsTransactionInProgress()
        {
            return m_objTransactionsManager.IsTransactionInProgress();
        }
        /// <summary>
        /// Returns whether Enrollment in progress or not
        /// </summary>
        /// <returns>true if Enrollment in progress and false if not in progress </returns>
        public bool IsEnrollmentInProgress()
        {
            return m_objTransactionsManager.IsEnrollmentInProgress();
        }

        /// <summary>
        /// Returns whether Authentication in progress or not
        /// </summary>
        /// <returns>true if Authentication in progress and false if not in progress </returns>
        public bool IsAuthenticationInProgress()
        {
            return m_objTransactionsManager.IsAuthenticationInProgress();
        }
        
        /// <summary>
        /// Get the controller all property
        /// </summary>
        /// <returns>true if sucessfull and false if unsucessful </returns>
        public bool GetSensorAllProperty(ref bool bIsSecurity, ref bool bIsInit, ref Int32 m_SensorID, ref bool bHaveFlash, ref bool bFlashCorrupt)
        {
            // The interface names the last argument bFlashOK while this passes bFlashCorrupt; the
            // engine decides which meaning holds.
            return m_objPBASettingsManager.GetSensorAllProperty(out bIsSecurity, out bIsInit, out m_SensorID, out bHaveFlash, out bFlashCorrupt);
        }
 
        /// <summary>
        /// Recovery the controller flash
        /// </summary>
        public bool RecoverySensorFlash()
        {
            return m_objPBASettingsManager.RecoverySensorFlash();
        }

        /// <summary>
        /// App check the SDK type
        /// </summary>
        /// <returns>eSDKType</returns>
        public eSDKType GetSDKType()
        {
            return m_objMiscManager.GetSDKType();
        }

        public void Test()
        {
            m_objMiscManager.Test();
        }

        public void EnableLightShow(bool bEnable)
        {
            m_objLEDManager.EnableLightShow(bEnable);
        }

        public bool GetEnableLightShow()
        {
           return m_objLEDManager.GetEnableLightShow();

        }

        public void SetLightShow(string xmlPath)
        {
             m_objLEDManager.SetLightShow(xmlPath);
        }

        /// <summary>
        /// True only when the sensor is connected, the SDK is STANDARD and the engine reports LED
        /// support.
        /// </summary>
        public bool SupportLED()
        {
            return m_objLEDManager.SupportLED();
        }

        public void WBFInitializeSystem()
        {
            m_objWBFManager.WBFInitializeSystem();
        }

        public void WBFCloseSystem()
        {
            m_objWBFManager.WBFCloseSystem();
        }

        /// <summary>
        /// The int result comes from the engine unchanged; its codes are not interpreted here.
        /// </summary>
        public int GetWinBioEnabled(out bool bStatus, out uint sourceType)
        {
            return m_objWBFManager.GetWinBioEnabled(out bStatus, out sourceType);
        }
        public int GetWinBioLoginEnabled(out bool bStatus, out uint sourceType)
        {
            return m_objWBFManager.GetWinBioLoginEnabled(out bStatus, out sourceType);
        }
        public int GetWinBioDomainLoginEnabled(out bool bStatus, out uint sourceType)
        {
            return m_objWBFManager.GetWinBioDomainLoginEnabled(out bStatus, out sourceType);
        }

        public void GetMapUserForWinLogonStatus(string strUserName, string strDomainName, out bool bStatus)
        {
            m_objWBFManager.GetMapUserForWinLogonStatus(strUserName, strDomainName, out bStatus);
        }

        /// <summary>
        /// Public constructor; each call builds five new managers, and each one initializes the
        /// shared engine.
        /// </summary>
        public COAEStub()
        {
            
            try
            {
            if (null != m_objlogger)
                m_objlogger.Trace("Entering COAEStub()");
            Init();
            if (null != m_objlogger)
                m_objlogger.Trace("COAEStub() Completed");
            }
            catch (Exception ex)
            {
                // Any failure from Init is logged and passed on to the caller, so no stub with
                // null manager fields is handed out.
                if (null != m_objlogger)
                    m_objlogger.Error(ex, "COAEStub() failed");
                m_objCOAEStub = null;
                throw;
            }
        }
        /// <summary>
        /// Order matters only for side effects: each manager constructor calls Initialize on the
        /// shared engine, so the engine is initialized five times in this order.
        /// </summary>
        private void Init()
        {
            // Clears the cached singleton while GetInstance is still assigning it; the assignment
            // in GetInstance happens afterwards, so the cache still ends up set.
            m_objCOAEStub = null;
            m_objPBASettingsManager = new CPBASettingsManager();
            m_objTransactionsManager = new CTransactionsManager();
            m_objMiscManager = new CMiscManager();
            m_objLEDManager = new CLEDManager();
            m_objWBFManager = new CWBFManager();
        }
    }
}
