/*
 * Holds one finger entry for a user as a plain mutable record: user name, domain name, the finger
 * as an eFingerType value and a display name for it. The parameterless constructor gives empty
 * strings and eFingerType.eFingerTypeNone, and each property passes values straight through to its
 * field without validation.
 */
using TrueSuite.OAE.Domain;

namespace TrueSuite.FPR
{ 
    internal class UserData 
    {
        #region Local variable

        string m_strUserName;
        string m_strDomainName;
        eFingerType m_lstFingerIndex;
        string m_strFingerName;

        #endregion
        #region Constructor

        public UserData(string strUserName, string strDomainName, eFingerType lstFingerIndex, string strFingerName)
        {
            m_strUserName = strUserName;
            m_strDomainName = strDomainName;
            m_lstFingerIndex = lstFingerIndex;
            m_strFingerName = strFingerName;
        }

        public UserData()
        {
            m_strDomainName = "";
            m_strUserName = "";
            // eFingerTypeNone is the same value that listbox_Drop in DragAndDrop assigns when the
            // target list name matches no finger.
            m_lstFingerIndex = eFingerType.eFingerTypeNone;
            m_strFingerName ="";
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
        public eFingerType FingerIndex
        {
            get { return this.m_lstFingerIndex; }
            set { this.m_lstFingerIndex = value;}
        }
        public string FingerName
        {
            get { return this.m_strFingerName; }
            set { this.m_strFingerName = value; }
        }

        #endregion
    }
}
