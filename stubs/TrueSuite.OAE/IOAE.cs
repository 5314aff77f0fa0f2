// Stand-in for the fingerprint engine's interface; the engine and its sensor cannot be had here.
using System;
using TrueSuite.OAE.Domain;

namespace TrueSuite.OAE
{
    /// <summary>
    /// The fingerprint engine and its sensor, as the parts call it.
    /// </summary>
    public interface IOAE
    {
        void Initialize();
        eSDKType GetSDKType();
        void Test();

        void EnableLightShow(bool bEnable);
        bool GetEnableLightShow();
        void SetLightShow(string xmlPath);
        bool IsSensorConnected();
        bool IsLEDSupported();

        void AbortTransaction();
        void AbortAuthenticationTransaction();
        void AbortEnrollmentTransaction();
        bool IsTransactionInProgress();
        bool IsAuthenticationInProgress();
        bool IsEnrollmentInProgress();

        bool EnablePBA(bool IsEnableSSO);
        bool DisablePBA();
        bool GetPBAStatus(ref bool PBAStatus, ref bool SSOStatus);

        bool GetSensorAllProperty(out bool bIsSecurity, out bool bIsInit, out Int32 m_SensorID, out bool bHaveFlash, out bool bFlashCorrupt);
        bool RecoverySensorFlash();

        void WBFInitializeSystem();
        void WBFCloseSystem();
        int GetWinBioEnabled(out bool bStatus, out uint sourceType);
        int GetWinBioLoginEnabled(out bool bStatus, out uint sourceType);
        int GetWinBioDomainLoginEnabled(out bool bStatus, out uint sourceType);
        void GetMapUserForWinLogonStatus(string strUserName, string strDomainName, out bool bStatus);

        /// <summary>
        /// Starts an enrollment or authentication transaction; only touches made from now on count.
        /// </summary>
        void BeginTransaction(bool bEnrollment);

        /// <summary>
        /// Waits for the next touch of the running transaction.
        /// </summary>
        /// <returns>1 with the print's template, -2 when the transaction was aborted</returns>
        int WaitForTouch(out byte[] template);

        /// <summary>
        /// Ends the running transaction.
        /// </summary>
        void EndTransaction();

        /// <summary>
        /// How many touches the sensor has seen; a new one means a finger was put on it.
        /// </summary>
        int GetTouchCount();

        /// <summary>
        /// True when a touched print matches an enrolled template.
        /// </summary>
        bool MatchTemplate(byte[] enrolledTemplate, byte[] touchedTemplate);
    }
}
