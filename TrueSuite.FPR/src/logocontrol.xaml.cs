/*
 * User control whose code-behind only forces a full garbage collection each time it enters or
 * leaves the visual tree. Both handlers are attached in the constructor after InitializeComponent,
 * and any exception from the collection is ignored.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TrueSuite.FPR
{
    /// <summary>
    /// Interaction logic for logocontrol.xaml
    /// </summary>
    public partial class LogoControl : UserControl
    {
        public LogoControl()
        {
            InitializeComponent();
            Loaded += (d, e) => LogoControlLoaded();
            Unloaded += (d, e) => LogoControlUnloaded();
        }
        private void LogoControlLoaded()
        {
            try
            {
                //Clear memory
                System.GC.Collect();
            }
            catch (Exception Ex)
            {
            }
        }
        // Unload
        private void LogoControlUnloaded()
        {
            try
            {
                // clear
                System.GC.Collect();
            }
            catch (Exception Ex)
            {
                // do nothing
            }
        }
    }
}
