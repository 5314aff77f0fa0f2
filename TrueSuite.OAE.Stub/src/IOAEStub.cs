using System;
using TrueSuite.OAE.Domain;

namespace TrueSuite.OAE.Stub
{
    /// <summary>
    /// Contract that COAEStub implements, giving callers one entry point over all the managers.
    /// </summary>
    public interface IOAEStub
    {
        //Pre Boot Authentication

        /// <summary>
        /// Enable PBA
        /// </summary>
        /// <returns>true if sucessfull and false if unsucessful </returns>
        bool EnablePBA();

        /// <summary>
        /// Disable PBA
        /// </summary>
        /// <returns>true if sucessfull and false if unsucessful </returns>
        bool DisablePBA();

        /// <summary>
        /// Enable SSO
        /// </summary>
        /// <returns>true if sucessfull and false if unsucessful </returns>
        bool EnableSSO();

        /// <summary>
        /// Disable SSO
        /// </summary>
        /// <returns>true if sucessfull and false if unsucessful </returns>
        bool DisableSSO();

        /// <summary>
        /// Gets PBA status
        /// </summary>
        /// <param name="PBAStatus">if PBA(Pre boot authentication)is enabled  then return true else false</param>
        /// <param name="SSOStatus">if SSO is enabled then return true else false</param>
        /// <returns>true if sucessfull and false if unsucessful </returns>
        bool GetPBAStatus(out bool PBAStatus, out bool SSOStatus);

        //Transaction

        /// <summary>
        /// Abort enrollment transaction 
        /// </summary>
        void AbortEnrollmentTransaction();

        /// <summary>
        /// Abort authentication transaction
        /// </summary>
        void AbortAuthenticationTransaction();

        /// <summary>
        /// Returns whether transaction(authentication or enrollment) in progress or not
        /// </summary>
        /// <returns>true if in progress and false if not in progress </returns>
        bool IsTransactionInProgress();
        
        /// <summary>
        /// Returns whether Enrollment in progress or not
        /// </summary>
        /// <returns>true if Enrollment in progress and false if not in progress </returns>
        bool IsEnrollmentInProgress();

        /// <summary>
        /// Returns whether Authentication in progress or not
        /// </summary>
        /// <returns>true if Authentication in progress and false if not in progress </returns>
        bool IsAuthenticationInProgress();

        /// <summary>
        /// The last argument is named bFlashOK here but bFlashCorrupt in the implementations.
        /// </summary>
        bool GetSensorAllProperty(ref bool bIsSecurity, ref bool bIsInit, ref Int32 m_SensorID, ref bool bHaveFlash, ref bool bFlashOK);

        /// <summary>
        /// Returns the engine's success flag unchanged.
        /// </summary>
        bool RecoverySensorFlash();                
        
        eSDKType GetSDKType();

        void Test();

        /// <summary>
        /// Takes effect in the engine; no check is made here.
        /// </summary>
        void EnableLightShow(bool bEnable);
        
        bool GetEnableLightShow();
        
        void SetLightShow(string xmlPath);

        /// <summary>
        /// False unless the sensor is connected, the SDK is STANDARD and LED support is reported.
        /// </summary>
        bool SupportLED();

        void WBFInitializeSystem();

        void WBFCloseSystem();

        /// <summary>
        /// The return code is passed through from the engine without interpretation.
        /// </summary>
        int GetWinBioEnabled(out bool bStatus, out uint sourceType);

        int GetWinBioLoginEnabled(out bool bStatus, out uint sourceType);

        int GetWinBioDomainLoginEnabled(out bool bStatus, out uint sourceType);

        void GetMapUserForWinLogonStatus(string strUserName, string strDomainName, out bool bStatus);
  
    }
}
