using System.Collections.Generic;
using System.Collections;
using System.Data.Common;
using System.Linq;
using TrueSuite.WDS;
using System.Windows;
using TrueSuite.WLO;
using TrueSuite.TBAUtilities;
using System.Collections.ObjectModel;

namespace TrueSuite.WLO
{
    /// <summary>
    /// Provides the data for taking care of showing and hiding the Password for the User
    /// </summary>
    public class ShowHidePassword
    {
        /// <summary>
        /// Shared visibility state for the password column: the plain-text block and the masked
        /// block are always set as opposites.
        /// </summary>
        private Visibility textBox;

        public Visibility textBoxVisibility
        {
            set { textBox = value; }
            get { return textBox; }  
        }
        private Visibility password;

        public Visibility passwordVisibility
        {
            set { password = value; }
            get { return password; }
        }
        /// <summary>
        /// When this object will be received the text box will be hidden and the password box
        /// will be visible.
        /// </summary>
        public ShowHidePassword()
        {
            textBox = Visibility.Hidden;
            password = Visibility.Visible;
        }
        /// <summary>
        /// Returns the same instance, so the XAML provider exposes an object that ShowPassword and
        /// HidePassword can change through ObjectInstance.
        /// </summary>
        public ShowHidePassword GetPasswordVisibility()
        {
            return this;
        }
    }

    public class UpdateLoginDataProvider
    {
        public string GetHeadingMessage()
        {
            string str =  "Log on details for:-";
            str += CWLOUpdateLogInTransaction.GetInstance().GetWebsiteName();

            return str;
        }//public string GetHeadingMessage()

        /// <summary>
        /// The list is shown only when the datastore return value is above 1, which is read here as
        /// more than one profile.
        /// </summary>
        public Visibility DisplayListBox()
        {
            string strWebSite = "";
            string strDomain = "";
            string strName = "";
            CWLOUpdateLogInTransaction.GetInstance().GetUpdateLogInWebsiteName(ref strName,
                ref strDomain, ref strWebSite);
            ArrayList lstUserProfile;
            int iRetVal = -1;
            iRetVal = CWebsiteLogOnDatastore.GetInstance().GetProfiles(strName, strDomain,
            strWebSite, out lstUserProfile);
            if (iRetVal > 1)
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// This function will get the profile data from the database and will provide it to
        /// another object to load the data into the List Box 
        /// </summary>
        /// <returns></returns>
        public ICollection<WDSProfile> GetProfiles()
        {
            //Get the website name from the Singleton

            string strWebSite = "";
            string strDomain = "";
            string strName = "";

            ObservableCollection<WDSProfile> collection  = new ObservableCollection<WDSProfile>() ;


            CWLOUpdateLogInTransaction.GetInstance().GetUpdateLogInWebsiteName(ref strName,
                ref strDomain, ref strWebSite);
            ArrayList lstUserProfile;

            int iRetVal = -1;
            iRetVal = CWebsiteLogOnDatastore.GetInstance().GetProfiles(strName, strDomain,
            strWebSite, out lstUserProfile);
            if (iRetVal > 0)
            {
                foreach (WDSProfile item in lstUserProfile)
                {
                    collection.Add((WDSProfile)item.Clone());
                }


            }
            return collection;
        }//public ICollection<WDSProfile> GetProfiles()

    }//public class UpdateLoginDataProvider
}//namespace TrueSuite.WLO
