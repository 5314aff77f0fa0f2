/*
 * Code-behind for a window that, while loaded, marks key presses whose SystemKey is Space (as with
 * Alt+Space) as handled. The KeyDown handler is attached on Loaded and removed on Unloaded, each
 * step also forcing a garbage collection, and exceptions in either step are ignored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TrueSuite.FPR
{
    /// <summary>
    /// Interaction logic for ViewSharedFiles.xaml
    /// </summary>
    public partial class ViewSharedFiles : Window
    {
        #region Members

       
        #endregion

        public ViewSharedFiles()
        {
            InitializeComponent();
            this.Loaded += (sender, e) => ViewSharedFilesLoaded();
            this.Unloaded += (sender, e) => ViewSharedFilesUnloaded();
        }

        #region Private Functions

        void ViewSharedFilesLoaded()
        {
            try
            {
                GC.Collect();

                this.KeyDown += new KeyEventHandler(window_KeyDown);
            }
            catch (Exception)
            { 
            
            }
        }

        void ViewSharedFilesUnloaded()
        {
            try
            {
                // Removal with a new delegate works because delegates over the same method and
                // target compare equal.
                this.KeyDown -= new KeyEventHandler(window_KeyDown);
                GC.Collect();
            }
            catch (Exception)
            {

            }
        }

        private void window_KeyDown(object sender, KeyEventArgs e)
        {
            // SystemKey holds a real key only when Key is Key.System, as with Alt combinations;
            // for a plain Space it is Key.None, so ordinary Space presses pass through.
            if (e.SystemKey.ToString().Equals("Space".ToString()))
            {
                e.Handled = true;
            }
        }
        #endregion


    }
}
