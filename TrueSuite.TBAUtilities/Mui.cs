// The user-interface strings: looked up by number or by key in the string table of the thread's
// UI culture (Strings/<culture>.txt), falling back to en-US.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace TrueSuite.TBAUtilities
{
    /// <summary>
    /// String table access for the dialogs.
    /// </summary>
    public static class Mui
    {
        /// <summary>
        /// String ids of the file-locking panel.
        /// </summary>
        public enum MUI_Strings
        {
            eFPLAddFiles = 4001,
            eFPLAddFolder = 4002,
            eFPLUnlock = 4003,
            eFPLAddFileToolTip = 4004,
            eFPLAddFolderToolTip = 4005,
            eUnlockToolTip = 4006,
            eFileName = 4007,
            eFilePath = 4008,
            eFPLOverview = 4009,
            eFPLLockingStep1 = 4010,
            eFPLLockingStep2 = 4011,
            eFPLLockingStep3 = 4012,
            eBrowseFolder = 4013
        }

        private const string m_strDefaultCulture = "en-US";
        private static readonly Dictionary<string, Dictionary<string, string>> m_dicTables = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Gets the string of the id; "" when no table holds it.
        /// </summary>
        public static string GetString(int nId)
        {
            return Lookup(nId.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Gets the string of the id; "" when no table holds it.
        /// </summary>
        public static string GetString(uint nId)
        {
            return Lookup(nId.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Gets the string of the key; "" when no table holds it.
        /// </summary>
        public static string GetString(string strKey)
        {
            return Lookup(strKey);
        }

        /// <summary>
        /// Shows the string of the id in the element (its text, content or header).
        /// </summary>
        public static void SetString(FrameworkElement objElement, int nId)
        {
            SetText(objElement, GetString(nId));
        }

        /// <summary>
        /// Shows the string of the key in the element (its text, content or header).
        /// </summary>
        public static void SetString(FrameworkElement objElement, string strKey)
        {
            SetText(objElement, Lookup(strKey));
        }

        /// <summary>
        /// Reads the table of the culture once; a culture without a file has an empty table.
        /// </summary>
        internal static Dictionary<string, string> LoadTable(string strCulture)
        {
            lock (m_dicTables)
            {
                Dictionary<string, string> dicTable;
                if (!m_dicTables.TryGetValue(strCulture, out dicTable))
                {
                    dicTable = new Dictionary<string, string>();
                    Stream objStream = typeof(Mui).Assembly.GetManifestResourceStream("Strings." + strCulture + ".txt");
                    if (objStream != null)
                    {
                        using (StreamReader objReader = new StreamReader(objStream))
                        {
                            string strLine;
                            while ((strLine = objReader.ReadLine()) != null)
                            {
                                int nEqual = strLine.IndexOf('=');
                                if (nEqual > 0 && !strLine.StartsWith("#"))
                                {
                                    dicTable[strLine.Substring(0, nEqual).Trim()] = strLine.Substring(nEqual + 1).Trim();
                                }
                            }
                        }
                    }
                    m_dicTables[strCulture] = dicTable;
                }
                return dicTable;
            }
        }

        private static string Lookup(string strIdOrKey)
        {
            string strText;
            if (LoadTable(Thread.CurrentThread.CurrentUICulture.Name).TryGetValue(strIdOrKey, out strText)
                || LoadTable(m_strDefaultCulture).TryGetValue(strIdOrKey, out strText))
            {
                return strText;
            }
            return "";
        }

        private static void SetText(FrameworkElement objElement, string strText)
        {
            if (objElement is TextBlock)
            {
                ((TextBlock)objElement).Text = strText;
            }
            else if (objElement is HeaderedItemsControl)
            {
                ((HeaderedItemsControl)objElement).Header = strText;
            }
            else if (objElement is HeaderedContentControl)
            {
                ((HeaderedContentControl)objElement).Header = strText;
            }
            else if (objElement is ContentControl)
            {
                ((ContentControl)objElement).Content = strText;
            }
        }
    }
}
