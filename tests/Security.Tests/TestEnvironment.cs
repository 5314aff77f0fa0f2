// Points the suite's settings at folders made for this test run, before any test starts.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using TrueSuite.ENRL;
using TrueSuite.OAE;
using TrueSuite.OAE.Domain;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Declared here so the ModuleInitializer attribute on Init compiles; the compiler recognizes
    /// the attribute by its full name, so its namespace must stay as written.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Security.Tests
{
    internal static class TestEnvironment
    {
        /// <summary>
        /// The per-run folder that every test builds its files under; Init sets it once.
        /// </summary>
        public static string Root;

        /// <summary>
        /// Runs when the test assembly's module loads, before any test method runs, so the suite's
        /// classes find these environment variables already set on first use.
        /// </summary>
        [ModuleInitializer]
        internal static void Init()
        {
            // The GUID in "N" form (32 hex digits, no hyphens) gives each run its own folder, so
            // leftovers from earlier runs are never read.
            Root = Path.Combine(Path.GetTempPath(), "SecurityTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("TRUESUITE_SENSOR", Path.Combine(Root, "sensor.txt"));
            Environment.SetEnvironmentVariable("TRUESUITE_DATA_DIR", Path.Combine(Root, "data"));
            Environment.SetEnvironmentVariable("TRUESUITE_INSTALL_DIR", Path.Combine(Root, "install"));
            // Points the registry store at a folder under Root, so registry keys the tests create
            // stay inside this run.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
        }

        /// <summary>
        /// Touches the stand-in sensor with a word once a transaction waits for it.
        /// </summary>
        public static Thread TouchWhenWaiting(params string[] words)
        {
            // For each word in turn, it waits up to 10 s for a transaction to be in progress, then
            // 100 ms more, then appends the word as one line to the touch file. If the wait runs
            // out, the word is still written. After the first word, a transaction that stays open
            // lets the following words go out about 100 ms apart.
            Thread thread = new Thread(() =>
            {
                foreach (string word in words)
                {
                    DateTime end = DateTime.Now.AddSeconds(10);
                    while (!COAE.GetInstance().IsTransactionInProgress() && DateTime.Now < end)
                    {
                        Thread.Sleep(20);
                    }
                    Thread.Sleep(100);
                    File.AppendAllText(COAE.TouchFilePath, word + "\n");
                }
            });
            // A background thread does not keep the test process alive if it is still waiting when
            // the tests end.
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }

        /// <summary>
        /// Enrolls a finger of the user with three touches of the word, as the enrollment module takes it.
        /// </summary>
        public static void Enroll(string user, string domain, eFingerType finger, string word, string password = "secret")
        {
            // result stays 0 unless the handler sees a final success or failure code, so a timeout
            // of done also fails the assertion below. The handler is subscribed before
            // StartEnrollment, so an early final code is not missed.
            int result = 0;
            ManualResetEvent done = new ManualResetEvent(false);
            CEnrollmentModule.EnrollmentUpdateDelegate handler = (code, desc, custom, customStr, fingerId) =>
            {
                if (code == CEnrollmentModule.ENROLLMENT_SUCCESS || code == CEnrollmentModule.ENROLLMENT_FAILURE)
                {
                    result = code;
                    done.Set();
                }
            };
            CEnrollmentModule.GetInstance().EnrollmentUpdateEvent += handler;
            CEnrollmentModule.GetInstance().StartEnrollment(user, domain, (int)finger, password);
            // Three touches of the same word make up one enrollment; the returned thread is not
            // joined, and done.WaitOne bounds the wait to 10 s.
            TestEnvironment.TouchWhenWaiting(word, word, word);
            done.WaitOne(10000);
            // Unsubscribing stops this handler from writing to this call's locals during later
            // enrollments on the same module.
            CEnrollmentModule.GetInstance().EnrollmentUpdateEvent -= handler;
            Assert.Equal(CEnrollmentModule.ENROLLMENT_SUCCESS, result);
        }

        /// <summary>
        /// Writes one setting of the stand-in sensor.
        /// </summary>
        public static void SetSensorSetting(string key, string value)
        {
            // Appends a "key=value" line to the file named after the touch file plus ".state";
            // setting a key twice adds a second line.
            File.AppendAllText(COAE.TouchFilePath + ".state", key + "=" + value + "\n");
        }
    }
}
