/*
 * Supplies view-model objects for a website logon screen. Two small classes each hold a pair of
 * WPF visibilities that start in opposite states, and WebsiteLogon wraps the
 * WLO.CWebsiteLogOnModule singleton. GetRegisteredWebSites reads a hashtable of sites from the
 * module and builds two lists: a display list with masked passwords, and the static
 * m_lstRegisteredWebsites list with real passwords. It can then sort the display list using
 * WebSiteLogonPanel's static sort settings. UpdataWebsiteLogonData goes the other way: it groups
 * edited entries by Address into WDS website objects under the current Windows user and hands them
 * to the module to save. The module's OnWDSUpdated notification is forwarded as eventWLOUpdated
 * between SubscribetoWLOEvent and UnSubscribetoWLOEvent calls, and the removal and status methods
 * pass straight through to the module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows;

namespace TrueSuite.FPR
{
    /// <summary>
    /// Holds the two visibilities of a password field that is shown either as a plain text box or
    /// as a masked control. The constructor starts with the masked control visible and the text box
    /// hidden. Nothing here ties the two together, so a caller that flips one must set the other
    /// too.
    /// </summary>
    public class ShowHidePassword
    {
        private Visibility textBox;
        private Visibility password;

        public Visibility textBoxVisibility
        {
            get { return this.textBox; }
            set { this.textBox = value; }
        }

        public Visibility passwordVisibility
        {
            get { return this.password; }
            set { this.password = value; }
        }

        public ShowHidePassword()
        {
            this.textBox = Visibility.Hidden;
            this.password = Visibility.Visible;
        }

        /// <summary>
        /// Returns this same instance, so changes made through the result alter this object.
        /// </summary>
        public ShowHidePassword GetPasswordVisibility()
        {
            return this;
        }
    }
    /// <summary>
    /// Follows the same pattern as ShowHidePassword for a checked/unchecked image pair, starting
    /// with unchecked Visible and checked Hidden.
    /// </summary>
    public class ShowHideCheckInWebsitLogon
    {
        private Visibility unChecked;
        private Visibility Checked;

        public Visibility unCheckedVisibility
        {
            get { return this.unChecked; }
            set { this.unChecked = value; }
        }

        public Visibility CheckedVisibility
        {
            get { return this.Checked; }
            set { this.Checked = value; }
        }

        public ShowHideCheckInWebsitLogon()
        {
            this.Checked = Visibility.Hidden;
            this.unChecked = Visibility.Visible;
        }

        /// <summary>
        /// Returns this same instance, so changes made through the result alter this object.
        /// </summary>
        public ShowHideCheckInWebsitLogon GetCheckVisibility()
        {
            return this;
        }
    }
    //--------------------------------------------------------------------------------------
    public class WebsiteLogon
    {
        /// <summary>
        /// Static, so it is shared by every WebsiteLogon instance. Each entry's Address and
        /// UserName pair marks a profile whose password GetRegisteredWebSites shows in clear
        /// instead of masked. GetRegisteredWebSites reads this list but does not change it.
        /// </summary>
        public static List<RegisteredWebsite> m_lstRevealedWebsites = new List<RegisteredWebsite>();
        /// <summary>
        /// Static list rebuilt on each GetRegisteredWebSites call, with one entry per site profile
        /// and always the real password. It is replaced rather than cleared, so a caller still
        /// holding the old collection keeps the old entries.
        /// </summary>
        public static ObservableCollection<RegisteredWebsite> m_lstRegisteredWebsites = new ObservableCollection<RegisteredWebsite>();

        /// <summary>
        /// Raised with no arguments each time the module reports OnWDSUpdated, but only while the
        /// SubscribetoWLOEvent handler is attached.
        /// </summary>
        public event RefreshDataDelegate eventWLOUpdated;
        /// <summary>
        /// Left null when the logger lookup throws; every log call in this class checks for null
        /// first.
        /// </summary>
        private NLog.Logger	m_objLogger;

        public WebsiteLogon()
        {
            try
            {
                m_objLogger = NLog.LogManager.GetLogger("TrueSuite.FPR.log");
               }
            catch (Exception)
            {
                m_objLogger = null;
            }
        }
        /// <summary>
        /// Each call adds another handler, so subscribing twice raises eventWLOUpdated twice per
        /// module update until unsubscribed twice.
        /// </summary>
        public void SubscribetoWLOEvent()
        {
            WLO.CWebsiteLogOnModule.GetInstance().OnWDSUpdated += new WLO.CWebsiteLogOnModule.WDSUpdateDelegate(WebsiteLogon_OnWDSUpdated);
        }
        public void UnSubscribetoWLOEvent()
        {
            // A new delegate over the same method and instance compares equal to the one added in
            // SubscribetoWLOEvent, so this removes one earlier subscription.
            WLO.CWebsiteLogOnModule.GetInstance().OnWDSUpdated -= new WLO.CWebsiteLogOnModule.WDSUpdateDelegate(WebsiteLogon_OnWDSUpdated);
        }
        private void WebsiteLogon_OnWDSUpdated()
        {
            // The null check skips raising the event when nobody has attached a handler.
            if (this.eventWLOUpdated != null)
            {
                this.eventWLOUpdated();
            }
        }

        public string GetLoginUserName()
        {
            return System.Environment.UserName;
        }
        //-------Defined the way to retrieve WLO status
        public WebsiteLogonData GetWebsiteLogonStatus()
        {
            WebsiteLogonData objWebsiteLogonData = new WebsiteLogonData();
            objWebsiteLogonData.WebsiteLogonStatus = WLO.CWebsiteLogOnModule.GetInstance().GetWebLogOnStatus();
            return objWebsiteLogonData;
        }

        //-------Defined the way to retrieve registered web sites
        public ICollection<RegisteredWebsite> GetRegisteredWebSites()
        {
            // The list returned to the caller; its passwords are real only for entries that match
            // m_lstRevealedWebsites.
            ObservableCollection<RegisteredWebsite> lstRegisteredWebsiteList = new ObservableCollection<RegisteredWebsite>();

            // Replaced before reading, so the backup list holds only this call's entries.
            m_lstRegisteredWebsites = new ObservableCollection<RegisteredWebsite>();
            System.Collections.Hashtable htTable;
            // Keys are site addresses (cast to String below). Each value is an ArrayList of
            // WLO.WebNamesAndStatus, one per profile stored for that address.
            WLO.CWebsiteLogOnModule.GetInstance().GetLogInPolicyForSites(out htTable);

            foreach( Object iKey in htTable.Keys)
            {
                if( m_objLogger != null)	m_objLogger.Trace("Website is " + iKey);
                RegisteredWebsite objRegisteredWebsite = new RegisteredWebsite();
                // The backup copy always keeps the real password, while the displayed copy gets it
                // only when m_lstRevealedWebsites has a matching Address and UserName entry.
                RegisteredWebsite objRegisteredWebsitebkup = new RegisteredWebsite();


                // One display entry and one backup entry are produced per profile, so a site with
                // two profiles yields two rows with the same Address.
                foreach (WLO.WebNamesAndStatus webstatus in (System.Collections.ArrayList)htTable[iKey])
                {
                    objRegisteredWebsite.WebSiteName = webstatus.m_strCommonName;
                    objRegisteredWebsite.Address = (String)iKey;
                    objRegisteredWebsite.FriendlyName = webstatus.m_strUserName;
                    objRegisteredWebsite.UserName = webstatus.m_strUserID;

                    objRegisteredWebsitebkup.WebSiteName = webstatus.m_strCommonName;
                    objRegisteredWebsitebkup.Address = (String)iKey;
                    objRegisteredWebsitebkup.FriendlyName = webstatus.m_strUserName;
                    objRegisteredWebsitebkup.UserName = webstatus.m_strUserID;
                    objRegisteredWebsitebkup.Password = webstatus.m_strPassword;

                    if( m_objLogger != null) m_objLogger.Trace("m_lstRevealedWebsites.Count = " + m_lstRevealedWebsites.Count);

                    // Example: if the revealed list holds {Address a, UserName u}, a profile at a
                    // for u shows its password. A profile at a for v, or at b for u, gets the nine
                    // asterisks, and so does every profile when the revealed list is empty.
                    if (m_lstRevealedWebsites.Count > 0)
                    {
                        bool bPasswordRevealed = false;
                        foreach (RegisteredWebsite reg in m_lstRevealedWebsites)
                        {
                            // Both Address and UserName must match with ordinal, case-sensitive
                            // string equality, and the first match ends the search.
                            if (objRegisteredWebsite.Address == reg.Address && objRegisteredWebsite.UserName == reg.UserName)
                            {
                                objRegisteredWebsite.Password = webstatus.m_strPassword;
                                bPasswordRevealed = true;
                                break;
                            }
                        }
                        if (!bPasswordRevealed)
                        {
                            objRegisteredWebsite.Password = "*********";
                        }
                    }
                    else
                    {
                        objRegisteredWebsite.Password = "*********";
                    }

                    if( m_objLogger != null) m_objLogger.Trace("UserName is " + objRegisteredWebsite.UserName);

                    lstRegisteredWebsiteList.Add(objRegisteredWebsite);
                    m_lstRegisteredWebsites.Add(objRegisteredWebsitebkup);
                    // Fresh objects for the next profile, because the ones just added now belong
                    // to the two lists.
                    objRegisteredWebsite = new RegisteredWebsite();
                    objRegisteredWebsitebkup = new RegisteredWebsite();
                }
            }
            // Sorting applies only when WebSiteLogonPanel.nSortType is non-zero and a field name
            // is set. Otherwise rows keep the Hashtable's key enumeration order, which .NET does
            // not define.
            if ((WebSiteLogonPanel.nSortType != 0) && (WebSiteLogonPanel.strField != "") && (WebSiteLogonPanel.strField != null))
            {
                ObservableCollection<RegisteredWebsite> observelist = SortWebsiteList(lstRegisteredWebsiteList, WebSiteLogonPanel.strField, WebSiteLogonPanel.nSortType);
                if (observelist != null)
                    return observelist;
            }
            return lstRegisteredWebsiteList;
        }

        /// <summary>
        /// Builds a new collection by insertion. Each entry goes before the first existing entry
        /// that it compares greater than (nSortType -1, descending) or less than (nSortType 1,
        /// ascending), so equal keys keep their input order. Only WebSiteName, FriendlyName,
        /// UserName and Password are handled; any other field name returns an empty collection.
        /// String.CompareTo is culture-sensitive, and a null value in the chosen field throws
        /// NullReferenceException.
        /// </summary>
        public ObservableCollection<RegisteredWebsite> SortWebsiteList(ObservableCollection<RegisteredWebsite> lstRegisteredWebsites, string strField, int nSortType)
        {
            ObservableCollection<RegisteredWebsite> SortWebsiteList = new ObservableCollection<RegisteredWebsite>();
            int i, j, m, p, y, z,g,h;
            if (strField == "WebSiteName")
            {
                foreach (RegisteredWebsite lstRegWeb in lstRegisteredWebsites)
                {
                    if (SortWebsiteList.Count == 0)
                    {
                        SortWebsiteList.Add(lstRegWeb);
                        continue;
                    }
                    if (nSortType == -1)
                    {
                        for (i = 0; i < SortWebsiteList.Count; i++)
                        {
                            // Descending example: with [d, b] in the list and c arriving, the loop
                            // stops at index 1 because c is greater than b, giving [d, c, b].
                            if (lstRegWeb.WebSiteName.CompareTo(SortWebsiteList[i].WebSiteName) > 0)
                                break;
                        }
                        SortWebsiteList.Insert(i, lstRegWeb);
                    }
                    if (nSortType == 1)
                    {
                        for (j = 0; j < SortWebsiteList.Count; j++)
                        {
                            // Ascending example: with [b, d] in the list and c arriving, the loop
                            // stops at 1 because c is less than d, giving [b, c, d]. A new d finds
                            // nothing greater, reaches 2 and is appended after the existing d.
                            if (lstRegWeb.WebSiteName.CompareTo(SortWebsiteList[j].WebSiteName) < 0)
                                break;
                        }
                        SortWebsiteList.Insert(j, lstRegWeb);
                    }

                }
            }
            if (strField == "FriendlyName")
            {
                foreach (RegisteredWebsite lstRegWeb in lstRegisteredWebsites)
                {
                    if (SortWebsiteList.Count == 0)
                    {
                        SortWebsiteList.Add(lstRegWeb);
                        continue;
                    }
                    if (nSortType == -1)
                    {
                        for (m = 0; m < SortWebsiteList.Count; m++)
                        {
                            if (lstRegWeb.FriendlyName.CompareTo(SortWebsiteList[m].FriendlyName) > 0)
                                break;
                        }
                        SortWebsiteList.Insert(m, lstRegWeb);
                    }
                    if (nSortType == 1)
                    {
                        for (p = 0; p < SortWebsiteList.Count; p++)
                        {
                            if (lstRegWeb.FriendlyName.CompareTo(SortWebsiteList[p].FriendlyName) < 0)
                                break;
                        }
                        SortWebsiteList.Insert(p, lstRegWeb);
                    }
                    else
                        continue;
                }
            }
            if (strField == "UserName")
            {
                foreach (RegisteredWebsite lstRegWeb in lstRegisteredWebsites)
                {
                    if (SortWebsiteList.Count == 0)
                    {
                        SortWebsiteList.Add(lstRegWeb);
                        continue;
                    }
                    if (nSortType == -1)
                    {
                        for (y = 0; y < SortWebsiteList.Count; y++)
                        {
                            if (lstRegWeb.UserName.CompareTo(SortWebsiteList[y].UserName) > 0)
                                break;
                        }
                        SortWebsiteList.Insert(y, lstRegWeb);
                    }
                    if (nSortType == 1)
                    {
                        for (z = 0; z < SortWebsiteList.Count; z++)
                        {
                            if (lstRegWeb.UserName.CompareTo(SortWebsiteList[z].UserName) < 0)
                                break;
                        }
                        SortWebsiteList.Insert(z, lstRegWeb);
                    }
                    else
                        continue;
                }
            }
            if (strField == "Password")
            {
                foreach (RegisteredWebsite lstRegWeb in lstRegisteredWebsites)
                {
                    if (SortWebsiteList.Count == 0)
                    {
                        SortWebsiteList.Add(lstRegWeb);
                        continue;
                    }
                    if (nSortType == -1)
                    {
                        for (g = 0; g < SortWebsiteList.Count; g++)
                        {
                            // Compares whatever Password holds at this point. Masked rows all
                            // carry the same asterisk string, so they compare equal and stay
                            // together in input order.
                            if (lstRegWeb.Password.CompareTo(SortWebsiteList[g].Password) > 0)
                                break;
                        }
                        SortWebsiteList.Insert(g, lstRegWeb);
                    }
                    if (nSortType == 1)
                    {
                        for (h = 0; h < SortWebsiteList.Count; h++)
                        {
                            if (lstRegWeb.Password.CompareTo(SortWebsiteList[h].Password) < 0)
                                break;
                        }
                        SortWebsiteList.Insert(h, lstRegWeb);
                    }
                    else
                        continue;
                }
            }
            return SortWebsiteList;
        }
        // -------Defined the way to update website logon data
        public void UpdataWebsiteLogonData(ICollection<RegisteredWebsite> lstRegisteredWebsites)
        {
            //setting a new list
            if( m_objLogger != null) m_objLogger.Trace("before SetRegisteredWebSites()");
            // Hands over the whole edited collection; SetRegisteredWebSites groups the entries by
            // Address before saving.
            SetRegisteredWebSites(lstRegisteredWebsites);
            if( m_objLogger != null) m_objLogger.Trace("after SetRegisteredWebSites()");
        }

        // -------Defined the way to update webstie logon state
        public void UpdataWebsiteLogonStatus(int iWLOStatus)
        {
            // call set_status function
            SetWebsiteLogonStatus(iWLOStatus);
        }

        //------Defined the way to remove a website
        public void RemoveWebsite(String strURL)
        {
            // Acts on the module's stored data only. The static lists in this class are not
            // updated until GetRegisteredWebSites runs again.
            WLO.CWebsiteLogOnModule.GetInstance().RemoveWebsite(strURL);
        }

        //------Defined the way to remove a profile
        public void RemoveProfile(String strURL, String strProfile)
        {
            WLO.CWebsiteLogOnModule.GetInstance().RemoveProfile(strURL, strProfile);
        }

        //------Defined the way to remove all website
        public void RemoveAllWebsite()
        {
            WLO.CWebsiteLogOnModule.GetInstance().RemoveAllWebsite();
        }

        //------Defined the way to show log on details
        public void ShowLogonDetails(String strURL)
        {
            WLO.CWebsiteLogOnModule.GetInstance().UpdateWebLogOnDetails(strURL);
        }

        //------Defined the way to show Password details
        public bool ShowPasswordDetails(String strURL, int m_Type)
        {
            // m_Type is passed through unchanged, and the module's boolean result is returned as
            // is.
            return WLO.CWebsiteLogOnModule.GetInstance().ShowPasswordDetails(strURL, m_Type);
        }

        /*----------------utility functions for CWebsiteLogOnModule APIs -------*/

        //-------Defined the way to set WLO status
        private void SetWebsiteLogonStatus(int iWLOStatus)
        {
            // icall the interface
            WLO.CWebsiteLogOnModule.GetInstance().SetWebLogOnStatus(iWLOStatus);
        }

        //-------Defined the way to save registered web sites
        private void SetRegisteredWebSites(ICollection<RegisteredWebsite> lstRegisteredWebsites)
        {
            // The first entry uses this initial profile object, and every later entry gets a new
            // WDSProfile, so no profile object is shared between entries.
            TrueSuite.WDS.WDSProfile WDSProfile = new WDS.WDSProfile();
            TrueSuite.WDS.WDSWebsite Website = new WDS.WDSWebsite();
            // Local index of the WDSWebsite objects created so far, used only to test by Name
            // whether an entry's Address has been seen. WDSUser is what gets saved.
            System.Collections.ArrayList lstWDSWebsite = new System.Collections.ArrayList();
            TrueSuite.WDS.WDSUser WDSUser = new WDS.WDSUser();
            // Entries are saved under the current process user and domain read from
            // System.Environment.
            WDSUser.Name = System.Environment.UserName;
            WDSUser.Domain = System.Environment.UserDomainName;
            if( m_objLogger != null) m_objLogger.Trace("WDSProfile count : " + lstRegisteredWebsites.Count);
            foreach (RegisteredWebsite lstReg in lstRegisteredWebsites)
            {
                // The first entry starts both the index and the user with one website holding one
                // profile.
                if (lstWDSWebsite.Count == 0)
                {
                    if( m_objLogger != null) m_objLogger.Trace("lstWDSWebsite.Count is 0 ");
                    WDSProfile.Name = lstReg.FriendlyName;
                    WDSProfile.UserID = lstReg.UserName;
                    WDSProfile.Password = lstReg.Password;
                    Website.Name = lstReg.Address;
                    Website.AddProfile(WDSProfile);
                    lstWDSWebsite.Add(Website);
                    WDSUser.AddWebsite(Website);
                }
                else
                {
                    bool bSiteFound = false;
                    if( m_objLogger != null) m_objLogger.Trace("lstWDSWebsite.Count is  " + lstWDSWebsite.Count);
                    WDSProfile = new WDS.WDSProfile();
                    WDSProfile.Name = lstReg.FriendlyName;
                    WDSProfile.UserID = lstReg.UserName;
                    WDSProfile.Password = lstReg.Password;

                    // lstWDSWebsite never holds two sites with the same Name, because a site is
                    // added only when none matched. The match below therefore runs at most once
                    // per entry.
                    foreach (WDS.WDSWebsite objWDSWebsite in lstWDSWebsite)
                    {
                        if (lstReg.Address == objWDSWebsite.Name)
                        {
                            if( m_objLogger != null) m_objLogger.Trace("find same website  ");
                            bSiteFound = true;
                            // The site is fetched from WDSUser by name into Website by ref,
                            // deleted, given the new profile and added back. Because the site
                            // keeps its earlier profiles, inputs at addresses a, a, b produce two
                            // indexed websites.
                            WDSUser.GetWebsite(lstReg.Address, ref Website);
                            WDSUser.DeleteWebsite(lstReg.Address);
                            Website.AddProfile(WDSProfile);

                            WDSUser.AddWebsite(Website);
                        }
                    }
                    if (!bSiteFound)
                    {
                        if( m_objLogger != null) m_objLogger.Trace("not find same website  ");
                        // For an unseen Address, a new website is created, indexed and added to
                        // the user.
                        Website = new WDS.WDSWebsite();
                        Website.Name = lstReg.Address;
                        Website.AddProfile(WDSProfile);
                        if( m_objLogger != null) m_objLogger.Trace("not find same website  ");
                        lstWDSWebsite.Add(Website);
                        if( m_objLogger != null) m_objLogger.Trace("not find same website  ");
                        WDSUser.AddWebsite(Website);
                        if( m_objLogger != null) m_objLogger.Trace("not find same website  ");
                    }

                }
            }

            if( m_objLogger != null) m_objLogger.Trace("before SaveLogInfromDatagrid()");
            // All entries are collected in WDSUser before this single save call. With an empty
            // input the loop adds nothing, and WDSUser is passed with no websites.
            WLO.CWebsiteLogOnModule.GetInstance().SaveLogInfromDatagrid(WDSUser);
            if( m_objLogger != null) m_objLogger.Trace("after SaveLogInfromDatagrid()");
        }
    }
}
