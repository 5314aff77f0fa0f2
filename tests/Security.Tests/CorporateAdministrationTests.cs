// Part 005: corporate administration's lock settings, stored as its panel's handlers store them and read back by the Administration getters that its load reads through GetCorporateAdministrationPanelData (whose EnrolledUserData holds a WPF brush, so not under Mono).
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using TrueSuite.FPR;
using TrueSuite.TBAUtilities;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Administration's private getters read back the lock settings that are written here the way
    /// the panel's handlers write them, and the machine's previous values are put back afterwards.
    /// </summary>
    public class CorporateAdministrationTests
    {
        [Fact]
        public void LockSettingsAreReadBackAsTheyWereStored()
        {
            const string key = @"HKEY_LOCAL_MACHINE\Software\TrueSuite";
            string[] names = { "LockAPP", "LockAPPDuration", "EnableLockAuth", "MaxTrialTimes", "LockTime", "RequireFPToLogon" };
            // A snapshot of each value taken before anything is written, so that the finally block
            // can restore it; null means the value did not exist before.
            object[] saved = names.Select(n => Registry.GetValue(key, n, null)).ToArray();
            try
            {
                // The handlers of the boxes and sliders, with app lock 7 minutes, 3 tries and a 4-minute swipe lock.
                CRegistryServices reg = new CRegistryServices();
                reg.SetValue(0, "Software\\TrueSuite", "LockAPP", 1);
                reg.SetValue(0, "Software\\TrueSuite", "LockAPPDuration", 7);
                reg.SetValue(0, "Software\\TrueSuite", "EnableLockAuth", 1);
                reg.SetValue(0, "Software\\TrueSuite", "MaxTrialTimes", 3);
                // LockTime is stored in seconds, 4 * 60 = 240, while GetSwipLockDurationValue is
                // expected to return 4, so that getter reads the value back in minutes.
                reg.SetValue(0, "Software\\TrueSuite", "LockTime", 4 * 60);
                // RequireFPToLogon is the one string among these values, "TRUE" or "FALSE", and
                // its getter is expected to turn it into a bool.
                reg.SetValue(0, "Software\\TrueSuite", "RequireFPToLogon", "TRUE");
                Administration admin = new Administration();
                // The getters are non-public instance methods taking no arguments, so each is
                // looked up by name through reflection and invoked on the same Administration.
                Func<string, object> get = n => typeof(Administration).GetMethod(n, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(admin, null);
                // The arrays are compared element by element with object equality, so each getter
                // must return exactly a boxed bool or int; a boxed long 7, for example, would not
                // equal 7.
                Assert.Equal(new object[] { true, 7, true, 3, 4, true },
                             new[] { "GetLockAPPStatus", "GetLockAPPDurationValue", "GetSwipLockStatus", "GetSwipLockMaxTrialTimesValue",
                                     "GetSwipLockDurationValue", "GetRequireFingerprintLogOnStatus" }.Select(get));

                // Only the three on/off flags are turned off; the durations and try count keep
                // their earlier values and are not checked again.
                reg.SetValue(0, "Software\\TrueSuite", "LockAPP", 0);
                reg.SetValue(0, "Software\\TrueSuite", "EnableLockAuth", 0);
                reg.SetValue(0, "Software\\TrueSuite", "RequireFPToLogon", "FALSE");
                Assert.Equal(new object[] { false, false, false },
                             new[] { "GetLockAPPStatus", "GetSwipLockStatus", "GetRequireFingerprintLogOnStatus" }.Select(get));
            }
            finally
            {
                // CreateSubKey opens the key, or creates it if it is missing, so the restore can
                // always run.
                using (RegistryKey objKey = Registry.LocalMachine.CreateSubKey(@"Software\TrueSuite"))
                {
                    for (int i = 0; i < names.Length; i++)
                    {
                        // A value that was absent before the test is deleted again; the false
                        // argument stops DeleteValue from throwing when it is already gone.
                        if (saved[i] == null) objKey.DeleteValue(names[i], false); else objKey.SetValue(names[i], saved[i]);
                    }
                }
            }
        }
    }
}
