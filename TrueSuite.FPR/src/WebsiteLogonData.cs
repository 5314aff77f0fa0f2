/*
 * Holds a login user name, an integer website logon status and a list of registered websites,
 * passed between callers. The full constructor stores the given list reference itself, so later
 * changes to that list show through AllRegisteredWebSites. The empty constructor leaves the name
 * and the list null and the status 0.
 */
using System.Collections.Generic;

namespace TrueSuite.FPR
{
    public class WebsiteLogonData
    {
        private string m_strLoginUserName;
        private int m_iWebsiteLogonStatus;
        List<RegisteredWebsite> m_lstRegisteredWebsite;
        public WebsiteLogonData(string strLoginUserName,
                                        int iWebsiteLogonStatus,
                                        List<RegisteredWebsite> lstRegisteredWebsite)
        {
            m_strLoginUserName = strLoginUserName;
            m_iWebsiteLogonStatus = iWebsiteLogonStatus;
            m_lstRegisteredWebsite = lstRegisteredWebsite;
        }
        public WebsiteLogonData()
        {

        }
        public string LoginUserName
        {
            get { return m_strLoginUserName; } 
            set { m_strLoginUserName = value; }
        }
        public int WebsiteLogonStatus
        {
            get { return m_iWebsiteLogonStatus; } 
            set { m_iWebsiteLogonStatus = value; }
        }
        public List<RegisteredWebsite> AllRegisteredWebSites
        {
            get { return m_lstRegisteredWebsite; } 
            set { m_lstRegisteredWebsite = value; }
        }
        public override string ToString()
        {
            return base.ToString();
        }

    }
}
