/*
 * Sets up a dialog window whose visual theme comes from the session user's stored theme setting,
 * merging the matching resource dictionary from the shared resources assembly before any handlers
 * are attached. While loaded, the window swallows Alt+Space. On close it drops the merged theme
 * dictionaries and forces a garbage collection. Any failure in the theme lookup is ignored, so the
 * dialog still opens, just without a theme.
 */
using System;
using System.Windows;
using System.Windows.Input;
using TrueSuite.TBAUtilities;
using TrueSuite.EDS;

namespace TrueSuite.WLO
{
    public partial class CShowLogginInDialog
    {
        public CShowLogginInDialog()
        {
            InitializeComponent();

            try
            {
                string username = "";
                string domainname = "";
                CLoginUserUtilities objLoginUserUtilities = new CLoginUserUtilities();
                // Fills username and domainname by ref; both start empty, and the theme lookup
                // below uses whatever this call leaves in them.
                objLoginUserUtilities.GetSessionUser(ref username, ref domainname);

                string cTheme = CEnrollmentDatastore.GetInstance().GetTheme(username, domainname); 
                // An empty theme falls back to "RenviNia"; a theme with no matching resource fails
                // silently and leaves the dialog unthemed.
                if (cTheme == "")
                {
                    cTheme = "RenviNia"; 
                }
                // The theme name becomes the file name, so RenviNia resolves to
                // Themes/RenviNia.xaml inside the TrueSuite.SharedResources assembly.
                Uri ResourceLocater = new System.Uri("/TrueSuite.SharedResources;component/Themes/" + cTheme + ".xaml", UriKind.Relative);
                Resources.MergedDictionaries.Add(Application.LoadComponent(ResourceLocater) as ResourceDictionary);
            }
            catch (Exception)
            {
            }

            Loaded += (o, e) => CShowLogginInDialogLoaded();
            Unloaded += (o, e) => CShowLogginInDialogUnloaded();
            Closed += (o, e) => CShowLogginInDialogClosed();

        }
        private void CShowLogginInDialogLoaded()
        {
            // Attached on Loaded and removed on Unloaded; removing with a new delegate works
            // because delegates compare equal by target and method.
            KeyDown += new System.Windows.Input.KeyEventHandler(window_KeyDown);
        }
        private void CShowLogginInDialogUnloaded()
        {
            KeyDown -= new System.Windows.Input.KeyEventHandler(window_KeyDown);
        }
        private void window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            System.Diagnostics.Debug.WriteLine("key: " + e.Key + ", sys key: " + e.SystemKey);

            // SystemKey carries the key pressed together with Alt, so this swallows Alt+Space,
            // which normally opens the window's system menu; every other key passes through.
            if (e.SystemKey.ToString().Equals("Space"))
            {
                e.Handled = true;
            }
        }

        private void CShowLogginInDialogClosed()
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
            {
            }

        }
    }
}
