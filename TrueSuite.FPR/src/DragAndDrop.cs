/*
 * Attached properties DragEnabled and DropEnabled hook mouse-down and drop handlers onto ListBox
 * and Xceed DataGridControl instances, which are recognised by their exact runtime type name. A
 * left-button press records the pressed control in DragSource, hit-tests for the item under the
 * mouse, stores that item's type in DragType and starts a Copy drag. When the item is dropped, the
 * drop handler reads the payload back by DragType and enforces per-target capacity limits on the
 * finger list boxes. It then moves items between list boxes and raises RemoveFromFinger,
 * RemoveFromDG or AddToDG so that listeners can update their own data. DragSource and DragType are
 * static, so every attached control shares one pending drag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Xceed.Wpf.DataGrid;
using System.Data;
using TrueSuite.OAE.Domain;

namespace TrueSuite.FPR
{
    //The class handles drag and drop operations
    internal class DragAndDrop
    {
        /// <summary>
        /// Control that received the latest left-button press on a drag-enabled control. It is set
        /// before hit-testing, so it changes even when the press misses every item. The drop
        /// handlers branch on its type name and cast it back to ListBox to remove the dragged item
        /// and read the source name.
        /// </summary>
        public static object DragSource;
        /// <summary>
        /// Runtime type of the item last handed to DoDragDrop. The drop handlers pass it to GetData
        /// to get the payload back, and return early while it is still null because no drag has
        /// started yet.
        /// </summary>
        public static System.Type DragType;

     
        /// <summary>
        /// Attaches the DragEnabled property to the ListBox class, and registers
        /// the callback which is called when the property is changed.
        /// </summary>
        public static readonly DependencyProperty DragEnabledProperty =
            DependencyProperty.RegisterAttached("DragEnabled",
                typeof(bool),
                typeof(DragAndDrop),
                new FrameworkPropertyMetadata(
                    new PropertyChangedCallback(OnDragEnabledChanged)));

        /// <summary>
        /// Raised when an image moves between two finger list boxes, with the image's tooltip text,
        /// the target list name and the source list name.
        /// </summary>
        public static event RemoveFromFingerHandle RemoveFromFinger;
        /// <summary>
        /// Raised when a grid item is dropped on a finger list box, with the item's ToolTipForDG
        /// and the target list name.
        /// </summary>
        public static event RemoveFromDGHandle RemoveFromDG;
        /// <summary>
        /// Raised when a list box image is dropped on the grid, with the image's tooltip text and
        /// the source list name.
        /// </summary>
        public static event AddToDGHandle AddToDG;


        /// <summary>
        /// Attempts to find the object in the underlying source which is represented by the point of the
        /// mouse.  This cannot be directly computed because the only way to transform the hit location (which
        /// is in container coordinates) to an object in an ItemsControl's source is to use a method which
        /// is specific to both the type of source and the type of item container.
        /// </summary>
        /// <param name="source">The source object (any data type)</param>
        /// <param name="point">The location of the mouse</param>
        /// <returns>The underlying data object, or null if it cannot be found.</returns>
        private static object GetObjectDataFromPoint(object source, Point point)
        {
            // The switch compares exact type names, so a subclass of ListBox or DataGridControl
            // falls to the default branch and gets null.
            switch (source.GetType().Name)
            {
                case "ListBox":

                    // InputHitTest returns the deepest visual under the point, such as an element
                    // inside an item's template. The loop below walks up the visual tree from
                    // there until it reaches an item container.
                    UIElement element = (source as ListBox).InputHitTest(point) as UIElement;
                    if (element != null)
                    {
                        // Starting with UnsetValue makes the loop run at least once. UnsetValue is
                        // also what the generator returns for an element that is not an item
                        // container.
                        object o = DependencyProperty.UnsetValue;
                        while (o == DependencyProperty.UnsetValue)
                        {
                            // ItemFromContainer gives the data item only when it is passed the
                            // item's own container, so each pass that fails climbs one visual
                            // parent. Example: a press on an Image inside a ListBoxItem gets
                            // UnsetValue for the Image, then gets the item on the next pass at the
                            // ListBoxItem.
                            o = (source as ListBox).ItemContainerGenerator.ItemFromContainer(element);
                            if (o == DependencyProperty.UnsetValue)
                            {
                                element = VisualTreeHelper.GetParent(element) as UIElement;
                            }

                            // Climbing all the way to the ListBox means the press was on empty
                            // space or on the control's chrome, so no item is returned and no drag
                            // starts.
                            if (element == (source as ListBox))
                                return null;
                        }

                        if (o != DependencyProperty.UnsetValue)
                        {
                            return o;
                        }
                    }          
                    break;
                case "DataGridControl":
                    // The same upward walk for the grid, where GetItemFromContainer maps a row
                    // container back to its data item.
                    UIElement uielem = (source as DataGridControl).InputHitTest(point) as UIElement;
                    if (uielem != null)
                    {
                        object o = DependencyProperty.UnsetValue;
                        while (o == DependencyProperty.UnsetValue)
                        {
                            o = (source as DataGridControl).GetItemFromContainer(uielem);
                            if (o == DependencyProperty.UnsetValue)
                            {
                                uielem = VisualTreeHelper.GetParent(uielem) as UIElement;
                            }

                            // Reaching the grid itself means no row was under the mouse.
                            if (uielem == (source as DataGridControl))
                                return null;
                        }

                        if (o != DependencyProperty.UnsetValue)
                        {
                            return o;
                        }
                    }
                    break;
                // Any other control type has no container-to-item mapping here.
                default:

                    return null;
                   
            }
            

            // The object is not in the itemssource - either because there isn't one, or because
            // the source does not contain the object that was instantiated through XAML.
            return null;
        }

        #region DragEnable

        /// <summary>
        /// Sets the DragEnabled property.  This dependency property
        /// indicates if the listbox items can be dragged
        /// </summary>
        public static void SetDragEnabled(DependencyObject element, bool value)
        {
            // Setting this, usually from XAML, changes the attached property and so runs
            // OnDragEnabledChanged.
            element.SetValue(DragEnabledProperty, value);
        }

        /// <summary>
        /// Gets the DragEnabled property.  This dependency property
        /// indicates if the listbox items can be dragged.
        /// </summary>
        public static bool GetDragEnabled(DependencyObject element)
        {
            // The metadata gives no default value, so an element that was never set reads as
            // false.
            return (bool)element.GetValue(DragEnabledProperty);
        }


        /// <summary>
        /// Called when DragEnabled is changed on "d".  Enable or disables the dragenabled event on the listbox
        /// </summary>
        /// <param name="obj">DependencyObject obj</param>
        /// <param name="args">EventArgs args</param>
        public static void OnDragEnabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Handlers are added on true and removed on false. WPF calls the callback only when
            // the value actually changes, so setting true twice does not subscribe twice. Removing
            // with a new delegate instance works because delegates to the same static method
            // compare equal.
            if ((bool)args.NewValue == true)
            {
                // Control types other than these two are left unchanged.
                switch (obj.GetType().Name)
                {
                    case "ListBox":
                        ListBox lb = obj as ListBox;
                        // The Preview (tunnelling) event runs before the control's own bubbling
                        // mouse-down handling, so it still fires when selection logic marks the
                        // press as handled.
                        lb.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(listbox_PreviewMouseLeftButtonDown);
                        break;
                    case "DataGridControl":
                        DataGridControl dgc = obj as DataGridControl;
                        dgc.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(datagrid_PreviewMouseLeftButtonDown);
                        break;
                  

                }
            }

            // Unhooking mirrors the hooking above, so false stops new drags from this control.
            if ((bool)args.NewValue == false)
            {
                switch (obj.GetType().Name)
                {
                    case "ListBox":
                        ListBox listbox = obj as ListBox;
                        listbox.PreviewMouseLeftButtonDown -= new System.Windows.Input.MouseButtonEventHandler(listbox_PreviewMouseLeftButtonDown);
                        break;
                    case "DataGridControl":
                        DataGridControl grid = obj as DataGridControl;
                        grid.PreviewMouseLeftButtonDown -= new System.Windows.Input.MouseButtonEventHandler(datagrid_PreviewMouseLeftButtonDown);
                        break;


                }

            }
        }

        #endregion
        #region DropEnable

        /// <summary>
        /// Attaches the DropEnabled property, and registers
        /// the callback which is called when the property is changed.
        /// </summary>
        public static readonly DependencyProperty DropEnabledProperty =
            DependencyProperty.RegisterAttached("DropEnabled",
                typeof(bool),
                typeof(DragAndDrop),
                new FrameworkPropertyMetadata(
                    new PropertyChangedCallback(OnDropEnabledChanged)));

        /// <summary>
        /// Sets the DropEnabled property.  This dependency property
        /// indicates if items can be dropped on the listbox
        /// </summary>
        public static void SetDropEnabled(DependencyObject element, bool value)
        {
            element.SetValue(DropEnabledProperty, value);
        }

        /// <summary>
        /// Gets the dropEnabled property.  This dependency property
        /// indicates if items can be dropped on the listbox.
        /// </summary>
        public static bool GetDropEnabled(DependencyObject element)
        {
            return (bool)element.GetValue(DropEnabledProperty);
        }



        /// <summary>
        /// Called when DropEnabled is changed on "d".  Enable or disables the dropenabled event on the listbox
        /// </summary>
        /// <param name="obj">DependencyObject obj</param>
        /// <param name="args">EventArgs args</param>
        public static void OnDropEnabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Drop is raised on a control only when AllowDrop is true, so both are set together
            // here and cleared together below.
            if ((bool)args.NewValue == true)
            {
                switch(obj.GetType().Name)   
                {

                    case "ListBox":
                        ListBox lb = obj as ListBox;
                        lb.AllowDrop = true;
                        lb.Drop += new System.Windows.DragEventHandler(listbox_Drop);
                        break;

                    case "DataGridControl":
                        DataGridControl grid = obj as DataGridControl;
                        grid.AllowDrop = true;
                        grid.Drop += new System.Windows.DragEventHandler(datagrid_Drop);
                        break;
                   
                  }
                }
            if ((bool)args.NewValue == false)
            {
                switch (obj.GetType().Name)
                {

                    case "ListBox":
                        ListBox lb = obj as ListBox;
                        lb.AllowDrop = false;
                        lb.Drop -= new System.Windows.DragEventHandler(listbox_Drop);
                        break;

                    case "DataGridControl":
                        DataGridControl grid = obj as DataGridControl;
                        grid.AllowDrop = false;
                        grid.Drop -= new System.Windows.DragEventHandler(datagrid_Drop);
                        break;
                   
                }
            }
        }
        #endregion 

        #region Drag and Drop Operations


        /// <summary>
        /// Drop handler for list boxes. It branches on the kind of control the drag started from,
        /// not on the payload.
        /// </summary>
        private static void listbox_Drop(object sender, DragEventArgs e)
        {
           // Both stay null until the first press that lands on an item.
           if (DragSource == null || DragType == null)
               return;
           // Reading by the recorded type returns the object that was given to DoDragDrop.
           object Dragged = e.Data.GetData(DragType);
           switch (DragSource.GetType().Name)
           {
               case "ListBox":

                   try
                   {

                       // Type.IsVisible is true for a public type that is not nested in a
                       // non-public type, so for the public WPF Image it holds and the source list
                       // is changed.
                       if (DragType.IsVisible)
                       {
                           int iCnt = 0;
                           string Target = "";
                           eFingerType iFingerIndex;

                           iCnt = (sender as ListBox).Items.Count;
                           Target = (sender as ListBox).Name;
                           switch (Target)
                           {
                               // Each target list box is named BtnFinger1 to BtnFinger10 and maps
                               // to one finger. A drop is refused when the target already holds
                               // its limit: 2 items for thumbs and pinkies, 4 for the other
                               // fingers. Example: BtnFinger2 already holding 4 items returns here
                               // and nothing moves.
                               case "BtnFinger1":
                                   iFingerIndex = eFingerType.LeftThumb;
                                   if (iCnt >= 2)
                                       return;
                                   break;
                               case "BtnFinger2":
                                   iFingerIndex = eFingerType.LeftIndex;
                                   if (iCnt >= 4)
                                       return;
                                   break;
                               case "BtnFinger3":
                                   iFingerIndex = eFingerType.LeftMiddle;
                                   if (iCnt >= 4)
                                       return;
                                   break;
                               case "BtnFinger4":
                                   iFingerIndex = eFingerType.LeftRing;
                                   if (iCnt >= 4)
                                       return;
                                   break;
                               case "BtnFinger5":
                                   iFingerIndex = eFingerType.LeftPinkie;
                                   if (iCnt >= 2)
                                       return;
                                   break;
                               case "BtnFinger6":
                                   iFingerIndex = eFingerType.RightThumb;
                                   if (iCnt >= 2)
                                       return;
                                   break;
                               case "BtnFinger7":
                                   iFingerIndex = eFingerType.RightIndex;
                                   if (iCnt >= 4)
                                       return;
                                   break;
                               case "BtnFinger8":
                                   iFingerIndex = eFingerType.RightMiddle;
                                   if (iCnt >= 4)
                                       return;
                                   break;
                               case "BtnFinger9":
                                   iFingerIndex = eFingerType.RightRing;
                                   if (iCnt >= 4)
                                       return;
                                   break;
                               case "BtnFinger10":
                                   iFingerIndex = eFingerType.RightPinkie;
                                   if (iCnt >= 2)
                                       return;
                                   break;
                               // A drop on any other list name is refused.
                               default:
                                   iFingerIndex = eFingerType.eFingerTypeNone;
                                   return;
                           }
                           string Source;
                           Source = (DragSource as ListBox).Name;
                           // Dropping onto the list the item came from is ignored, so the item is
                           // not removed and re-added to the same list.
                           if (Source == Target)
                           {
                               return;
                           }

                           (DragSource as ListBox).Items.Remove(Dragged);
                           // Listeners get the tooltip, target and source names. The first
                           // context-menu item is then renamed to the target finger's entry in
                           // QuickLaunchControl.m_strFingerMenuNames, whose index is the
                           // eFingerType integer value.
                           RemoveFromFinger(((System.Windows.Controls.Image)Dragged).ToolTip.ToString(), Target, Source);
                           ((MenuItem)((System.Windows.Controls.Image)Dragged).ContextMenu.Items.GetItemAt(0)).Name = QuickLaunchControl.m_strFingerMenuNames[(int)iFingerIndex];
                        }
                      
                       (sender as ListBox).Items.Add(Dragged);


                   }
                   catch (System.Exception ex)
                   {
                       // Shows the full exception text. This covers a payload that is not an Image
                       // and a call with no RemoveFromFinger subscriber. The item may already have
                       // been removed from the source list by then.
                       MessageBox.Show(ex.ToString());
                   }
                            break;
               // Drag from the grid onto a finger list: the same capacity limits apply, but the
               // list box is not changed here. Only RemoveFromDG is raised.
               case "DataGridControl":
                    try
                    {
                        int iCnt = 0;
                        string Target = "";
                        
                        // The sender is the list box that received the drop, and its current item
                        // count is tested against the limit.
                        iCnt = (sender as ListBox).Items.Count;
                        Target = (sender as ListBox).Name;
                        // The same name-to-limit table as the list-to-list case: 2 for BtnFinger1,
                        // 5, 6 and 10, and 4 for the rest.
                        switch (Target)
                        {
                            case "BtnFinger1":
                    
                                if (iCnt >= 2)
                                    return;
                                break;
                            case "BtnFinger2":
                                
                                if (iCnt >= 4)
                                    return;
                                break;
                            case "BtnFinger3":
                                
                                if (iCnt >= 4)
                                    return;
                                break;
                            case "BtnFinger4":
                            
                                if (iCnt >= 4)
                                    return;
                                break;
                            case "BtnFinger5":
                                
                                if (iCnt >= 2)
                                    return;
                                break;
                            case "BtnFinger6":
                
                                if (iCnt >= 2)
                                    return;
                                break;
                            case "BtnFinger7":
                               
                                if (iCnt >= 4)
                                    return;
                                break;
                            case "BtnFinger8":
                                
                                if (iCnt >= 4)
                                    return;
                                break;
                            case "BtnFinger9":
                               
                                if (iCnt >= 4)
                                    return;
                                break;
                            case "BtnFinger10":
                                
                                if (iCnt >= 2)
                                    return;
                                break;
                            default:
        
                                return;
                        }
                       
                        // The payload is cast to QLImageForDG. A failed cast or a missing
                        // subscriber ends in the message box below.
                        RemoveFromDG(((QLImageForDG)Dragged).ToolTipForDG, Target);
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                            break;
           }
           
        }

        /// <summary>
        /// Drop handler for the grid. It always casts DragSource to ListBox, so for a drag that
        /// starts in the grid itself the cast gives null. The resulting exception is swallowed, and
        /// a grid-to-grid drop changes nothing.
        /// </summary>
        private static void datagrid_Drop(object sender, DragEventArgs e)
        {
            if (DragSource == null || DragType == null)
                return;
            object Dragged = e.Data.GetData(DragType);
            try
                {
                    
                       // The image leaves its source list only when DragType passes IsVisible,
                       // which holds for a public type such as Image.
                       if (DragType.IsVisible)
                       {
                           (DragSource as ListBox).Items.Remove(Dragged);
                       }
                       string Source = (DragSource as ListBox).Name;
                       // Listeners get the image tooltip and the source list name. Any exception
                       // here, such as a non-Image payload or no subscriber, is discarded without
                       // a message.
                       AddToDG(((System.Windows.Controls.Image)Dragged).ToolTip.ToString(), Source);


                   }
                   catch (System.Exception)
                   {
                        
                   }
           
        }


        /// <summary>
        /// Determines if a drag should be initiated, and initiates the drag.
        /// Called when two or more put lists are open. Handles the dragging of 
        /// objects from one put place to another.
        /// </summary>      
        private static void listbox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Recorded on every press, including presses that miss every item.
            DragSource = sender;
            // The position is taken relative to the list box, the coordinate space that
            // InputHitTest in GetObjectDataFromPoint expects.
            object data = GetObjectDataFromPoint(DragSource, e.GetPosition(sender as ListBox));
            if (data != null)
            {
                // Stored so the drop handler can fetch the payload back with GetData(DragType).
                DragType = data.GetType();
                // DoDragDrop does not return until the drop finishes or is cancelled, so the drop
                // handler runs during this call. Only Copy is offered, and the source list is left
                // unchanged here; removal happens in the drop handler.
                DragDrop.DoDragDrop(sender as ListBox, data, DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Determines if a drag should be initiated, and initiates the drag.
        /// Called when two or more put lists are open. Handles the dragging of 
        /// objects from one put place to another.
        /// </summary>      
        private static void datagrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same as the list box handler, for the grid: the press always replaces DragSource.
            DragSource = sender;
            object data = GetObjectDataFromPoint(DragSource, e.GetPosition(sender as DataGridControl));
            if (data != null)
            {
                DragType = data.GetType();
                // Starts a Copy drag of the grid's data item. The item is never removed from the
                // grid here or in either drop handler.
                DragDrop.DoDragDrop(sender as DataGridControl, data, DragDropEffects.Copy);
            }
        }


        #endregion

    }
}
