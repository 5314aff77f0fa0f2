// The quick-launch entries of every user and finger, kept in TrueSuite.Icons.xml in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using TrueSuite.OAE.Domain;
using TrueSuite.TBAUtilities;

namespace TrueSuite.Icons
{
    /// <summary>
    /// One stored entry: whose it is and what it launches.
    /// </summary>
    public class QLUserData
    {
        public string UserName = "";
        public string DomainName = "";
        public QLData Data;
    }

    /// <summary>
    /// Per-user, per-finger quick-launch entries.
    /// </summary>
    public class QuickLaunchModule
    {
        private static QuickLaunchModule m_objModule = null;
        private static readonly object m_objLock = new object();
        private static readonly XmlSerializer m_objSerializer = new XmlSerializer(typeof(List<QLUserData>));

        /// <summary>
        /// Gets object (Note: it is singleton class so only one instance will be created)
        /// </summary>
        public static QuickLaunchModule GetInstance()
        {
            lock (m_objLock)
            {
                if (null == m_objModule)
                {
                    m_objModule = new QuickLaunchModule();
                }
                return m_objModule;
            }
        }

        private static string GetStorePath()
        {
            string strDataDir = "";
            CDBUtilities.GetInstance().GetDataDirPath(ref strDataDir);
            return strDataDir + "TrueSuite.Icons.xml";
        }

        private static List<QLUserData> Load()
        {
            string strPath = GetStorePath();
            if (!File.Exists(strPath))
            {
                return new List<QLUserData>();
            }
            using (FileStream objStream = new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                return (List<QLUserData>)m_objSerializer.Deserialize(objStream);
            }
        }

        private static bool IsOf(QLUserData objEntry, string strUserName, string strDomainName)
        {
            return string.Equals(objEntry.UserName, strUserName, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(objEntry.DomainName, strDomainName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the user's entries for one finger (the list is made; empty when there are none).
        /// </summary>
        /// <returns>true when the entries could be read</returns>
        public bool GetQLDataForUser(string strUserName, string strDomainName, eFingerType eFinger, ref List<QLData> lstQLData)
        {
            lstQLData = new List<QLData>();
            try
            {
                lock (m_objLock)
                {
                    foreach (QLUserData objEntry in Load())
                    {
                        if (IsOf(objEntry, strUserName, strDomainName) && objEntry.Data.QLDataFingerType == eFinger)
                        {
                            lstQLData.Add(objEntry.Data);
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Adds an entry for the user (its finger is in the entry).
        /// </summary>
        public void AddQLDataForUser(string strUserName, string strDomainName, QLData objQLData)
        {
            lock (m_objLock)
            {
                List<QLUserData> lstEntries = Load();
                lstEntries.Add(new QLUserData { UserName = strUserName, DomainName = strDomainName, Data = objQLData });
                CDBUtilities.GetInstance().WriteDataFile(GetStorePath(), s => m_objSerializer.Serialize(s, lstEntries));
            }
        }
    }
}
