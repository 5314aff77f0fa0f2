// The dialog that lists locked items whose container is gone, with a button that closes it.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using TrueSuite.TBAUtilities;

namespace TrueSuite.FPL
{
    /// <summary>
    /// Shows the given items, one a line, and a Close button.
    /// </summary>
    public class InvalidItemsDisplayDialog : Window
    {
        public InvalidItemsDisplayDialog(List<string> lstItems)
        {
            Width = 450;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            ListBox objItems = new ListBox { ItemsSource = lstItems, MaxHeight = 300, Margin = new Thickness(10, 10, 10, 0) };
            Button objClose = new Button { MinWidth = 75, Margin = new Thickness(10), HorizontalAlignment = HorizontalAlignment.Right };
            Mui.SetString(objClose, 163);
            objClose.Click += (s, e) => Close();

            DockPanel objPanel = new DockPanel();
            DockPanel.SetDock(objClose, Dock.Bottom);
            objPanel.Children.Add(objClose);
            objPanel.Children.Add(objItems);
            Content = objPanel;
        }
    }
}
