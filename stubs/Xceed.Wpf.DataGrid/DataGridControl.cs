// Stand-in for the third-party WPF data grid (Xceed.Wpf.DataGrid), which cannot be had here: a
// list of rows, one cell per column, under a row of column titles. Only the members the suite
// uses; no licence logic.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/datagrid", "Xceed.Wpf.DataGrid")]

namespace Xceed.Wpf.DataGrid
{
    /// <summary>
    /// Shows ItemsSource as rows; each column shows the item's FieldName property.
    /// </summary>
    public partial class DataGridControl : ItemsControl
    {
        private const double m_dCellWidth = 120;
        private readonly ObservableCollection<Column> m_colColumns = new ObservableCollection<Column>();

        public DataGridControl()
        {
            AutoCreateColumns = true;
            m_colColumns.CollectionChanged += (s, e) => BuildTemplates();
            BuildTemplates();
        }

        /// <summary>
        /// When true and no column is given, a column is made for each property of the first item.
        /// </summary>
        public bool AutoCreateColumns { get; set; }

        public ObservableCollection<Column> Columns
        {
            get { return m_colColumns; }
        }

        protected override void OnItemsSourceChanged(System.Collections.IEnumerable oldValue, System.Collections.IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            object objFirst = newValue == null ? null : newValue.Cast<object>().FirstOrDefault();
            if (AutoCreateColumns && m_colColumns.Count == 0 && objFirst != null)
            {
                foreach (PropertyDescriptor objProperty in TypeDescriptor.GetProperties(objFirst))
                {
                    m_colColumns.Add(new Column { FieldName = objProperty.Name, Title = objProperty.Name });
                }
            }
        }

        private void BuildTemplates()
        {
            FrameworkElementFactory objRow = Row();
            foreach (Column objColumn in m_colColumns)
            {
                FrameworkElementFactory objCell = new FrameworkElementFactory(typeof(ContentPresenter));
                objCell.SetValue(WidthProperty, m_dCellWidth);
                objCell.SetBinding(ContentPresenter.ContentProperty, new Binding(objColumn.FieldName));
                if (objColumn.CellContentTemplate != null)
                {
                    objCell.SetValue(ContentPresenter.ContentTemplateProperty, objColumn.CellContentTemplate);
                }
                objRow.AppendChild(objCell);
            }
            ItemTemplate = new DataTemplate { VisualTree = objRow };

            FrameworkElementFactory objTitles = new FrameworkElementFactory(typeof(ItemsControl));
            objTitles.SetValue(DockPanel.DockProperty, Dock.Top);
            objTitles.SetValue(ItemsSourceProperty, m_colColumns);
            objTitles.SetValue(ItemsPanelProperty, new ItemsPanelTemplate(Row()));
            FrameworkElementFactory objTitle = new FrameworkElementFactory(typeof(ContentPresenter));
            objTitle.SetValue(WidthProperty, m_dCellWidth);
            objTitle.SetBinding(ContentPresenter.ContentProperty, new Binding("Title"));
            objTitles.SetValue(ItemTemplateProperty, new DataTemplate { VisualTree = objTitle });
            FrameworkElementFactory objPanel = new FrameworkElementFactory(typeof(DockPanel));
            objPanel.AppendChild(objTitles);
            objPanel.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            Template = new ControlTemplate(typeof(DataGridControl)) { VisualTree = objPanel };
        }

        private static FrameworkElementFactory Row()
        {
            FrameworkElementFactory objRow = new FrameworkElementFactory(typeof(StackPanel));
            objRow.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            return objRow;
        }
    }

    /// <summary>
    /// A column: the item property it shows, its title and, optionally, how a cell shows the value.
    /// </summary>
    public partial class Column : INotifyPropertyChanged
    {
        private object m_objTitle;

        public event PropertyChangedEventHandler PropertyChanged;

        public string FieldName { get; set; }

        public DataTemplate CellContentTemplate { get; set; }

        public object Title
        {
            get { return m_objTitle; }
            set
            {
                m_objTitle = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Title"));
                }
            }
        }
    }
}
