// User profile export and import: enrolled users' datastore records in password-protected .tsd files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using NLog;
using TrueSuite.EDS;
using TrueSuite.TBAUtilities;

namespace TrueSuite.ProfileManagement
{
    /// <summary>
    /// A .tsd file holds an 8-character salt (UTF-16), then a marker and the users' records (XML)
    /// AES-encrypted with a key derived from the password and that salt (the salt is the IV too).
    /// </summary>
    public class CProfileManagement
    {
        private const string m_strMarker = "TSD1";
        private const int m_nSaltBytes = 16;
        private static CProfileManagement m_objProfileManagement = null;
        private static readonly object m_objLock = new object();
        private static readonly XmlSerializer m_objSerializer = new XmlSerializer(typeof(EDSUserCollection));
        private static Logger m_objLogger = LogManager.GetLogger("TrueSuite.ProfileManagement.Log");

        /// <summary>
        /// Gets object (Note: it is singleton class so only one instance will be created)
        /// </summary>
        public static CProfileManagement GetInstance()
        {
            lock (m_objLock)
            {
                if (null == m_objProfileManagement)
                {
                    m_objProfileManagement = new CProfileManagement();
                }
                return m_objProfileManagement;
            }
        }

        /// <summary>
        /// Exports the session user's record; false when the user has none or the file cannot be written.
        /// </summary>
        public bool ExportUserProfile(string strPassword, string strFileName)
        {
            string strUserName = "";
            string strDomainName = "";
            new CLoginUserUtilities().GetSessionUser(ref strUserName, ref strDomainName);
            EDSUserCollection objUsers = null;
            CEnrollmentDatastore.GetInstance().GetAllUsersInfo(ref objUsers);
            return Export(strPassword, strFileName, objUsers.FindAll(u => u.Is(strUserName, strDomainName)));
        }

        /// <summary>
        /// Exports every user's record.
        /// </summary>
        public bool ExportAllUserProfile(string strPassword, string strFileName)
        {
            EDSUserCollection objUsers = null;
            if (1 != CEnrollmentDatastore.GetInstance().GetAllUsersInfo(ref objUsers))
            {
                return false;
            }
            return Export(strPassword, strFileName, objUsers);
        }

        /// <summary>
        /// Exports the given users' records.
        /// </summary>
        public bool ExportSelectUserProfile(string strPassword, string strFileName, List<EDSUser> lstUsers)
        {
            return Export(strPassword, strFileName, lstUsers);
        }

        /// <summary>
        /// Adds the file's users to the datastore, each replacing a user of the same name and domain.
        /// </summary>
        /// <returns>1 imported, 6 imported and users already there were replaced, 2 not a .tsd file
        /// of this password, 0 the file or the datastore could not be read or written</returns>
        public int ImportAllUserProfile(string strPassword, string strFileName)
        {
            byte[] byFile;
            try
            {
                byFile = File.ReadAllBytes(strFileName);
            }
            catch (Exception e)
            {
                if (m_objLogger != null)
                    m_objLogger.Error("ImportAllUserProfile: " + e.Message);
                return 0;
            }

            EDSUserCollection objImported;
            try
            {
                string strSalt = Encoding.Unicode.GetString(byFile, 0, m_nSaltBytes);
                byte[] byCipher = new byte[byFile.Length - m_nSaltBytes];
                Array.Copy(byFile, m_nSaltBytes, byCipher, 0, byCipher.Length);
                byte[] byPlain;
                new CAesEncrypt().DecryptByteFromByte(byCipher, GetKey(strPassword, strSalt), strSalt, out byPlain);
                byte[] byMarker = Encoding.ASCII.GetBytes(m_strMarker);
                if (byPlain.Length < byMarker.Length || Encoding.ASCII.GetString(byPlain, 0, byMarker.Length) != m_strMarker)
                {
                    return 2;
                }
                using (MemoryStream objStream = new MemoryStream(byPlain, byMarker.Length, byPlain.Length - byMarker.Length))
                {
                    objImported = (EDSUserCollection)m_objSerializer.Deserialize(objStream);
                }
            }
            catch (Exception e)
            {
                if (m_objLogger != null)
                    m_objLogger.Error("ImportAllUserProfile: not a profile file of this password: " + e.Message);
                return 2;
            }

            try
            {
                EDSUserCollection objUsers = null;
                if (1 != CEnrollmentDatastore.GetInstance().GetAllUsersInfo(ref objUsers))
                {
                    return 0;
                }
                int nStatus = 1;
                foreach (EDSUser objUser in objImported)
                {
                    if (0 < objUsers.RemoveAll(u => u.Is(objUser.UserName, objUser.DomainName)))
                    {
                        nStatus = 6;
                    }
                    objUsers.Add(objUser);
                }
                CEnrollmentDatastore.GetInstance().Save(objUsers);
                return nStatus;
            }
            catch (Exception e)
            {
                if (m_objLogger != null)
                    m_objLogger.Error("ImportAllUserProfile: " + e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Writes the users (nulls skipped) to the file; false when there is none or on an error.
        /// </summary>
        private static bool Export(string strPassword, string strFileName, List<EDSUser> lstUsers)
        {
            try
            {
                EDSUserCollection objUsers = new EDSUserCollection();
                objUsers.AddRange(lstUsers.FindAll(u => null != u));
                if (0 == objUsers.Count)
                {
                    return false;
                }
                byte[] byPlain;
                using (MemoryStream objStream = new MemoryStream())
                {
                    byte[] byMarker = Encoding.ASCII.GetBytes(m_strMarker);
                    objStream.Write(byMarker, 0, byMarker.Length);
                    m_objSerializer.Serialize(objStream, objUsers);
                    byPlain = objStream.ToArray();
                }
                string strSalt = new RandomStr().GetRndStrOnlyFor(m_nSaltBytes / 2, true, true);
                byte[] byCipher;
                new CAesEncrypt().EncryptByteFromByte(byPlain, GetKey(strPassword, strSalt), strSalt, out byCipher);
                using (FileStream objFile = new FileStream(strFileName, FileMode.Create))
                {
                    objFile.Write(Encoding.Unicode.GetBytes(strSalt), 0, m_nSaltBytes);
                    objFile.Write(byCipher, 0, byCipher.Length);
                }
                if (m_objLogger != null)
                    m_objLogger.Trace("Exported " + objUsers.Count + " user(s) to " + strFileName);
                return true;
            }
            catch (Exception e)
            {
                if (m_objLogger != null)
                    m_objLogger.Error("Export: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Derives the 16-character key that CAesEncrypt takes from the password and the salt.
        /// </summary>
        private static string GetKey(string strPassword, string strSalt)
        {
            using (Rfc2898DeriveBytes objDerive = new Rfc2898DeriveBytes(strPassword ?? "", Encoding.Unicode.GetBytes(strSalt), 10000))
            {
                return Convert.ToBase64String(objDerive.GetBytes(12));
            }
        }
    }
}
