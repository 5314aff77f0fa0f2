/*
 * A WPF dialog that lists profile names and returns the one the user picks. The constructor loads
 * localized strings and merges a theme dictionary chosen from the session user's stored theme.
 * Failures in either step are swallowed, so the dialog still opens. Show fills the list, selects
 * the first entry, blocks in ShowDialog, and reads the selection only if OK set m_bDialogResult.
 * Closing clears the merged dictionaries.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using TrueSuite.TBAUtilities;
using TrueSuite.SharedResources;
using TrueSuite.EDS;

namespace TrueSuite.WLO
{
    public partial class MultipleProfilesDialog
    {
        public delegate void SendProfileNameDelegate(string strProfile);

        /// <summary>
        /// Only OKClickHandler sets this. Closing the window any other way leaves it false, so Show
        /// returns null.
        /// </summary>
        bool m_bDialogResult = false;

        #region .ctor
        public MultipleProfilesDialog()
        {
            //Theme
            InitializeComponent();
            try
            {

                ProjectGlobal.LoadStrings(LayoutRoot);
                Mui.SetString(this.TextBlock_1, 293);
                Mui.SetString(this.CloseButton, 158);
                Mui.SetString(this.OKButton, 301);
                Mui.SetString(this.txtHeaderText, 226);
            }
            catch (System.Exception)
            { }

            try
            {
                //Supply user formname
                string strUser = "";
                string strFormName = "";

                //Set the windows default since new users won't have an account
                CLoginUserUtilities tbaUtility = new CLoginUserUtilities();
                // Fills strUser and strFormName by ref. Both start empty, so the theme lookup
                // still receives strings if the call leaves them unchanged.
                tbaUtility.GetSessionUser(ref strUser, ref strFormName);
                string strTheme = CEnrollmentDatastore.GetInstance().GetTheme(strUser, strFormName);
                if (strTheme == "")
                    strTheme = "RenviNia";

                // With theme "RenviNia" this gives
                // "/TrueSuite.SharedResources;component/Themes/RenviNia.xaml".
                Uri rd1Uri = new Uri("/" + "TrueSuite.SharedResources"
                    + ";component/"
                    + "Themes/" + strTheme + ".xaml", UriKind.Relative);

                // Any exception from building the URI, reading the theme or loading the dictionary
                // is swallowed below, leaving the window without the theme.
                this.Resources.MergedDictionaries.Add(Application.LoadComponent(rd1Uri) as ResourceDictionary);
            }
            catch (System.Exception)
            { }
            Loaded += (e, ev) => MultipleProfilesDialogLoaded();
            Unloaded += (e, ev) => MultipleProfilesDialogUnloaded();
            Closed += (e, ev) => MultipleProfilesDialogClosed();
        }

        private void MultipleProfilesDialogLoaded()
        {
            // The handler is added on Loaded and removed on Unloaded, so it is attached only while
            // the window is loaded. Removing it with a new delegate works because delegate
            // equality compares target and method.
            KeyDown += new System.Windows.Input.KeyEventHandler(window_KeyDown);
        }
        private void MultipleProfilesDialogUnloaded()
        {
            KeyDown -= new System.Windows.Input.KeyEventHandler(window_KeyDown);
        }

        private void MultipleProfilesDialogClosed()
        {
            try
            {
                if (Resources.MergedDictionaries.Count > 0)
                {
                    Resources.MergedDictionaries.Clear();
                }
                GC.Collect();
            }
            catch (Exception)
            { }
        }

        #endregion

        void window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // SystemKey holds the key pressed together with Alt, so this swallows Alt+Space, which
            // would otherwise open the window's system menu.
            if (e.SystemKey.ToString().Equals("Space"))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Example: {"Work","Home"} preselects Work. Choosing OK returns the selected string, while
        /// Cancel or closing returns null. A null array throws in the foreach.
        /// </summary>
        public string Show(string[] lstProfiles)
        {
            foreach(string strProfile in lstProfiles)
            {
                listBox1.Items.Add(strProfile);
            }

            listBox1.SelectedIndex = 0;

            ShowDialog();

            if(m_bDialogResult)
            {
                // Guards ToString against a null selection, for example after an empty profile
                // array.
                if(listBox1.SelectedItem == null)
                    return null;
                else
                    return listBox1.SelectedItem.ToString();
            }

            return null;
        }

        private void CloseClickHandler(System.Object sender, System.EventArgs args)
        {
            Close();
        }

        /// <summary>
        /// The flag must be set before Close, because ShowDialog returns once the window closes and
        /// Show reads the flag right after.
        /// </summary>
        private void OKClickHandler(System.Object sender, System.EventArgs args)
        {
            m_bDialogResult = true;
            Close();
        }
    }
}
