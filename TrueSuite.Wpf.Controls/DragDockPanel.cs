// The shell's panels: a DragDockPanelHost lays out its DragDockPanels, the maximized one large and
// the others in a column beside it; a click on a panel that is not maximized maximizes it.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace TrueSuite.Wpf.Controls
{
    /// <summary>
    /// A panel of the host. Setting PanelMaximized raises Maximized or Minimized.
    /// </summary>
    public class DragDockPanel : ContentControl
    {
        private bool m_bPanelMaximized;

        public event EventHandler Maximized;

        public event EventHandler Minimized;

        public bool PanelMaximized
        {
            get { return m_bPanelMaximized; }
            set
            {
                if (m_bPanelMaximized == value)
                {
                    return;
                }
                m_bPanelMaximized = value;
                DragDockPanelHost objHost = Parent as DragDockPanelHost;
                if (value && objHost != null)
                {
                    // Only one panel is maximized at a time.
                    foreach (DragDockPanel objOther in objHost.Children.OfType<DragDockPanel>().Where(p => p != this))
                    {
                        objOther.PanelMaximized = false;
                    }
                }
                EventHandler objHandler = value ? Maximized : Minimized;
                if (objHandler != null)
                {
                    objHandler(this, EventArgs.Empty);
                }
                if (objHost != null)
                {
                    objHost.InvalidateArrange();
                }
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            PanelMaximized = true;
        }

        /// <summary>
        /// A transparent background over the whole panel, so a click anywhere on it counts, also on
        /// a minimized panel whose content is hidden.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
        }
    }

    /// <summary>
    /// Shows the maximized panel on the left and the others stacked in a column on the right.
    /// </summary>
    public class DragDockPanelHost : Panel
    {
        private const double m_dMinimizedWidth = 0.25;

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement objChild in InternalChildren)
            {
                objChild.Measure(availableSize);
            }
            return new Size(double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? 0 : availableSize.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            DragDockPanel[] arrPanels = InternalChildren.OfType<DragDockPanel>().ToArray();
            DragDockPanel objMax = arrPanels.FirstOrDefault(p => p.PanelMaximized);
            DragDockPanel[] arrOthers = arrPanels.Where(p => p != objMax).ToArray();
            double dSide = objMax == null ? finalSize.Width : finalSize.Width * m_dMinimizedWidth;
            double dMainWidth = finalSize.Width - (objMax == null ? 0 : dSide);
            if (objMax != null)
            {
                objMax.Arrange(new Rect(0, 0, arrOthers.Length == 0 ? finalSize.Width : dMainWidth, finalSize.Height));
            }
            double dHeight = arrOthers.Length == 0 ? 0 : finalSize.Height / arrOthers.Length;
            for (int i = 0; i < arrOthers.Length; i++)
            {
                arrOthers[i].Arrange(new Rect(objMax == null ? 0 : dMainWidth, i * dHeight, dSide, dHeight));
            }
            return finalSize;
        }
    }
}
