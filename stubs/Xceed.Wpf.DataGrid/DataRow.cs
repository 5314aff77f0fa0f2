// Stand-in for the rows and cells of the third-party WPF data grid (see DataGridControl.cs): a row
// per item with one cell per visible column; the cells of an editable grid edit as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace Xceed.Wpf.DataGrid
{
    /// <summary>
    /// A row of the grid; raises EditEnded when one of its cells ends an edit.
    /// </summary>
    public class Row : ListBoxItem
    {
        public static readonly RoutedEvent EditEndedEvent = EventManager.RegisterRoutedEvent(
            "EditEnded", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Row));

        public event RoutedEventHandler EditEnded
        {
            add { AddHandler(EditEndedEvent, value); }
            remove { RemoveHandler(EditEndedEvent, value); }
        }
    }

    /// <summary>
    /// The container of one item: its cells, found by field name.
    /// </summary>
    public class DataRow : Row
    {
        private readonly Dictionary<string, Cell> m_dicCells = new Dictionary<string, Cell>();

        public Dictionary<string, Cell> Cells
        {
            get { return m_dicCells; }
        }

        internal void BuildCells(DataGridControl objGrid, object objItem)
        {
            m_dicCells.Clear();
            StackPanel objPanel = new StackPanel { Orientation = Orientation.Horizontal };
            foreach (Column objColumn in objGrid.Columns.Where(c => c.Visible))
            {
                Cell objCell = new Cell(this, objColumn, objItem, objGrid.IsEditable);
                m_dicCells[objColumn.FieldName] = objCell;
                objPanel.Children.Add(objCell);
            }
            Content = objPanel;
        }

        /// <summary>
        /// Makes this row's item the grid's current item.
        /// </summary>
        internal void MakeCurrent()
        {
            DataGridControl objGrid = ItemsControl.ItemsControlFromItemContainer(this) as DataGridControl;
            if (objGrid != null)
            {
                objGrid.CurrentItem = objGrid.GetItemFromContainer(this);
            }
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            if ((bool)e.NewValue)
            {
                MakeCurrent();
            }
        }
    }

    /// <summary>
    /// Shows one field of a row's item as Content (through the column's CellContentTemplate, if
    /// any). When editable, a click or the focus puts a text box over the field; leaving it or
    /// Enter writes the text back to the item and raises Row.EditEnded from the row.
    /// </summary>
    public class Cell : ContentControl
    {
        private readonly DataRow m_objRow;
        private readonly bool m_bEditable;
        private TextBox m_objEditor;

        internal Cell(DataRow objRow, Column objColumn, object objItem, bool bEditable)
        {
            m_objRow = objRow;
            m_bEditable = bEditable;
            Focusable = bEditable;
            ContentTemplate = objColumn.CellContentTemplate;
            SetBinding(WidthProperty, new Binding("Width") { Source = objColumn });
            SetBinding(ContentProperty, new Binding(objColumn.FieldName)
            {
                Source = objItem,
                Mode = bEditable ? BindingMode.TwoWay : BindingMode.OneWay
            });
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // A click with Shift or Ctrl only changes the selection.
            if (Keyboard.Modifiers == ModifierKeys.None)
            {
                BeginEdit();
            }
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (e.NewFocus == this)
            {
                BeginEdit();
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (m_objEditor != null && e.Key == Key.Enter)
            {
                EndEdit();
                m_objRow.Focus();
                e.Handled = true;
            }
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            if (!(bool)e.NewValue)
            {
                EndEdit();
            }
        }

        private void BeginEdit()
        {
            if (!m_bEditable || m_objEditor != null)
            {
                return;
            }
            // The text box edits Content, whose two-way binding writes the item's field.
            FrameworkElementFactory objEditor = new FrameworkElementFactory(typeof(TextBox), "PART_Editor");
            objEditor.SetBinding(TextBox.TextProperty, new Binding("Content")
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit
            });
            Template = new ControlTemplate(typeof(Cell)) { VisualTree = objEditor };
            ApplyTemplate();
            m_objEditor = (TextBox)Template.FindName("PART_Editor", this);
            TextBox objText = m_objEditor;
            Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
            {
                objText.Focus();
                objText.SelectAll();
            }));
        }

        private void EndEdit()
        {
            if (m_objEditor == null)
            {
                return;
            }
            TextBox objEditor = m_objEditor;
            m_objEditor = null;
            objEditor.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            ClearValue(TemplateProperty);
            m_objRow.MakeCurrent();
            m_objRow.RaiseEvent(new RoutedEventArgs(Row.EditEndedEvent));
        }
    }
}
