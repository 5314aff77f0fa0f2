/*
 * Window that exports the current user's profile to a file. Save writes it straight into the
 * personal folder, and Browse writes it to a path picked in a save dialog. Both buttons call the
 * profile manager singleton's ExportUserProfile with an empty first argument and a file named
 * user@domain in lower case. They then show a localized result box and close the window only when
 * the export succeeds. Load and close handlers force garbage collection, and closing empties each
 * control's resource dictionary.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TrueSuite.ProfileManagement;
using TrueSuite.TBAUtilities;

using TrueSuite.SharedResources;

namespace TrueSuite.FPR
{
    public partial class CreateMyIdentity : Window
    {
        public CreateMyIdentity()
        {
            InitializeComponent();
            // Loaded and Closed are wired in code here; Closed fires once after the window is
            // gone, so the clearing in CreateMyIdentityUnloaded runs a single time per window.
            this.Loaded += (sender, e) => CreateMyIdentityLoaded();
            this.Closed += (sender, e) => CreateMyIdentityUnloaded();
        }

        /// <summary>
        /// Loads the layout's strings first, then overrides the buttons and labels with specific
        /// Mui string numbers so those win over the bulk load.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //Set Language string here
            ProjectGlobal.LoadStrings(LayoutRoot);
            Mui.SetString(btnSave, 351);
            Mui.SetString(btnBrowse, 156);
            Mui.SetString(m_CreateMyIdentity, 166);
            Mui.SetString(lblCreateMyIdentity, 457);
            Mui.SetString(m_CreateMyIdentityPressSave, 322);
            Mui.SetString(m_CreateMyIdentityClickBrowse, 162);
        }

        void CreateMyIdentityLoaded()
        {
            try
            {
                // memory problems
                GC.Collect(); 
            }
            catch (Exception)
            {
            }
        }

        #region CreateMyIdentityUnloaded
        /// <summary>
        /// Empties the resource dictionaries of each named control, then of the layout root and the
        /// window, collecting in between; any exception is swallowed so it does not escape the
        /// Closed event.
        /// </summary>
        void CreateMyIdentityUnloaded()
        {
            try
            {
                btnSave.Resources.Clear();
                btnBrowse.Resources.Clear();
                m_CreateMyIdentity.Resources.Clear();
                lblCreateMyIdentity.Resources.Clear();
                m_CreateMyIdentityPressSave.Resources.Clear();
                m_CreateMyIdentityClickBrowse.Resources.Clear();
                // memory problems
                GC.Collect();
                LayoutRoot.Resources.Clear();
                this.Resources.Clear();
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // GetFolderPath returns an empty string when the folder is unavailable, in which case
            // the common application data folder is used instead.
            string DirPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if ( ( DirPath == "" ) || ( DirPath == null ) )
            {
                DirPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            }
            // For user name Admin in domain WORK this builds admin@work.
            string FileName = Environment.UserName.ToLower() + "@" + Environment.UserDomainName.ToLower();
            // Success is judged only by the boolean return; the message box is closed after its
            // modal show returns, and then the window itself is closed.
            if (CProfileManagement.GetInstance().ExportUserProfile(string.Empty, DirPath + "\\" + FileName))
            { 
                TrueSuiteMessageBox m_TrueSuiteMessageBox = new TrueSuiteMessageBox(Mui.GetString(395), 1);
                m_TrueSuiteMessageBox.ShowMyDialog(Mui.GetString(523), (int)MessageBoxButton.OK);
                m_TrueSuiteMessageBox.Close();
                this.Close();
            }
            else
            {
                // On failure the window stays open, so the user can try again or use Browse.
                TrueSuiteMessageBox m_TrueSuiteMessageBox = new TrueSuiteMessageBox();
                m_TrueSuiteMessageBox.ShowMyDialog(Mui.GetString(522), (int)MessageBoxButton.OK);
                m_TrueSuiteMessageBox.Close();
            }

            return;
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            // A WinForms save dialog used from WPF starts in the personal folder with the same
            // user@domain name; AddExtension with DefaultExt appends .tsd when the chosen name has
            // no extension.
            System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.Filter = "TSD files(*.tsd)|*.tsd";
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dlg.FileName = Environment.UserName.ToLower() + "@" + Environment.UserDomainName.ToLower();
            dlg.AddExtension = true;
            dlg.DefaultExt = ".tsd";
            // Cancelling the dialog exports nothing and leaves the window open.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (CProfileManagement.GetInstance().ExportUserProfile(string.Empty, dlg.FileName))
                {
                    TrueSuiteMessageBox m_TrueSuiteMessageBox = new TrueSuiteMessageBox(Mui.GetString(395), 1);
                    m_TrueSuiteMessageBox.ShowMyDialog(Mui.GetString(523), (int)MessageBoxButton.OK);
                    m_TrueSuiteMessageBox.Close();
                    this.Close();
                }
                else
                {
                    TrueSuiteMessageBox m_TrueSuiteMessageBox = new TrueSuiteMessageBox();
                    m_TrueSuiteMessageBox.ShowMyDialog(Mui.GetString(522), (int)MessageBoxButton.OK);
                    m_TrueSuiteMessageBox.Close();
                }
            }
        }
    }
}
