// Starts the system programs that the suite hands settings over to.
using System;
using System.Diagnostics;
using NLog;

namespace TrueSuite.TBAUtilities
{
    /// <summary>
    /// Launches system settings dialogs.
    /// </summary>
    public class CApplicationLauncher
    {
        private static CApplicationLauncher m_objLauncher = null;
        private static Logger m_objLogger = LogManager.GetLogger("TrueSuite.TBAUtilities.Log");

        /// <summary>
        /// Gets object (Note: it is singleton class so only one instance will be created)
        /// </summary>
        public static CApplicationLauncher GetInstance()
        {
            if (null == m_objLauncher)
            {
                m_objLauncher = new CApplicationLauncher();
            }
            return m_objLauncher;
        }

        /// <summary>
        /// Opens the Control Panel's screen-saver settings; a failure to start is logged.
        /// </summary>
        public void LaunchSSSettingsDialog()
        {
            try
            {
                using (Process.Start("control.exe", "desk.cpl,,@screensaver"))
                {
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                {
                    m_objLogger.Error("Screen-saver settings not started: " + ex.Message);
                }
            }
        }
    }
}
