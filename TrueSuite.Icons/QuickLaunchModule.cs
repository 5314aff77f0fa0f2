// The quick-launch icons and entries of every user and finger, and the icon images, kept in
// TrueSuite.Icons.xml in the data folder.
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
    /// One stored icon: whose it is and the category it is listed in.
    /// </summary>
    public class QLUserIcon
    {
        public string UserName = "";
        public string DomainName = "";
        public eQLIconDataBaseType Category;
        public QLIcon Icon;
    }

    /// <summary>
    /// The whole store: the launch entries of the fingers, the icons of the categories (one per tip)
    /// and the images (one per URL).
    /// </summary>
    public class QLStore
    {
        public List<QLUserData> Entries = new List<QLUserData>();
        public List<QLUserIcon> Icons = new List<QLUserIcon>();
        public List<QLImage> Images = new List<QLImage>();
    }

    /// <summary>
    /// Per-user quick-launch icons by category and entries by finger; an icon given to a finger
    /// leaves its category and goes back to it when taken off.
    /// </summary>
    public class QuickLaunchModule
    {
        private static QuickLaunchModule m_objModule = null;
        private static readonly object m_objLock = new object();
        private static readonly XmlSerializer m_objSerializer = new XmlSerializer(typeof(QLStore));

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

        private static QLStore Load()
        {
            return CDBUtilities.GetInstance().ReadDataFile(GetStorePath(), s => (QLStore)m_objSerializer.Deserialize(s), new QLStore());
        }

        /// <summary>
        /// Reads the store, lets fnChange change it and writes it back when fnChange says it changed.
        /// </summary>
        private static bool Change(Func<QLStore, bool> fnChange)
        {
            lock (m_objLock)
            {
                QLStore objStore = Load();
                if (!fnChange(objStore))
                {
                    return false;
                }
                CDBUtilities.GetInstance().WriteDataFile(GetStorePath(), s => m_objSerializer.Serialize(s, objStore));
                return true;
            }
        }

        private static bool IsOf(string strEntryUserName, string strEntryDomainName, string strUserName, string strDomainName)
        {
            return string.Equals(strEntryUserName, strUserName, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(strEntryDomainName, strDomainName, StringComparison.OrdinalIgnoreCase);
        }

        private static List<QLData> FindQLData(string strUserName, string strDomainName, Predicate<QLData> fnMatch)
        {
            List<QLData> lstQLData = new List<QLData>();
            lock (m_objLock)
            {
                foreach (QLUserData objEntry in Load().Entries)
                {
                    if (IsOf(objEntry.UserName, objEntry.DomainName, strUserName, strDomainName) && fnMatch(objEntry.Data))
                    {
                        lstQLData.Add(objEntry.Data);
                    }
                }
            }
            return lstQLData;
        }

        /// <summary>
        /// Takes the user's entries of the fingers out of the store and returns them.
        /// </summary>
        private static List<QLData> TakeQLData(QLStore objStore, string strUserName, string strDomainName, List<eFingerType> lstFingers)
        {
            List<QLData> lstTaken = new List<QLData>();
            objStore.Entries.RemoveAll(e =>
            {
                bool bTake = IsOf(e.UserName, e.DomainName, strUserName, strDomainName) && lstFingers.Contains(e.Data.QLDataFingerType);
                if (bTake)
                {
                    lstTaken.Add(e.Data);
                }
                return bTake;
            });
            return lstTaken;
        }

        /// <summary>
        /// Lists the icon in the user's category, in place of an icon with the same tip.
        /// </summary>
        private static void PutQLIcon(QLStore objStore, string strUserName, string strDomainName, eQLIconDataBaseType eCategory, QLIcon objQLIcon)
        {
            objStore.Icons.RemoveAll(i => IsOf(i.UserName, i.DomainName, strUserName, strDomainName) &&
                                          i.Category == eCategory && i.Icon.QLIconTip == objQLIcon.QLIconTip);
            objStore.Icons.Add(new QLUserIcon { UserName = strUserName, DomainName = strDomainName, Category = eCategory, Icon = objQLIcon });
        }

        private static QLIcon ToQLIcon(QLData objQLData)
        {
            return new QLIcon { QLIconTip = objQLData.QLIconTip, QLIconType = objQLData.QLIconType,
                                QLIconUri = objQLData.QLIconUri, QLIconLaunchPath = objQLData.QLIconLaunchPath };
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
                lstQLData = FindQLData(strUserName, strDomainName, q => q.QLDataFingerType == eFinger);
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
            Change(objStore =>
            {
                objStore.Entries.Add(new QLUserData { UserName = strUserName, DomainName = strDomainName, Data = objQLData });
                return true;
            });
        }

        /// <summary>
        /// Gets the user's entries of all fingers (the list is made; empty when there are none or
        /// they cannot be read).
        /// </summary>
        public void GetQLDataForUser(string strUserName, string strDomainName, ref List<QLData> lstQLData)
        {
            lstQLData = new List<QLData>();
            try
            {
                lstQLData = FindQLData(strUserName, strDomainName, q => true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes the user's entry that has the finger, tip, launch path and category of objQLData.
        /// </summary>
        /// <returns>true when such an entry was removed</returns>
        public bool RemoveQLDataForUser(string strUserName, string strDomainName, QLData objQLData)
        {
            return Change(objStore =>
            {
                int nIndex = objStore.Entries.FindIndex(e => IsOf(e.UserName, e.DomainName, strUserName, strDomainName) &&
                                                             e.Data.QLDataFingerType == objQLData.QLDataFingerType &&
                                                             e.Data.QLIconTip == objQLData.QLIconTip &&
                                                             e.Data.QLIconLaunchPath == objQLData.QLIconLaunchPath &&
                                                             e.Data.QLDataBaseType == objQLData.QLDataBaseType);
                if (nIndex < 0)
                {
                    return false;
                }
                objStore.Entries.RemoveAt(nIndex);
                return true;
            });
        }

        /// <summary>
        /// Removes all the user's entries of the fingers and gives them back in lstQLData.
        /// </summary>
        public void RemoveQLDataForUser(string strUserName, string strDomainName, List<eFingerType> lstFingers, ref List<QLData> lstQLData)
        {
            List<QLData> lstRemoved = null;
            Change(objStore =>
            {
                lstRemoved = TakeQLData(objStore, strUserName, strDomainName, lstFingers);
                return lstRemoved.Count > 0;
            });
            lstQLData = lstRemoved;
        }

        /// <summary>
        /// Takes the user's entries of the fingers off them and lists their icons again in the
        /// categories they came from.
        /// </summary>
        public void RemoveQLData2QLIcon(string strUserName, string strDomainName, List<eFingerType> lstFingers)
        {
            Change(objStore =>
            {
                List<QLData> lstRemoved = TakeQLData(objStore, strUserName, strDomainName, lstFingers);
                foreach (QLData objQLData in lstRemoved)
                {
                    PutQLIcon(objStore, strUserName, strDomainName, objQLData.QLDataBaseType, ToQLIcon(objQLData));
                }
                return lstRemoved.Count > 0;
            });
        }

        /// <summary>
        /// Moves the user's entry with the tip from one finger to another.
        /// </summary>
        public void UpdateQLDataForUser(string strUserName, string strDomainName, string strIconTip, eFingerType eFromFinger, eFingerType eToFinger)
        {
            Change(objStore =>
            {
                QLUserData objEntry = objStore.Entries.Find(e => IsOf(e.UserName, e.DomainName, strUserName, strDomainName) &&
                                                                 e.Data.QLDataFingerType == eFromFinger && e.Data.QLIconTip == strIconTip);
                if (objEntry == null)
                {
                    return false;
                }
                objEntry.Data.QLDataFingerType = eToFinger;
                return true;
            });
        }

        /// <summary>
        /// Makes the icon of an entry; eFinger and eCategory receive the entry's finger and the
        /// category its icon came from.
        /// </summary>
        public QLIcon ConvertQLData2QLIcon(QLData objQLData, ref eFingerType eFinger, ref eQLIconDataBaseType eCategory)
        {
            eFinger = objQLData.QLDataFingerType;
            eCategory = objQLData.QLDataBaseType;
            return ToQLIcon(objQLData);
        }

        /// <summary>
        /// Makes the entry that gives the icon of the category to the finger.
        /// </summary>
        public QLData ConvertQLIcon2QLData(QLIcon objQLIcon, eFingerType eFinger, eQLIconDataBaseType eCategory)
        {
            return new QLData { QLDataFingerType = eFinger, QLDataBaseType = eCategory, QLIconLaunchPath = objQLIcon.QLIconLaunchPath,
                                QLIconTip = objQLIcon.QLIconTip, QLIconType = objQLIcon.QLIconType, QLIconUri = objQLIcon.QLIconUri };
        }

        /// <summary>
        /// Lists the icons in the user's category; an icon replaces one with the same tip.
        /// </summary>
        public void AddQLIconForUser(string strUserName, string strDomainName, eQLIconDataBaseType eCategory, List<QLIcon> lstQLIcon)
        {
            Change(objStore =>
            {
                foreach (QLIcon objQLIcon in lstQLIcon)
                {
                    PutQLIcon(objStore, strUserName, strDomainName, eCategory, objQLIcon);
                }
                return lstQLIcon.Count > 0;
            });
        }

        /// <summary>
        /// Removes the icon with the tip from the user's category; objQLIcon receives it (null when
        /// there is none).
        /// </summary>
        public void RemoveQLIconForUser(string strUserName, string strDomainName, eQLIconDataBaseType eCategory, string strIconTip, ref QLIcon objQLIcon)
        {
            QLIcon objRemoved = null;
            Change(objStore =>
            {
                int nIndex = objStore.Icons.FindIndex(i => IsOf(i.UserName, i.DomainName, strUserName, strDomainName) &&
                                                           i.Category == eCategory && i.Icon.QLIconTip == strIconTip);
                if (nIndex < 0)
                {
                    return false;
                }
                objRemoved = objStore.Icons[nIndex].Icon;
                objStore.Icons.RemoveAt(nIndex);
                return true;
            });
            objQLIcon = objRemoved;
        }

        /// <summary>
        /// Gets the icons of the user's category (an empty list when there are none).
        /// </summary>
        public void GetQLIconForUser(string strUserName, string strDomainName, eQLIconDataBaseType eCategory, out List<QLIcon> lstQLIcon)
        {
            lstQLIcon = new List<QLIcon>();
            lock (m_objLock)
            {
                foreach (QLUserIcon objEntry in Load().Icons)
                {
                    if (IsOf(objEntry.UserName, objEntry.DomainName, strUserName, strDomainName) && objEntry.Category == eCategory)
                    {
                        lstQLIcon.Add(objEntry.Icon);
                    }
                }
            }
        }

        /// <summary>
        /// Tells whether an image is kept under the URL (also one marked as not found).
        /// </summary>
        public bool IsQLImageExist(string strUri)
        {
            lock (m_objLock)
            {
                return Load().Images.Exists(i => i.QLImageUri == strUri);
            }
        }

        /// <summary>
        /// Keeps the image under the URL in place of the one kept there.
        /// </summary>
        public void UpdateQLImage(string strUri, QLImage objQLImage)
        {
            Change(objStore =>
            {
                objStore.Images.RemoveAll(i => i.QLImageUri == strUri);
                objStore.Images.Add(objQLImage);
                return true;
            });
        }

        /// <summary>
        /// Keeps the image under its URL, unless an image is kept there already.
        /// </summary>
        public void AddQLImage(QLImage objQLImage)
        {
            Change(objStore =>
            {
                if (objStore.Images.Exists(i => i.QLImageUri == objQLImage.QLImageUri))
                {
                    return false;
                }
                objStore.Images.Add(objQLImage);
                return true;
            });
        }

        /// <summary>
        /// Gets the image kept under the URL (null when there is none).
        /// </summary>
        public void GetQLImage(string strUri, ref QLImage objQLImage)
        {
            lock (m_objLock)
            {
                objQLImage = Load().Images.Find(i => i.QLImageUri == strUri);
            }
        }
    }
}
