// Stand-in for the third-party WPF data grid (Xceed.Wpf.DataGrid), which cannot be had here: a
// list of rows, one cell per column, under a row of column titles. Only the members the suite
// uses; no licence logic.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/datagrid", "Xceed.Wpf.DataGrid")]

namespace Xceed.Wpf.DataGrid
{
    /// <summary>
    /// Shows ItemsSource as selectable rows (DataRow containers); each column shows the item's
    /// FieldName property. Cells edit as text unless the grid is ReadOnly or shows a card view.
    /// </summary>
    public class DataGridControl : ListBox
    {
        private readonly ObservableCollection<Column> m_colColumns = new ObservableCollection<Column>();

        public DataGridControl()
        {
            AutoCreateColumns = true;
            SelectionMode = SelectionMode.Extended;
            // A cell whose value is an image (the quick-launch icons) shows the image.
            FrameworkElementFactory objImage = new FrameworkElementFactory(typeof(Image));
            objImage.SetBinding(Image.SourceProperty, new Binding());
            Resources[new DataTemplateKey(typeof(ImageSource))] = new DataTemplate(typeof(ImageSource)) { VisualTree = objImage };
            Template = BuildTemplate();
        }

        /// <summary>
        /// When true and no column is given, a column is made for each property of the first item.
        /// </summary>
        public bool AutoCreateColumns { get; set; }

        /// <summary>
        /// When true, cells only show their values.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// How the rows are shown; the stand-in shows every view as plain rows.
        /// </summary>
        public object View { get; set; }

        public ObservableCollection<Column> Columns
        {
            get { return m_colColumns; }
        }

        /// <summary>
        /// The item of the row that last had the keyboard focus or ended an edit.
        /// </summary>
        public object CurrentItem { get; internal set; }

        public new IList<object> SelectedItems
        {
            get { return base.SelectedItems.Cast<object>().ToList(); }
        }

        internal bool IsEditable
        {
            get { return !ReadOnly && !(View is CardflowView3D); }
        }

        /// <summary>
        /// The item of a row container, or DependencyProperty.UnsetValue for any other element.
        /// </summary>
        public object GetItemFromContainer(DependencyObject objContainer)
        {
            return ItemContainerGenerator.ItemFromContainer(objContainer);
        }

        /// <summary>
        /// The DataRow showing the item, or null when it has none.
        /// </summary>
        public DependencyObject GetContainerFromItem(object objItem)
        {
            return objItem == null ? null : ItemContainerGenerator.ContainerFromItem(objItem);
        }

        /// <summary>
        /// Prints the titles and values of the visible columns for every item as a table.
        /// </summary>
        public void Print(bool bShowPrintDialog)
        {
            PrintDialog objDialog = new PrintDialog();
            if (bShowPrintDialog && objDialog.ShowDialog() != true)
            {
                return;
            }

            List<Column> lstColumns = m_colColumns.Where(c => c.Visible).ToList();
            TableRowGroup objRows = new TableRowGroup();
            objRows.Rows.Add(PrintRow(lstColumns.Select(c => c.Title)));
            foreach (object objItem in Items)
            {
                objRows.Rows.Add(PrintRow(lstColumns.Select(c => c.FieldName == "." ? objItem :
                    TypeDescriptor.GetProperties(objItem)[c.FieldName]?.GetValue(objItem))));
            }
            Table objTable = new Table();
            objTable.RowGroups.Add(objRows);
            FlowDocument objDocument = new FlowDocument(objTable);
            objDocument.PageWidth = objDialog.PrintableAreaWidth;
            objDocument.PageHeight = objDialog.PrintableAreaHeight;
            objDocument.ColumnWidth = objDialog.PrintableAreaWidth;
            objDialog.PrintDocument(((IDocumentPaginatorSource)objDocument).DocumentPaginator, Name);
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is DataRow;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DataRow();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            // Columns are made here rather than when ItemsSource is set, so that the columns and
            // AutoCreateColumns given in XAML after ItemsSource are known.
            if (AutoCreateColumns && m_colColumns.Count == 0)
            {
                foreach (PropertyDescriptor objProperty in TypeDescriptor.GetProperties(item))
                {
                    m_colColumns.Add(new Column { FieldName = objProperty.Name, Title = objProperty.Name });
                }
            }
            ((DataRow)element).BuildCells(this, item);
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (CurrentItem != null && !Items.Contains(CurrentItem))
            {
                CurrentItem = null;
            }
        }

        private ControlTemplate BuildTemplate()
        {
            FrameworkElementFactory objTitles = new FrameworkElementFactory(typeof(ItemsControl));
            objTitles.SetValue(DockPanel.DockProperty, Dock.Top);
            objTitles.SetValue(ItemsSourceProperty, m_colColumns);
            FrameworkElementFactory objTitlePanel = new FrameworkElementFactory(typeof(StackPanel));
            objTitlePanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            objTitles.SetValue(ItemsPanelProperty, new ItemsPanelTemplate(objTitlePanel));
            FrameworkElementFactory objTitle = new FrameworkElementFactory(typeof(ContentPresenter));
            objTitle.SetBinding(WidthProperty, new Binding("Width"));
            objTitle.SetBinding(VisibilityProperty, new Binding("Visible") { Converter = new BooleanToVisibilityConverter() });
            objTitle.SetBinding(ContentPresenter.ContentProperty, new Binding("Title"));
            objTitles.SetValue(ItemTemplateProperty, new DataTemplate { VisualTree = objTitle });

            FrameworkElementFactory objScroll = new FrameworkElementFactory(typeof(ScrollViewer));
            objScroll.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            FrameworkElementFactory objPanel = new FrameworkElementFactory(typeof(DockPanel));
            objPanel.AppendChild(objTitles);
            objPanel.AppendChild(objScroll);
            return new ControlTemplate(typeof(DataGridControl)) { VisualTree = objPanel };
        }

        private static TableRow PrintRow(IEnumerable<object> objValues)
        {
            TableRow objRow = new TableRow();
            foreach (object objValue in objValues)
            {
                objRow.Cells.Add(new TableCell(new Paragraph(new Run(Convert.ToString(objValue)))));
            }
            return objRow;
        }
    }

    /// <summary>
    /// A column: the item property it shows, its title, width, whether it is shown and,
    /// optionally, how a cell shows the value.
    /// </summary>
    public class Column : INotifyPropertyChanged
    {
        private object m_objTitle;
        private double m_dWidth = 120;

        public Column()
        {
            Visible = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string FieldName { get; set; }

        public DataTemplate CellContentTemplate { get; set; }

        public bool Visible { get; set; }

        public object Title
        {
            get { return m_objTitle; }
            set
            {
                m_objTitle = value;
                OnPropertyChanged("Title");
            }
        }

        public double Width
        {
            get { return m_dWidth; }
            set
            {
                m_dWidth = value;
                OnPropertyChanged("Width");
            }
        }

        /// <summary>
        /// The direction the user sorted the column in; the stand-in offers no sorting, so it stays None.
        /// </summary>
        public SortDirection SortDirection { get; set; }

        private void OnPropertyChanged(string strName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strName));
            }
        }
    }

    public enum SortDirection
    {
        None,
        Ascending,
        Descending
    }

    /// <summary>
    /// The card view; the stand-in shows its rows plainly and read-only.
    /// </summary>
    public class CardflowView3D
    {
    }

    /// <summary>
    /// Holds the licence key the program sets at start; the stand-in checks nothing.
    /// </summary>
    public static class Licenser
    {
        public static string LicenseKey { get; set; }
    }
}
