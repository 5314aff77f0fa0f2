// The Windows screen-saver settings of the session user, kept in the registry under
// HKEY_CURRENT_USER\Control Panel\Desktop.
using System;
using System.Runtime.InteropServices;

namespace TrueSuite.TBAUtilities
{
    /// <summary>
    /// Reads and writes the screen-saver settings: ScreenSaveActive ("1"/"0"), SCRNSAVE.EXE (the
    /// .scr path, absent when no screen saver is chosen), ScreenSaveTimeOut (seconds) and
    /// ScreenSaverIsSecure ("1" = show the log-on screen on resume). Timeouts are given in minutes.
    /// </summary>
    public class CSSSettingsManager
    {
        private const string m_strDesktopKey = "Control Panel\\Desktop";
        private const int SPI_SETSCREENSAVETIMEOUT = 0x0F, SPI_SETSCREENSAVEACTIVE = 0x11, SPI_SETSCREENSAVESECURE = 0x77;
        private const int SPIF_UPDATEINIFILE_SENDCHANGE = 0x03;
        private static CSSSettingsManager m_objManager = null;
        private readonly CRegistryServices m_objRegistry = new CRegistryServices();

        /// <summary>
        /// Gets object (Note: it is singleton class so only one instance will be created)
        /// </summary>
        public static CSSSettingsManager GetInstance()
        {
            if (null == m_objManager)
            {
                m_objManager = new CSSSettingsManager();
            }
            return m_objManager;
        }

        /// <summary>
        /// True when the screen saver is on and one is chosen.
        /// </summary>
        public bool GetScreenSaverActive()
        {
            return "1" == m_objRegistry.GetValue(RegistryRoot.HKCU, m_strDesktopKey, "ScreenSaveActive")
                && !string.IsNullOrEmpty(m_objRegistry.GetValue(RegistryRoot.HKCU, m_strDesktopKey, "SCRNSAVE.EXE"));
        }

        /// <summary>
        /// Gets the idle time in whole minutes before the screen saver starts (0 when not set) and
        /// whether resuming asks for the log-on.
        /// </summary>
        public void GetSSTimeOutandIsSecure(out int nTimeout, out bool bIsSecure)
        {
            int nSeconds;
            nTimeout = int.TryParse(m_objRegistry.GetValue(RegistryRoot.HKCU, m_strDesktopKey, "ScreenSaveTimeOut"), out nSeconds) ? nSeconds / 60 : 0;
            bIsSecure = "1" == m_objRegistry.GetValue(RegistryRoot.HKCU, m_strDesktopKey, "ScreenSaverIsSecure");
        }

        /// <summary>
        /// Sets the idle time in minutes and whether resuming asks for the log-on.
        /// </summary>
        public void SetSSTimeOutandIsSecure(int nTimeout, bool bIsSecure)
        {
            m_objRegistry.SetValue(RegistryRoot.HKCU, m_strDesktopKey, "ScreenSaveTimeOut", (nTimeout * 60).ToString());
            m_objRegistry.SetValue(RegistryRoot.HKCU, m_strDesktopKey, "ScreenSaverIsSecure", bIsSecure ? "1" : "0");
            Apply(SPI_SETSCREENSAVETIMEOUT, nTimeout * 60);
            Apply(SPI_SETSCREENSAVESECURE, bIsSecure ? 1 : 0);
        }

        /// <summary>
        /// Turns the screen saver on with the .scr at strPath (kept as it is when strPath is empty),
        /// or off, which also clears the chosen screen saver.
        /// </summary>
        public void SetScreenSaverActive(bool bActive, string strPath)
        {
            if (!bActive)
            {
                m_objRegistry.DeleteRegistryKey((int)RegistryRoot.HKCU, m_strDesktopKey, "SCRNSAVE.EXE");
            }
            else if (!string.IsNullOrEmpty(strPath))
            {
                m_objRegistry.SetValue(RegistryRoot.HKCU, m_strDesktopKey, "SCRNSAVE.EXE", strPath);
            }
            m_objRegistry.SetValue(RegistryRoot.HKCU, m_strDesktopKey, "ScreenSaveActive", bActive ? "1" : "0");
            Apply(SPI_SETSCREENSAVEACTIVE, bActive ? 1 : 0);
        }

        [DllImport("user32.dll")]
        private static extern bool SystemParametersInfo(int nAction, int nParam, IntPtr pvParam, int nWinIni);

        /// <summary>
        /// On Windows, gives the running session the setting just stored (it reads the registry only at log-on).
        /// </summary>
        private static void Apply(int nAction, int nParam)
        {
            if (Environment.OSVersion.Platform != PlatformID.Unix)
            {
                SystemParametersInfo(nAction, nParam, IntPtr.Zero, SPIF_UPDATEINIFILE_SENDCHANGE);
            }
        }
    }
}
