// A small borderless window that shows itself in the corner of the screen above the taskbar.
using System;
using System.Windows;

namespace TrueSuite.SharedResources
{
    /// <summary>
    /// Base of notice windows: no border, always on top, not in the taskbar, placed at the bottom
    /// right of the work area whenever its size changes.
    /// </summary>
    public class TaskbarNotifier : Window
    {
        public TaskbarNotifier()
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            Topmost = true;
            ShowInTaskbar = false;
            SizeChanged += (sender, args) => PlaceAboveTaskbar();
        }

        private void PlaceAboveTaskbar()
        {
            Rect rcWorkArea = SystemParameters.WorkArea;
            Left = rcWorkArea.Right - ActualWidth;
            Top = rcWorkArea.Bottom - ActualHeight;
        }
    }
}
