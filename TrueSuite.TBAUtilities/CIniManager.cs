// Windows INI files ("[section]" lines followed by "key=value" lines), read and written in place.
using System;
using System.Collections.Generic;
using System.IO;

namespace TrueSuite.TBAUtilities
{
    /// <summary>
    /// An INI file. Section and key names ignore case, as on Windows; every Read reads the file
    /// again and every Write saves it at once, so programs sharing the file see each other's values.
    /// </summary>
    public class CIniManager
    {
        private string m_strIniFilePath;

        /// <summary>
        /// Uses the file at strIniFilePath, making an empty one when it does not exist.
        /// </summary>
        public void MakeIniFile(string strIniFilePath)
        {
            m_strIniFilePath = strIniFilePath;
            if (!File.Exists(m_strIniFilePath))
            {
                File.WriteAllText(m_strIniFilePath, "");
            }
        }

        /// <summary>
        /// Returns true and the value when the key is in the section.
        /// </summary>
        public bool Read(string strSection, string strKey, ref string strValue)
        {
            List<string> lstLines = ReadLines();
            int nLine = FindKey(lstLines, strSection, strKey);
            if (nLine < 0)
            {
                return false;
            }
            string strLine = lstLines[nLine];
            strValue = strLine.Substring(strLine.IndexOf('=') + 1).Trim();
            return true;
        }

        /// <summary>
        /// Sets the key in the section (both made when missing) and saves the file.
        /// </summary>
        public bool Write(string strSection, string strKey, string strValue)
        {
            try
            {
                List<string> lstLines = ReadLines();
                int nLine = FindKey(lstLines, strSection, strKey);
                if (nLine >= 0)
                {
                    lstLines[nLine] = strKey + "=" + strValue;
                }
                else
                {
                    int nSection = FindSection(lstLines, strSection);
                    if (nSection < 0)
                    {
                        lstLines.Add("[" + strSection + "]");
                        nSection = lstLines.Count - 1;
                    }
                    int nEnd = nSection + 1;
                    while (nEnd < lstLines.Count && !IsSection(lstLines[nEnd]))
                    {
                        nEnd++;
                    }
                    lstLines.Insert(nEnd, strKey + "=" + strValue);
                }
                File.WriteAllLines(m_strIniFilePath, lstLines);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private List<string> ReadLines()
        {
            return File.Exists(m_strIniFilePath) ? new List<string>(File.ReadAllLines(m_strIniFilePath)) : new List<string>();
        }

        private static bool IsSection(string strLine)
        {
            strLine = strLine.Trim();
            return strLine.StartsWith("[") && strLine.EndsWith("]");
        }

        private static int FindSection(List<string> lstLines, string strSection)
        {
            return lstLines.FindIndex(l => IsSection(l)
                && string.Equals(l.Trim().Trim('[', ']').Trim(), strSection, StringComparison.OrdinalIgnoreCase));
        }

        private static int FindKey(List<string> lstLines, string strSection, string strKey)
        {
            int nSection = FindSection(lstLines, strSection);
            for (int i = nSection + 1; nSection >= 0 && i < lstLines.Count && !IsSection(lstLines[i]); i++)
            {
                int nEqual = lstLines[i].IndexOf('=');
                if (nEqual > 0 && !lstLines[i].TrimStart().StartsWith(";")
                    && string.Equals(lstLines[i].Substring(0, nEqual).Trim(), strKey, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
