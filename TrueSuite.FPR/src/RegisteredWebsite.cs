/*
 * Holds one website credential record (friendly name, site name, user name, password and address)
 * as a bindable model. Each property setter returns early when the new value equals the current
 * one; otherwise it stores the value and raises PropertyChanged with that property's name, so
 * bound views refresh only on real changes. The five-argument constructor writes the backing
 * fields directly, so building a record raises no notifications.
 */
using System.ComponentModel;


namespace TrueSuite.FPR
{
    /// <summary>
    /// Model object for a registered website
    /// Same as CertRec object on the backend
    /// </summary>
    public class RegisteredWebsite : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copying the handler is not done; with no subscribers attached the call does nothing.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {   
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, e);
        }
        #endregion

        private string m_strFriendlyName;
        public string FriendlyName
        {
            get { return this.m_strFriendlyName; }
            set
            {
                // String equality compares contents, so assigning an equal string, or null over
                // null, raises no event.
                if (this.m_strFriendlyName == value) return;
                this.m_strFriendlyName = value;
                OnPropertyChanged(new PropertyChangedEventArgs("FriendlyName"));
            }
        }

        private string m_strWebSiteName;
        public string WebSiteName
        {
            get { return this.m_strWebSiteName; }
            set
            {
                if (this.m_strWebSiteName == value) return;
                this.m_strWebSiteName = value;
                OnPropertyChanged(new PropertyChangedEventArgs("WebSiteName"));
            }
        }

        private string m_strUserName;
        public string UserName
        {
            get { return this.m_strUserName; }
            set
            {
                if (this.m_strUserName == value) return;
                this.m_strUserName = value;
                OnPropertyChanged(new PropertyChangedEventArgs("UserName"));
            }
        }

        // Password is part of the model so that user credentials can be
        // modified and stored back, or added if not already there.
        private string m_strPassword;
        public string Password
        {
            get { return this.m_strPassword; }
            set
            {
                if (this.m_strPassword == value) return;
                this.m_strPassword = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Password"));
            }
        }

        private string m_strAddress;
        public string Address
        {
            get { return this.m_strAddress; }
            set
            {
                if (this.m_strAddress == value) return;
                this.m_strAddress = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Address"));
            }
        }

        /// <summary>
        /// Leaves all five fields null until they are set through the properties.
        /// </summary>
        public RegisteredWebsite()
        {

        }
        /// <summary>
        /// RegisteredWebsite Ctor
        /// </summary>
        /// <param name="strFriendlyName"></param>
        /// <param name="strWebSiteName"></param>
        /// <param name="strUserName"></param>
        /// <param name="strPassword"></param>
        /// <param name="strAddress"></param>
        public RegisteredWebsite(string strFriendlyName, string strWebSiteName, string strUserName, string strPassword, string strAddress)
        {
            // Fields are assigned directly rather than through the setters, so no PropertyChanged
            // fires during construction.
            this.m_strFriendlyName = strFriendlyName;
            this.m_strWebSiteName = strWebSiteName;
            this.m_strUserName = strUserName;
            this.m_strPassword = strPassword;
            this.m_strAddress = strAddress;
        }
        /// <summary>
        /// Returns object's default text, the type's full name, so no field values appear when a
        /// record is shown as text.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }


    }
}
