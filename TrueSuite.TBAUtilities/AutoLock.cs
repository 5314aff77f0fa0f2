// The program's lock settings and its idle lock: a timer that, once the program has gone unused
// for the lock duration, tells the program to lock itself.
using System;
using System.Timers;

namespace TrueSuite.TBAUtilities
{
    /// <summary>
    /// The idle lock. While the lock is enabled, RestartTimer (called on every use of the program)
    /// starts the countdown again; when it runs out LockUpdates is raised once, on a timer thread.
    /// </summary>
    public static class AutoLock
    {
        /// <summary>
        /// Receives the end of a countdown.
        /// </summary>
        public delegate void LockEventHandler(object sender, ElapsedEventArgs e);

        /// <summary>
        /// Raised when the program has gone unused for the lock duration.
        /// </summary>
        public static event LockEventHandler LockUpdates;

        /// <summary>
        /// The lock settings, as the administration panels set them.
        /// </summary>
        public class LockSettings
        {
            /// <summary>Failed swipes allowed before the swipe lock.</summary>
            public int Number = 1;
            /// <summary>Seconds that the swipe lock lasts.</summary>
            public int LockOut = 60;
            /// <summary>Idle minutes before the program locks (below 1 counts as 1).</summary>
            public int Duration = 1;
            /// <summary>The swipe lock is on.</summary>
            public bool IsSwipLockStatus;
            /// <summary>A lock is in progress; the countdown does not start again meanwhile.</summary>
            public bool IsLockAppStatus;
        }

        public static LockSettings m_settings = new LockSettings();

        private static readonly object m_objLock = new object();
        private static Timer m_objTimer = null;
        private static bool m_bEnabled = false;

        /// <summary>
        /// Lets RestartTimer start the countdown.
        /// </summary>
        public static void EnableLock()
        {
            lock (m_objLock)
            {
                m_bEnabled = true;
            }
        }

        /// <summary>
        /// Stops the countdown and keeps RestartTimer from starting it.
        /// </summary>
        public static void DisableLock()
        {
            lock (m_objLock)
            {
                m_bEnabled = false;
                Stop();
            }
        }

        /// <summary>
        /// Starts the countdown of Duration minutes again, when the lock is enabled and no lock is
        /// in progress.
        /// </summary>
        public static void RestartTimer()
        {
            lock (m_objLock)
            {
                Stop();
                if (m_bEnabled && !m_settings.IsLockAppStatus)
                {
                    m_objTimer = new Timer(Math.Max(1, m_settings.Duration) * 60000.0);
                    m_objTimer.AutoReset = false;
                    m_objTimer.Elapsed += OnElapsed;
                    m_objTimer.Start();
                }
            }
        }

        /// <summary>
        /// Stops the countdown.
        /// </summary>
        public static void StopTimer()
        {
            lock (m_objLock)
            {
                Stop();
            }
        }

        private static void Stop()
        {
            if (null != m_objTimer)
            {
                m_objTimer.Dispose();
                m_objTimer = null;
            }
        }

        private static void OnElapsed(object sender, ElapsedEventArgs e)
        {
            lock (m_objLock)
            {
                // A countdown stopped or restarted just as it ran out is not reported.
                if (sender != m_objTimer)
                {
                    return;
                }
                Stop();
            }
            LockEventHandler objHandlers = LockUpdates;
            if (null != objHandlers)
            {
                objHandlers(sender, e);
            }
        }
    }
}
