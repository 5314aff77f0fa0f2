/*
 * Shows a splash window modally and closes it when StopSplash is called or when a timer fires
 * after a given delay. The window and timer live in static fields, so only one splash is tracked
 * at a time, and StartSplash must run before StopSplash or IsExists can see it. Closing is sent
 * through the window's dispatcher because the timer fires off the UI thread. The close step clears
 * resources on the named elements, closes the window, drops the static reference and forces
 * garbage collection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Timers;
using System.Windows.Threading;

using TrueSuite.TBAUtilities;

namespace TrueSuite.FPR
{
    /// <summary>
    /// Interaction logic for SplashScreenWindow.xaml
    /// </summary>
    public partial class SplashScreenWindow : Window
    {
        private static SplashScreenWindow m_SplashWindow;
        private static System.Timers.Timer m_SplashTimer;

        public delegate void SplashCloseDelegate();

        public SplashScreenWindow()
        {
            InitializeComponent();
        }

        static public void StartSplash()
        {
            m_SplashWindow = new SplashScreenWindow();
            // ShowDialog blocks the calling thread until the window closes, so StopSplash must
            // come from another thread or from an event raised while the dialog runs.
            m_SplashWindow.ShowDialog();
        }

        static public void StopSplash()
        {
            // Dispatcher.Invoke runs close on the window's thread and waits for it; m_SplashWindow
            // must still be set here, since close leaves it null.
            m_SplashWindow.Dispatcher.Invoke(DispatcherPriority.Normal, (SplashCloseDelegate)close);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Mui.SetString fills these two elements by string id after the layout strings are
            // loaded.
            ProjectGlobal.LoadStrings(LayoutRoot);
            Mui.SetString(m_GlobalLabel_Legal, 118);
            Mui.SetString(m_AboutYourReaderPanelBringYourWorldTogether, 155);
        }

        /// <summary>
        /// The timer must be started before ShowDialog, since ShowDialog blocks until the window
        /// closes; the interval is in milliseconds, e.g. 3000 closes after three seconds.
        /// </summary>
        static public void StartSplash(int iMillionSecond)
        {
            m_SplashWindow = new SplashScreenWindow();
            m_SplashTimer = new System.Timers.Timer();
            m_SplashTimer.Interval = iMillionSecond;
            m_SplashTimer.Elapsed += new ElapsedEventHandler(SplashTimer_Event);
            m_SplashTimer.Start();

            m_SplashWindow.ShowDialog();
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so this unhooks, stops and
        /// disposes the timer before handing the close to the window's dispatcher through
        /// StopSplash.
        /// </summary>
        private static void SplashTimer_Event(object source, ElapsedEventArgs e)
        {
            m_SplashTimer.Elapsed -= new ElapsedEventHandler(SplashTimer_Event);
            m_SplashTimer.Stop();
            m_SplashTimer.Close();
            m_SplashTimer.Dispose();

            StopSplash();
        }

        private static void close()
        {
            // Exceptions from clearing resources are ignored, so the window is still closed and
            // released below.
            try
            {
                m_SplashWindow.m_imgSplashScreen.Resources.Clear();
                m_SplashWindow.m_GlobalLabel_Logo.Resources.Clear();
                m_SplashWindow.m_ButtonBuddyLogo.Resources.Clear();
                m_SplashWindow.m_pathSplashScreen.Resources.Clear();
                m_SplashWindow.m_AboutYourReaderPanelBringYourWorldTogether.Resources.Clear();
                m_SplashWindow.m_GlobalLabel_Legal.Resources.Clear();
                m_SplashWindow.LayoutRoot.Resources.Clear();
            }
            catch (Exception)
            {
            }

            GC.Collect();

            m_SplashWindow.Close();
            m_SplashWindow.Resources.Clear();

            //free memory
            m_SplashWindow = null;

            GC.Collect();
        }

        public static bool IsExists()
        {
            // Returns false once close has run, and also while the splash is open but not the
            // active window.
            return m_SplashWindow != null && m_SplashWindow.IsActive;
        }
    }
}
