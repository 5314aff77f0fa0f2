/*
 * User control that fetches a friends timeline as XML over HTTPS, using network credentials taken
 * from the preference fields, and lists each status in lstTimeline. Refresh starts an asynchronous
 * download. The completion handler is attached only while the control is loaded, and it either
 * parses the XML into Tweet items or shows a message chosen by the error text. Saving preferences
 * hides the panel and refreshes, and pressing Enter in the password box does the same.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Net;

namespace TrueSuite.FPR
{
    public partial class TwitterControl : UserControl
    {
        /// <summary>
        /// One WebClient and one credential object live for the control's lifetime; the client
        /// holds a reference to cred, so later edits to cred apply to the next request.
        /// </summary>
        WebClient client;
        NetworkCredential cred;
        /// <summary>
        /// Tracks whether the completion handler is attached, so repeated Loaded or Unloaded events
        /// neither subscribe twice nor unsubscribe twice.
        /// </summary>
        public bool b_TwitterLoad;
        public TwitterControl()
        {
            InitializeComponent();
            client = new WebClient();
            cred = new NetworkCredential();
            client.Credentials = cred;
            b_TwitterLoad = false;
            this.Loaded += (sender, e) => TwitterControl_Load();
            this.Unloaded += (sender, e) => TwitterControl_Unload();
        }

        #region TwitterControl_Load/Unload
        public void TwitterControl_Load()
        {
            if (!b_TwitterLoad)
            {
                this.client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(this.client_DownloadStringCompleted);
                b_TwitterLoad = true;
            }
        }
        public void TwitterControl_Unload()
        {
            if (b_TwitterLoad)
            {
                // A new delegate for the same method and target compares equal, so this removes
                // the handler added on load.
                this.client.DownloadStringCompleted -= new DownloadStringCompletedEventHandler(this.client_DownloadStringCompleted);
                b_TwitterLoad = false;
            }
        }
        #endregion


        void client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                DisplayTimeline(e.Result);
            }
            else
            {
                // Matches the exact exception message text; any other wording, such as a localized
                // message, falls to the default branch.
                switch (e.Error.Message)
                {
                    case "The remote server returned an error: (401) Unauthorized.":
                        MessageBox.Show("Unable to authorize.  UserName and/or Password may be incorrect");
                        // On a 401 error the preferences toggle is opened and the user name field
                        // focused for re-entry.
                        togglePrefs.IsChecked = true;
                        txtUserName.Focus();
                        break;
                    case "Unable to connect to the remote server":
                        MessageBox.Show("Unable to connect.  Check your internet connection");
                        break;
                    default:
                        MessageBox.Show("Unable to connect to service.  Reason unknown.");
                        break;
                }
            }
        }
        void DisplayTimeline(string xml)
        {
            XDocument response = XDocument.Parse(xml);
            // The query is deferred, so the list enumerates it when bound, yielding one Tweet per
            // status element; a missing text or created_at element gives a null string.
            IEnumerable<Tweet> timeline = from tweet in response.Descendants("status")
                                          select new Tweet
                                          {
                                              Text = (string)tweet.Element("text"),
                                              ThumbNail = (string)tweet.Element("user").Element("profile_image_url"),
                                              UserName = (string)tweet.Element("user").Element("name"),
                                              CreatedAt = (string)tweet.Element("created_at")
                                          };
            // Clearing the selection before swapping the source keeps a stale index from carrying
            // over to the new items.
            lstTimeline.SelectedIndex = -1;
            lstTimeline.ItemsSource = timeline;
        }

        void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Credentials are copied only when either field differs from the stored pair.
                if ((txtUserName.Text != this.cred.UserName) || (this.txtPassword.Password != this.cred.Password))
                {
                    this.cred.UserName = this.txtUserName.Text;
                    this.cred.Password = this.txtPassword.Password;
                }
                // WebClient throws if a previous download is still running; that and any other
                // start error are shown by the catch below.
                this.client.DownloadStringAsync(new Uri("https://twitter.com/statuses/friends_timeline.xml"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fail!");
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            lstTimeline.ItemsSource = null;
        }
        /// <summary>
        /// Passes nulls because btnRefresh_Click ignores its arguments.
        /// </summary>
        private void btnPrefsSave_Click(object sender, RoutedEventArgs e)
        {
            togglePrefs.IsChecked = false;
            btnRefresh_Click(null, null);
        }

        private void txtPassword_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter || e.Key==System.Windows.Input.Key.Return)
            {
                btnPrefsSave_Click(null, null);
            }
        }

        /// <summary>
        /// Checking the toggle, whether by the user or by the 401 branch, moves focus to the user
        /// name.
        /// </summary>
        private void togglePrefs_Checked(object sender, RoutedEventArgs e)
        {
            txtUserName.Focus();
        }
    }
}
