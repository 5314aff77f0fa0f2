// Reads values from the registry.
using Microsoft.Win32;

namespace TrueSuite.TBAUtilities
{
    /// <summary>
    /// Registry reads for the programs.
    /// </summary>
    public class CRegistryServices
    {
        /// <summary>
        /// Gets a value as text.
        /// </summary>
        /// <param name="nRoot">0 = HKEY_LOCAL_MACHINE, 1 = HKEY_CURRENT_USER, 2 = HKEY_CLASSES_ROOT</param>
        /// <param name="strSubKey">key under the root</param>
        /// <param name="strName">value name; "" for the key's default value</param>
        /// <returns>the value, or null when the key or value is missing</returns>
        public string GetValue(int nRoot, string strSubKey, string strName)
        {
            RegistryKey objRoot = nRoot == 0 ? Registry.LocalMachine : (nRoot == 1 ? Registry.CurrentUser : Registry.ClassesRoot);
            using (RegistryKey objKey = objRoot.OpenSubKey(strSubKey))
            {
                if (null == objKey)
                {
                    return null;
                }
                object objValue = objKey.GetValue(strName);
                return null == objValue ? null : objValue.ToString();
            }
        }
    }
}
