/*
 * The code-behind only loads the XAML, a single empty named stack panel, and adds no behavior of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace TrueSuite.FPR.Controls
{
    /// <summary>
    /// Interaction logic for LEDSettings.xaml
    /// </summary>
    public partial class LEDSettings : System.Windows.Controls.UserControl
    {
        public LEDSettings()
        {
            InitializeComponent();
        }
    }
}
