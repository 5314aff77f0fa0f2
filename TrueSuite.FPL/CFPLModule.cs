// File and folder locking: a user's files kept in encrypted "<file>.fpl" containers, listed per user
// in TrueSuite.fplds in the data folder, and opened again only after the user's finger is verified.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml.Linq;
using NLog;
using TrueSuite.AUTH;
using TrueSuite.TBAUtilities;

namespace TrueSuite.FPL
{
    /// <summary>
    /// The file and program lock module. Each user has a key of their own, kept with their list of
    /// locked items; a container holds an 8-character IV (UTF-16) and then the file's bytes
    /// AES-encrypted with the user's key and that IV. The list is read again on every call, so
    /// that every program sees the others' changes.
    /// </summary>
    public class CFPLModule
    {
        private const string m_strExtension = ".fpl";
        private const int m_nIVBytes = 16;
        private static CFPLModule m_objModule = null;
        private static readonly object m_objLock = new object();
        private static Logger m_objLogger = LogManager.GetLogger("TrueSuite.FPL.Log");

        /// <summary>
        /// Gets object (Note: it is singleton class so only one instance will be created)
        /// </summary>
        public static CFPLModule GetInstance()
        {
            lock (m_objLock)
            {
                if (null == m_objModule)
                {
                    m_objModule = new CFPLModule();
                }
                return m_objModule;
            }
        }

        /// <summary>
        /// Gets the paths (without ".fpl") of the items the user locked.
        /// </summary>
        public void GetLockedItemsForUser(string strUserName, string strDomainName, out List<string> lstItems)
        {
            lock (m_objLock)
            {
                XElement objUser = FindUser(Load(), strUserName, strDomainName);
                lstItems = null == objUser ? new List<string>() : objUser.Elements("Item").Select(i => i.Value).ToList();
            }
        }

        /// <summary>
        /// Takes items, given by their ".fpl" paths, off the user's list; no file is touched.
        /// </summary>
        public void RemoveLockedItemsForUser(string strUserName, string strDomainName, List<string> lstContainers)
        {
            lock (m_objLock)
            {
                XDocument objStore = Load();
                XElement objUser = FindUser(objStore, strUserName, strDomainName);
                if (null == objUser)
                {
                    return;
                }
                foreach (string strContainer in lstContainers)
                {
                    FindItems(objUser, GetLockedPath(strContainer)).Remove();
                }
                Store(objStore);
            }
        }

        /// <summary>
        /// Locks the given files for the user.
        /// </summary>
        public void LockItem(string strUserName, string strDomainName, List<string> lstFiles, Window wndOwner)
        {
            Lock(strUserName, strDomainName, lstFiles);
        }

        /// <summary>
        /// Locks every file in the folder and its subfolders for the user.
        /// </summary>
        public void LockItem(string strUserName, string strDomainName, string strFolder, Window wndOwner)
        {
            Lock(strUserName, strDomainName, strFolder);
        }

        /// <summary>
        /// Restores the user's items, given by their ".fpl" paths, once a touch of the user's finger
        /// is verified; nothing is unlocked otherwise. Items not on the user's list are left alone.
        /// </summary>
        public void UnLockItem(string strUserName, string strDomainName, List<string> lstContainers, Window wndOwner)
        {
            UnLock(strUserName, strDomainName, lstContainers);
        }

        // The methods below do the work of the public ones that take a Window, which Mono cannot
        // call (it has no WPF); they are internal for the tests.

        /// <summary>
        /// See UnLockItem.
        /// </summary>
        internal void UnLock(string strUserName, string strDomainName, List<string> lstContainers)
        {
            int nCode = Verify(strUserName, strDomainName);
            if (m_objLogger != null)
                m_objLogger.Trace("UnLockItem: verification code " + nCode);
            if (1 != nCode)
            {
                return;
            }
            lock (m_objLock)
            {
                XDocument objStore = Load();
                XElement objUser = FindUser(objStore, strUserName, strDomainName);
                if (null == objUser)
                {
                    return;
                }
                string strKey = objUser.Attribute("Key").Value;
                foreach (string strContainer in lstContainers)
                {
                    string strFile = GetLockedPath(strContainer);
                    if (!FindItems(objUser, strFile).Any() || !File.Exists(strContainer))
                    {
                        continue;
                    }
                    try
                    {
                        byte[] byContainer = File.ReadAllBytes(strContainer);
                        byte[] byCipher = new byte[byContainer.Length - m_nIVBytes];
                        Array.Copy(byContainer, m_nIVBytes, byCipher, 0, byCipher.Length);
                        byte[] byPlain;
                        new CAesEncrypt().DecryptByteFromByte(byCipher, strKey, Encoding.Unicode.GetString(byContainer, 0, m_nIVBytes), out byPlain);
                        File.WriteAllBytes(strFile, byPlain);
                        File.Delete(strContainer);
                        FindItems(objUser, strFile).Remove();
                    }
                    catch (Exception e)
                    {
                        if (m_objLogger != null)
                            m_objLogger.Error("UnLockItem " + strContainer + ": " + e.Message);
                    }
                }
                Store(objStore);
            }
        }

        /// <summary>
        /// Replaces each existing file by its container and puts it on the user's list; the user's
        /// key is made at the first lock. Containers and files whose container exists are skipped.
        /// </summary>
        internal void Lock(string strUserName, string strDomainName, List<string> lstFiles)
        {
            lock (m_objLock)
            {
                XDocument objStore = Load();
                XElement objUser = FindUser(objStore, strUserName, strDomainName);
                if (null == objUser)
                {
                    objUser = new XElement("User", new XAttribute("Name", strUserName), new XAttribute("Domain", strDomainName),
                        new XAttribute("Key", new RandomStr().GetRndStrOnlyFor(16, true, true)));
                    objStore.Root.Add(objUser);
                }
                string strKey = objUser.Attribute("Key").Value;
                foreach (string strFile in lstFiles)
                {
                    if (!File.Exists(strFile) || strFile.EndsWith(m_strExtension, StringComparison.OrdinalIgnoreCase) ||
                        File.Exists(strFile + m_strExtension))
                    {
                        continue;
                    }
                    try
                    {
                        string strIV = new RandomStr().GetRndStrOnlyFor(m_nIVBytes / 2, true, true);
                        byte[] byCipher;
                        new CAesEncrypt().EncryptByteFromByte(File.ReadAllBytes(strFile), strKey, strIV, out byCipher);
                        using (FileStream objStream = new FileStream(strFile + m_strExtension, FileMode.CreateNew))
                        {
                            objStream.Write(Encoding.Unicode.GetBytes(strIV), 0, m_nIVBytes);
                            objStream.Write(byCipher, 0, byCipher.Length);
                        }
                        File.Delete(strFile);
                        FindItems(objUser, strFile).Remove();
                        objUser.Add(new XElement("Item", strFile));
                    }
                    catch (Exception e)
                    {
                        if (m_objLogger != null)
                            m_objLogger.Error("LockItem " + strFile + ": " + e.Message);
                    }
                }
                Store(objStore);
            }
        }

        /// <summary>
        /// Locks every file in the folder and its subfolders for the user.
        /// </summary>
        internal void Lock(string strUserName, string strDomainName, string strFolder)
        {
            Lock(strUserName, strDomainName, Directory.GetFiles(strFolder, "*", SearchOption.AllDirectories).ToList());
        }

        /// <summary>
        /// Waits for a touch of the user's finger; 1 when it matched.
        /// </summary>
        private static int Verify(string strUserName, string strDomainName)
        {
            int nCode = -2;
            VerificationForFPRDelegate objHandler = c => nCode = c;
            CAuthenticationModule objAuth = CAuthenticationModule.GetInstance();
            objAuth.VerificationUpdateForFPR += objHandler;
            try
            {
                objAuth.VerifyUserForFPR(strUserName, strDomainName);
            }
            finally
            {
                objAuth.VerificationUpdateForFPR -= objHandler;
            }
            return nCode;
        }

        private static string GetLockedPath(string strContainer)
        {
            return strContainer.EndsWith(m_strExtension, StringComparison.OrdinalIgnoreCase)
                ? strContainer.Substring(0, strContainer.Length - m_strExtension.Length) : strContainer;
        }

        private static IEnumerable<XElement> FindItems(XElement objUser, string strFile)
        {
            return objUser.Elements("Item").Where(i => i.Value == strFile).ToList();
        }

        private static XElement FindUser(XDocument objStore, string strUserName, string strDomainName)
        {
            return objStore.Root.Elements("User").FirstOrDefault(u =>
                string.Equals((string)u.Attribute("Name"), strUserName, StringComparison.OrdinalIgnoreCase) &&
                string.Equals((string)u.Attribute("Domain"), strDomainName, StringComparison.OrdinalIgnoreCase));
        }

        private static string GetStorePath()
        {
            string strDataDir = "";
            CDBUtilities.GetInstance().GetDataDirPath(ref strDataDir);
            return strDataDir + "TrueSuite.fplds";
        }

        private static XDocument Load()
        {
            return CDBUtilities.GetInstance().ReadDataFile(GetStorePath(), XDocument.Load, new XDocument(new XElement("FPL")));
        }

        private static void Store(XDocument objStore)
        {
            CDBUtilities.GetInstance().WriteDataFile(GetStorePath(), s => objStore.Save(s));
        }
    }
}
