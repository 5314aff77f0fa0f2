// Part 002: each job of the engine facade, through COAEStub.GetInstance() as the programs call it.
using System.Threading;
using TrueSuite.OAE;
using TrueSuite.OAE.Stub;
using Xunit;

namespace Security.Tests
{
    public class OAEStubTests
    {
        /// <summary>
        /// Every test goes through the same GetInstance call that the programs use.
        /// </summary>
        private readonly COAEStub m_stub = COAEStub.GetInstance();

        [Fact]
        public void PbaAndSsoTurnOnAndOff()
        {
            bool pba, sso;
            // Enabling PBA on its own turns SSO off; GetPBAStatus returns true when the status
            // could be read.
            Assert.True(m_stub.EnablePBA());
            Assert.True(m_stub.GetPBAStatus(out pba, out sso));
            Assert.True(pba);
            Assert.False(sso);

            // Enabling SSO leaves PBA on, so both flags read true.
            Assert.True(m_stub.EnableSSO());
            m_stub.GetPBAStatus(out pba, out sso);
            Assert.True(pba && sso);

            // DisableSSO re-enables PBA with SSO off.
            Assert.True(m_stub.DisableSSO());
            m_stub.GetPBAStatus(out pba, out sso);
            Assert.True(pba);
            Assert.False(sso);

            // Disabling PBA turns both flags off.
            Assert.True(m_stub.DisablePBA());
            m_stub.GetPBAStatus(out pba, out sso);
            Assert.False(pba || sso);
        }

        [Fact]
        public void SensorPropertiesAndFlashRecovery()
        {
            // Setting FlashCorrupt to 1 makes the sensor report corrupt flash until recovery.
            TestEnvironment.SetSensorSetting("FlashCorrupt", "1");
            bool security = false, init = false, haveFlash = false, flashCorrupt = false;
            int sensorId = 0;
            Assert.True(m_stub.GetSensorAllProperty(ref security, ref init, ref sensorId, ref haveFlash, ref flashCorrupt));
            Assert.Equal((int)OaeConstants.UT_ST, sensorId);
            Assert.True(flashCorrupt);

            // After recovery, the corrupt flag reads false.
            Assert.True(m_stub.RecoverySensorFlash());
            m_stub.GetSensorAllProperty(ref security, ref init, ref sensorId, ref haveFlash, ref flashCorrupt);
            Assert.False(flashCorrupt);
        }

        [Fact]
        public void TransactionStateAndAbort()
        {
            // A transaction begun on the engine is visible through the stub, so both work on the
            // same transaction state; BeginTransaction(false) is expected to start an
            // authentication and not an enrollment.
            IOAE engine = COAE.GetInstance();
            Assert.False(m_stub.IsTransactionInProgress());
            engine.BeginTransaction(false);
            Assert.True(m_stub.IsTransactionInProgress() && m_stub.IsAuthenticationInProgress());
            Assert.False(m_stub.IsEnrollmentInProgress());

            // Aborting an enrollment leaves an authentication running.
            m_stub.AbortEnrollmentTransaction();
            int result = -1;
            byte[] template;
            Thread waiter = new Thread(() => result = engine.WaitForTouch(out template));
            waiter.Start();
            // Aborting the enrollment does not wake WaitForTouch, which is still blocked after 300
            // ms.
            Assert.False(waiter.Join(300));

            m_stub.AbortAuthenticationTransaction();
            // Aborting the authentication releases the waiter with -2, and EndTransaction then
            // clears the in-progress state.
            Assert.True(waiter.Join(2000));
            Assert.Equal(-2, result);
            engine.EndTransaction();
            Assert.False(m_stub.IsTransactionInProgress());
        }

        [Fact]
        public void LedLightShow()
        {
            m_stub.EnableLightShow(true);
            Assert.True(m_stub.GetEnableLightShow());
            // The light show flag reads back as it was last set.
            m_stub.EnableLightShow(false);
            Assert.False(m_stub.GetEnableLightShow());
            m_stub.SetLightShow("show.xml");

            Assert.True(m_stub.SupportLED());
            // The ST_WINBIO_PROVIDER SDK type turns LED support off; the setting is put back to
            // STANDARD afterwards.
            TestEnvironment.SetSensorSetting("SDKType", "ST_WINBIO_PROVIDER");
            Assert.False(m_stub.SupportLED());
            TestEnvironment.SetSensorSetting("SDKType", "STANDARD");
        }

        [Fact]
        public void WindowsBiometricStatusAndUserMapping()
        {
            // The system is initialized before the status queries and closed at the end.
            m_stub.WBFInitializeSystem();
            TestEnvironment.SetSensorSetting("WinBioLogin", "1");
            // Only DOM\alice is mapped for Windows logon, so the query for bob returns false.
            TestEnvironment.SetSensorSetting("WinBioMappedUsers", "DOM\\alice");
            bool status;
            uint source;
            // The call returns 0 and reports biometric login as enabled; domain login was never
            // set, so it reads false.
            Assert.Equal(0, m_stub.GetWinBioLoginEnabled(out status, out source));
            Assert.True(status);
            m_stub.GetWinBioDomainLoginEnabled(out status, out source);
            Assert.False(status);

            m_stub.GetMapUserForWinLogonStatus("alice", "DOM", out status);
            Assert.True(status);
            m_stub.GetMapUserForWinLogonStatus("bob", "DOM", out status);
            Assert.False(status);
            m_stub.WBFCloseSystem();
        }
    }
}
