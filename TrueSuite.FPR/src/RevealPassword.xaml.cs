/*
 * Localizes a single prompt panel. On Window_Loaded it runs LoadStrings over the LayoutRoot tree,
 * then sets the prompt text from TS_PASSWORD_VAULT_SWIPE_NOW_TO_REVEAL_YOUR_PASSWORD. Loading and
 * unloading each force a garbage collection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TrueSuite.OAE;
using TrueSuite.TBAUtilities;

namespace TrueSuite.FPR
{
    /// <summary>
    /// Interaction logic for RevealPassword.xaml
    /// </summary>
    public partial class RevealPassword : UserControl
    {
        public RevealPassword()
        {
            InitializeComponent();
            this.Loaded += (d, e) =>
            {
                RevealPasswordLoaded();
            };
            this.Unloaded += (d, e) =>
            {
                RevealPasswordUnloaded();
            };          
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)        
        {

            TBAUtilities.ProjectGlobal.LoadStrings(LayoutRoot);


            // text
            Mui.SetString(m_RevealPasswordSwipeNowToReveal, (int)eResourseStrings.TS_PASSWORD_VAULT_SWIPE_NOW_TO_REVEAL_YOUR_PASSWORD);           
        }

        private void RevealPasswordLoaded()
        {

            // Exceptions from the forced collection are ignored, so loading never fails here.
            try { System.GC.Collect(); }
            catch (Exception) { }
        }

        private void RevealPasswordUnloaded()
        {
            try { System.GC.Collect(); }
            catch (Exception) { }
        }
    }
}
