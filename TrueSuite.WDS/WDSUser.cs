// A user of the machine (name and domain) with the web log-on switch and the registered websites.
using System;
using System.Collections.Generic;

namespace TrueSuite.WDS
{
    /// <summary>
    /// A user's web log-on record.
    /// </summary>
    public class WDSUser
    {
        private List<WDSWebsite> m_lstWebsites = new List<WDSWebsite>();

        public string Name { get; set; }
        public string Domain { get; set; }

        /// <summary>
        /// 1: web log-on is on; 0: off.
        /// </summary>
        public int IsWebLogOnActive { get; set; }

        /// <summary>
        /// Adds a website; one of the same name is replaced.
        /// </summary>
        public void AddWebsite(WDSWebsite objWebsite)
        {
            DeleteWebsite(objWebsite.Name);
            m_lstWebsites.Add(objWebsite);
        }

        /// <summary>
        /// Returns 1 and the website when it is there, else 0 and leaves objWebsite as it was.
        /// </summary>
        public int GetWebsite(string strWebsite, ref WDSWebsite objWebsite)
        {
            WDSWebsite objFound = m_lstWebsites.Find(w => w.Name == strWebsite);
            if (objFound == null)
            {
                return 0;
            }
            objWebsite = objFound;
            return 1;
        }

        /// <summary>
        /// Returns 1 when the website was there and is removed, else 0.
        /// </summary>
        public int DeleteWebsite(string strWebsite)
        {
            return m_lstWebsites.RemoveAll(w => w.Name == strWebsite) > 0 ? 1 : 0;
        }

        internal List<WDSWebsite> Websites
        {
            get { return m_lstWebsites; }
            set { m_lstWebsites = value; }
        }

        internal bool Is(string strUserName, string strDomain)
        {
            return string.Equals(Name, strUserName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(Domain, strDomain, StringComparison.OrdinalIgnoreCase);
        }
    }
}
