// Facts about this installation of the suite.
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
            string strCustomID = new CRegistryServices().GetValue(0, "Software\\TrueSuite", "CustomID");
            return null == strCustomID ? 0 : int.Parse(strCustomID);
        }
    }
}
