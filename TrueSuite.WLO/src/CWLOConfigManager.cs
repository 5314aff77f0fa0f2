/*
 * Returns one shared INI manager and, on every call, points it at TrueSuite.WLO.ini in the data
 * directory that CDBUtilities reports.
 */
using System.Windows;
using TrueSuite.TBAUtilities;
using NLog.Targets;
using NLog;

namespace TrueSuite.WLO
{
    internal class CWLOConfigManager : CIniManager
    {
        private static CWLOConfigManager m_objWLOConfiguration;

        public static CWLOConfigManager GetInstance()
        {
            // Need to create himself no matter what
            if (m_objWLOConfiguration == null)
            {
                m_objWLOConfiguration = new CWLOConfigManager();
            }

            string strTBAInstallDir = "";
            CDBUtilities.GetInstance().GetDataDirPath(ref strTBAInstallDir);
            // The file name is appended with no separator, so the directory path must already end
            // in one.
            m_objWLOConfiguration.MakeIniFile(strTBAInstallDir + "TrueSuite.WLO.ini");

            return m_objWLOConfiguration;
        }
    }
}
