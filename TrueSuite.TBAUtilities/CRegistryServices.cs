// Reads and writes values in the registry.
using System;
using System.IO;
using Microsoft.Win32;

namespace TrueSuite.TBAUtilities
{
    /// <summary>
    /// The registry roots, as the int roots of CRegistryServices take them.
    /// </summary>
    public enum RegistryRoot
    {
        RegistryRoot_LocalMachine = 0,
        RegistryRoot_CurrentUser = 1,
        HKCU = RegistryRoot_CurrentUser
    }

    /// <summary>
    /// Registry reads and writes for the programs. A key path may end with a separator.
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
            using (RegistryKey objKey = GetRoot(nRoot).OpenSubKey(strSubKey.TrimEnd('\\')))
            {
                if (null == objKey)
                {
                    return null;
                }
                object objValue = objKey.GetValue(strName);
                return null == objValue ? null : objValue.ToString();
            }
        }

        /// <summary>
        /// Gets a value as text (see GetValue(int, string, string)).
        /// </summary>
        public string GetValue(RegistryRoot eRoot, string strSubKey, string strName)
        {
            return GetValue((int)eRoot, strSubKey, strName);
        }

        /// <summary>
        /// Gets a number stored with the given kind (such as DWord).
        /// </summary>
        /// <exception cref="IOException">the key or value is missing, or stored with another kind</exception>
        public int GetValue(int nRoot, string strSubKey, string strName, RegistryValueKind eKind)
        {
            using (RegistryKey objKey = GetRoot(nRoot).OpenSubKey(strSubKey.TrimEnd('\\')))
            {
                object objValue = null == objKey ? null : objKey.GetValue(strName);
                if (null == objValue || objKey.GetValueKind(strName) != eKind)
                {
                    throw new IOException("No " + eKind + " value " + strName + " in " + strSubKey);
                }
                return Convert.ToInt32(objValue);
            }
        }

        /// <summary>
        /// Stores a number as a DWord, making the key when it is missing.
        /// </summary>
        public void SetValue(int nRoot, string strSubKey, string strName, int nValue)
        {
            using (RegistryKey objKey = GetRoot(nRoot).CreateSubKey(strSubKey.TrimEnd('\\')))
            {
                objKey.SetValue(strName, nValue, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Stores text as a String value, making the key when it is missing.
        /// </summary>
        public void SetValue(int nRoot, string strSubKey, string strName, string strValue)
        {
            using (RegistryKey objKey = GetRoot(nRoot).CreateSubKey(strSubKey.TrimEnd('\\')))
            {
                objKey.SetValue(strName, strValue, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Stores text as a String value (see SetValue(int, string, string, string)).
        /// </summary>
        public void SetValue(RegistryRoot eRoot, string strSubKey, string strName, string strValue)
        {
            SetValue((int)eRoot, strSubKey, strName, strValue);
        }

        /// <summary>
        /// Stores text as a String value under a full key path that starts with the root's name
        /// (such as "HKEY_LOCAL_MACHINE\SOFTWARE\..."), making the key when it is missing.
        /// </summary>
        public void WriteRegistry(string strFullKeyPath, string strName, string strValue)
        {
            Registry.SetValue(strFullKeyPath.TrimEnd('\\'), strName, strValue, RegistryValueKind.String);
        }

        /// <summary>
        /// Removes one value of the key; a missing key or value is left as it is.
        /// </summary>
        public void DeleteRegistryKey(int nRoot, string strSubKey, string strValueName)
        {
            using (RegistryKey objKey = GetRoot(nRoot).OpenSubKey(strSubKey.TrimEnd('\\'), true))
            {
                if (null != objKey)
                {
                    objKey.DeleteValue(strValueName, false);
                }
            }
        }

        private static RegistryKey GetRoot(int nRoot)
        {
            return nRoot == 0 ? Registry.LocalMachine : (nRoot == 1 ? Registry.CurrentUser : Registry.ClassesRoot);
        }
    }
}
