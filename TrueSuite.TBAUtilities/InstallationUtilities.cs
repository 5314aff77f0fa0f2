// Facts about this installation of the suite.
using Microsoft.Win32;

namespace TrueSuite.TBAUtilities
{
    /// <summary>
    /// Installation facts kept under HKEY_LOCAL_MACHINE\Software\TrueSuite.
    /// </summary>
    public class InstallationUtilities
    {
        /// <summary>
        /// Gets the custom build id (see eCustomIDType) from the CustomID value; 0 for the standard build.
        /// </summary>
        public static int GetCustomID()
        {
            using (RegistryKey objKey = Registry.LocalMachine.OpenSubKey("Software\\TrueSuite"))
            {
                return null == objKey ? 0 : (int)objKey.GetValue("CustomID", 0);
            }
        }
    }
}
