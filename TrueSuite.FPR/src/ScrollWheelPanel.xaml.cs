/*
 * Code-behind for a scroll-wheel settings panel. The constructor obtains the logger, builds the
 * XAML content, applies localized text to the defaults control and the motion sensitivity and
 * repeat delay labels by string id, then hooks Loaded and Unloaded to force garbage collections.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NLog;

namespace TrueSuite.FPR
{
    /// <summary>
    /// Interaction logic for ScrollWheelPanel.xaml
    /// </summary>
    public partial class ScrollWheelPanel : UserControl
    {
        private Logger m_objLogger = null;


        public ScrollWheelPanel()
        {
            try
            {
                m_objLogger = LogManager.GetLogger("TrueSuite.FPR.log");
            }
            catch (Exception ec)
            {
                // The panel still works without logging if the logger cannot be created.
                m_objLogger = null;

            }

            InitializeComponent();

            // Must follow InitializeComponent because the named elements exist only afterwards;
            // any failure is swallowed, leaving the text defined in the XAML.
            try
            {
                TrueSuite.TBAUtilities.ProjectGlobal.LoadStrings(this.LayoutRoot);

                TrueSuite.TBAUtilities.Mui.SetString(this.m_ScrollWheelPanelUseDefaults, 468);
                TrueSuite.TBAUtilities.Mui.SetString(this.LableMotionSensitivity, 289);
                TrueSuite.TBAUtilities.Mui.SetString(this.LableSlow, 390);
                TrueSuite.TBAUtilities.Mui.SetString(this.LableFast, 196);
                TrueSuite.TBAUtilities.Mui.SetString(this.LableRepeatDelay, 337);
                TrueSuite.TBAUtilities.Mui.SetString(this.LableShort, 382);
                TrueSuite.TBAUtilities.Mui.SetString(this.LableLong, 283);
            }
            catch (Exception)
            {
            }


            Loaded += (d, e) => ScrollWheelPanelLoaded();
            Unloaded += (d, e) => ScrollWheelPanelUnloaded();
            
        }
        /// <summary>
        /// Exceptions from the forced collection are ignored so showing or hiding the panel cannot
        /// fail.
        /// </summary>
        private void ScrollWheelPanelLoaded()
        {
            try
            {
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }
        private void ScrollWheelPanelUnloaded()
        {
            try
            {
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }
    }
}
