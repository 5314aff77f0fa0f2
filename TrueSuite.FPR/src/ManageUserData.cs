/*
 * Holds a user name, domain name and finger count as a plain mutable record. The parameterless
 * constructor starts with empty strings and a count of zero, and each property reads or writes its
 * field directly with no checks.
 */
using System.Windows;
using System.Windows.Controls;


namespace TrueSuite.FPR
{
    internal class ManageUserData
    {
        #region Local variable
        string m_strUserName;
        string m_strDomainName;
        int m_FingerCount;
        #endregion
        #region Constructor
        /// <summary>
        /// Stores the arguments as given, so null names or a negative count are kept unchanged.
        /// </summary>
        public ManageUserData(string strUserName, string strDomainName, int fingerCount)
        {
            m_strUserName = strUserName;
            m_strDomainName = strDomainName;
            m_FingerCount = fingerCount;
            
        }

        public ManageUserData()
        {
            m_strDomainName = "";
            m_strUserName = "";
            m_FingerCount = 0;
        }
        #endregion
        #region Properties
        public string UserName
        {
            get { return this.m_strUserName; }
            set { this.m_strUserName = value; }
        }
        public string DomainName
        {
            get { return this.m_strDomainName; }
            set { this.m_strDomainName = value; }
        }
        public int FingerCount
        {
            get { return this.m_FingerCount; }
            set { this.m_FingerCount = value; }
        }
        #endregion

    }
}
