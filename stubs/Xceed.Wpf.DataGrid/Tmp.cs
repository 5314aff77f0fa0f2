using System.Windows;
using System.Windows.Controls;
namespace Xceed.Wpf.DataGrid
{
    public class Row : ContentControl { public static readonly RoutedEvent EditEndedEvent = EventManager.RegisterRoutedEvent("EditEnded", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Row));
      public static void AddEditEndedHandler(DependencyObject d, RoutedEventHandler h) {} public static void RemoveEditEndedHandler(DependencyObject d, RoutedEventHandler h) {} }
    public class DataRow : Row { }
    public class CardflowView3D : FrameworkElement { }
    public partial class DataGridControl { public bool ReadOnly { get; set; } public object View { get; set; } public SelectionMode SelectionMode { get; set; } }
}
namespace Xceed.Wpf.DataGrid { public partial class Column { public bool Visible { get; set; } } }
