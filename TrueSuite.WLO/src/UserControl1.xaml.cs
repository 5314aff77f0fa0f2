/*
 * Control that suppresses Alt+Space. Its key handler, attached in the constructor for the
 * control's whole lifetime, marks a Space reported through SystemKey as handled, so the system
 * menu does not open.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System;

namespace TrueSuite.WLO {
    /// <summary>
    /// Interaction logic for UserControl1.xaml
    /// </summary>
    public partial class UserControl1 : UserControl {
        public UserControl1() {
            this.InitializeComponent();
            this.KeyDown += new System.Windows.Input.KeyEventHandler(window_KeyDown);
        }

        private void window_KeyDown(object sender, KeyEventArgs e) {
            if (e.SystemKey.ToString().Equals("Space")) {
                e.Handled = true;
            }
        }
    }
}
