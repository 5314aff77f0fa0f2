// The suite's folders: where the programs are installed and where their data lives.
using System;
using System.IO;

namespace TrueSuite.TBAUtilities
{
    /// <summary>
    /// Install and data folders. The settings TRUESUITE_INSTALL_DIR and TRUESUITE_DATA_DIR point them
    /// elsewhere; by default the install folder is the running program's and the data folder is
    /// TrueSuite under the local application data folder.
    /// </summary>
    public class CDBUtilities
    {
        private static CDBUtilities m_objDBUtilities = null;

        /// <summary>
        /// Gets object (Note: it is singleton class so only one instance will be created)
        /// </summary>
        public static CDBUtilities GetInstance()
        {
            if (null == m_objDBUtilities)
            {
                m_objDBUtilities = new CDBUtilities();
            }
            return m_objDBUtilities;
        }

        /// <summary>
        /// Gets the install folder, ending with a separator.
        /// </summary>
        public void GetInstallDirPath(ref string strInstallDirPath)
        {
            strInstallDirPath = GetFolder("TRUESUITE_INSTALL_DIR", AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// Gets the data folder, ending with a separator; it is created when missing.
        /// </summary>
        public void GetDataDirPath(ref string strDataDirPath)
        {
            strDataDirPath = GetFolder("TRUESUITE_DATA_DIR",
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TrueSuite"));
            Directory.CreateDirectory(strDataDirPath);
        }

        /// <summary>
        /// Writes a data file beside itself and moves it over the old one, so that another program
        /// never reads half a file.
        /// </summary>
        public void WriteDataFile(string strPath, Action<Stream> objWrite)
        {
            string strTemp = strPath + "." + Guid.NewGuid().ToString("N");
            using (FileStream objStream = new FileStream(strTemp, FileMode.CreateNew))
            {
                objWrite(objStream);
            }
            if (File.Exists(strPath))
            {
                File.Replace(strTemp, strPath, null);
            }
            else
            {
                File.Move(strTemp, strPath);
            }
        }

        /// <summary>
        /// Reads a data file that WriteDataFile writes, while another program may replace it;
        /// objDefault when there is none yet.
        /// </summary>
        public T ReadDataFile<T>(string strPath, Func<Stream, T> fnRead, T objDefault)
        {
            if (!File.Exists(strPath))
            {
                return objDefault;
            }
            using (FileStream objStream = new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                return fnRead(objStream);
            }
        }

        private static string GetFolder(string strSetting, string strDefault)
        {
            string strFolder = Environment.GetEnvironmentVariable(strSetting);
            if (string.IsNullOrEmpty(strFolder))
            {
                strFolder = strDefault;
            }
            if (!strFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                strFolder += Path.DirectorySeparatorChar;
            }
            return strFolder;
        }
    }
}
