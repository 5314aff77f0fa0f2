// The control that shows who is being identified: the user's tile picture, a message, the user
// name and the place, taken from the data context's TilePath, WelcomeMessage, UserName and URL.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TrueSuite.SharedResources
{
    /// <summary>
    /// Identification control; its data context supplies what it shows.
    /// </summary>
    public class IdentificationUC : UserControl
    {
        public IdentificationUC()
        {
            StackPanel objTexts = new StackPanel();
            foreach (string strPath in new[] { "WelcomeMessage", "UserName", "URL" })
            {
                TextBlock objText = new TextBlock();
                objText.SetBinding(TextBlock.TextProperty, new Binding(strPath));
                objTexts.Children.Add(objText);
            }
            Image objTile = new Image { Width = 48, Height = 48, Margin = new Thickness(0, 0, 8, 0) };
            objTile.SetBinding(Image.SourceProperty, new Binding("TilePath"));
            StackPanel objPanel = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(8) };
            objPanel.Children.Add(objTile);
            objPanel.Children.Add(objTexts);
            Content = objPanel;
        }
    }
}
