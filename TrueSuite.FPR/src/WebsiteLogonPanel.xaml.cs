/*
 * Shows the user's registered website logons in an Xceed data grid and lets them reveal, hide,
 * edit, print and remove the stored passwords. On Loaded the panel subscribes to WebsiteLogon
 * update events, copies the grid's current sort column into the static strField/nSortType pair and
 * refreshes the "lstRegWebsiteData" provider. On Unloaded it unsubscribes and saves pending
 * password edits, and b_WebSiteLoad keeps loads and unloads paired. Reveal and print first pass
 * the first selected site's Address to ShowPasswordDetails. Edited passwords are written back
 * through UpdataWebsiteLogonData, and WebsiteLogon.m_lstRevealedWebsites holds which entries are
 * currently revealed.
 */
#region Namespace Declarations

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using NLog;
using TrueSuite.SharedResources;
using TrueSuite.TBAUtilities;
using Xceed.Wpf.DataGrid;

#endregion

namespace TrueSuite.FPR
{
    /// <summary>
    /// Interaction logic for WebsiteLogonPanel.xaml
    /// </summary>
    public partial class WebSiteLogonPanel : UserControl
    {
        #region Define variable.

        /// <summary>
        /// Stays null when GetLogger throws in the constructor, so every use below is guarded by a
        /// null check.
        /// </summary>
        private Logger m_objLogger;
        /// <summary>
        /// Assigned from outside this class; btnPrint_Click dereferences it to toggle
        /// bIsInPrinting, so it must be set before a print is started.
        /// </summary>
        public ApplicationShell shell;
        /// <summary>
        /// True between a completed WebSiteLogonPanelLoaded and the next WebSiteLogonPanelUnloaded,
        /// so repeated Loaded or Unloaded events do not subscribe or save twice.
        /// </summary>
        public bool b_WebSiteLoad;
        WebsiteLogon m_objWebsitelogon;

        /// <summary>
        /// Cleared after the first visible pass in UserControl_IsVisibleChanged, so column widths
        /// are split only once.
        /// </summary>
        bool bFirstVisible;
        /// <summary>
        /// Sort direction of the grid's sorted column: -1 descending, 1 ascending, 0 when none of
        /// columns 0 to 3 is sorted. Being static, it and strField are shared by every instance of
        /// this panel.
        /// </summary>
        public static int nSortType = 0;
        public static string strField = string.Empty;

        #endregion
        public WebSiteLogonPanel()
        {
            m_objWebsitelogon = new WebsiteLogon();
            // A logger failure is swallowed so the panel still builds; logging is then skipped.
            try
            {
                m_objLogger = LogManager.GetLogger("TrueSuite.FPR.log");
            }
            catch (Exception)
            {
                m_objLogger = null;
            }
            // Must run before the localisation calls below, because it creates the named controls
            // they use.
            InitializeComponent();
            bFirstVisible = true;
            
            b_WebSiteLoad = false;
            // Any exception stops the remaining label and column assignments and is swallowed, so
            // later controls keep their XAML text.
            try
            {
                //Set SideBar1 text;
                ProjectGlobal.LoadStrings(this.LayoutRoot);

                //setting button title.
                Mui.SetString(btnPrint, 323);
                btnPrint.ToolTip = Mui.GetString(324);
                Mui.SetString(btnRevealPWD, 342);
                btnRevealPWD.ToolTip = Mui.GetString(178);
                Mui.SetString(btnHidePassword, 236);

                Mui.SetString(BtnRemove, 171);
                BtnRemove.ToolTip = Mui.GetString(173);

                //setting gridview colume title.
                GridWebsites.Columns[0].Title = Mui.GetString(226);
                GridWebsites.Columns[1].Title = Mui.GetString(494);
                GridWebsites.Columns[2].Title = Mui.GetString(477);
                GridWebsites.Columns[3].Title = Mui.GetString(305);
                GridWebsites.Columns[4].Title = Mui.GetString(137);

                //setting label title.
                Mui.SetString(m_WebSiteLogonPanelRegisterWebSite, 332);

                //satting step label title
                Mui.SetString(m_WebSiteLogonPanelStep1, 120);
                Mui.SetString(m_WebSiteLogonPanelStep2, 124);
                Mui.SetString(m_WebSiteLogonPanelStep3, 125);
                Mui.SetString(m_WebSiteLogonPanelStep4, 127);

                // The print grid's column order differs from GridWebsites: string 137, used for
                // column 4 on screen, titles column 0 here, and the other four move one column
                // right.
                GridPrint.Columns[1].Title = Mui.GetString(226);
                GridPrint.Columns[2].Title = Mui.GetString(494);
                GridPrint.Columns[3].Title = Mui.GetString(477);
                GridPrint.Columns[4].Title = Mui.GetString(305);
                GridPrint.Columns[0].Title = Mui.GetString(137);

            }
            catch (Exception)
            {
            }

            // WPF can raise Loaded and Unloaded more than once as the control enters and leaves
            // the visual tree; b_WebSiteLoad makes each handler act only once per cycle.
            Loaded += (d, e) => WebSiteLogonPanelLoaded();
            Unloaded += (d, e) => WebSiteLogonPanelUnloaded();
        }

        /// <summary>
        /// WebSiteLogonPanel Loaded
        /// </summary>
        public void WebSiteLogonPanelLoaded()
        {
            if (!b_WebSiteLoad)
            {
                try
                {
                    GC.Collect();

                    // The service subscription is made before the local handler is attached;
                    // unload reverses this order.
                    m_objWebsitelogon.SubscribetoWLOEvent();

                    m_objWebsitelogon.eventWLOUpdated += m_objWebsitelogon_eventWLOUpdated;

                    // Clearing the revealed list means every password starts masked each time the
                    // panel loads.
                    WebsiteLogon.m_lstRevealedWebsites.Clear();

                    strField = string.Empty;
                    nSortType = 0;
                    // Columns 0 to 3 are checked in order and each match overwrites the previous
                    // one, so the last sorted column wins; for example, column 0 ascending and
                    // column 2 descending give strField = column 2's FieldName and nSortType = -1.
                    // Column 4 is never checked.
                    if (GridWebsites.Columns[0].SortDirection == SortDirection.Descending)
                    {
                        strField = GridWebsites.Columns[0].FieldName;
                        nSortType = -1;
                    }
                    if (GridWebsites.Columns[0].SortDirection == SortDirection.Ascending)
                    {
                        strField = GridWebsites.Columns[0].FieldName;
                        nSortType = 1;
                    }

                    if (GridWebsites.Columns[1].SortDirection == SortDirection.Descending)
                    {
                        strField = GridWebsites.Columns[1].FieldName;
                        nSortType = -1;
                    }
                    if (GridWebsites.Columns[1].SortDirection == SortDirection.Ascending)
                    {
                        strField = GridWebsites.Columns[1].FieldName;
                        nSortType = 1;
                    }

                    if (GridWebsites.Columns[2].SortDirection == SortDirection.Descending)
                    {
                        strField = GridWebsites.Columns[2].FieldName;
                        nSortType = -1;
                    }
                    if (GridWebsites.Columns[2].SortDirection == SortDirection.Ascending)
                    {
                        strField = GridWebsites.Columns[2].FieldName;
                        nSortType = 1;
                    }

                    if (GridWebsites.Columns[3].SortDirection == SortDirection.Descending)
                    {
                        strField = GridWebsites.Columns[3].FieldName;
                        nSortType = -1;
                    }
                    if (GridWebsites.Columns[3].SortDirection == SortDirection.Ascending)
                    {
                        strField = GridWebsites.Columns[3].FieldName;
                        nSortType = 1;
                    }

                    // strField and nSortType are assigned before this refresh, so the provider
                    // runs GetRegisteredWebSites with the current sort state.
                    ObjectDataProvider order = (ObjectDataProvider)FindResource("lstRegWebsiteData");
                    order.Refresh();

                    // WLOTip is the hint shown only when the refreshed grid has no rows.
                    if (GridWebsites.HasItems)
                    {
                        this.WLOTip.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.WLOTip.Visibility = Visibility.Visible;
                    }
                }
                catch (Exception)
                {
                }


                // The flag is set even if the block above threw, so a failed load is not retried
                // and the next unload still runs.
                b_WebSiteLoad = true;
            }
        }

        /// <summary>
        /// WebSiteLogonPanel Unloaded
        /// </summary>
        public void WebSiteLogonPanelUnloaded()
        {
            if (b_WebSiteLoad)
            {
                try
                {
                    // The handler is detached and the service unsubscribed before UpdateData saves
                    // edits and resets the reveal state.
                    m_objWebsitelogon.eventWLOUpdated -= m_objWebsitelogon_eventWLOUpdated;

                    m_objWebsitelogon.UnSubscribetoWLOEvent();

                    UpdateData();

                    GC.Collect();
                }
                catch (Exception)
                {
                }

                b_WebSiteLoad = false;
            }
        }

        /// <summary>
        /// Handles the service's update event and is also called directly after reveal, hide and
        /// remove. It repeats the load's sort capture (the last sorted column of 0 to 3 wins),
        /// refreshes the provider and toggles WLOTip.
        /// </summary>
        private void m_objWebsitelogon_eventWLOUpdated()
        {
            strField = string.Empty;
            nSortType = 0;
            if (GridWebsites.Columns[0].SortDirection == SortDirection.Descending)
            {
                strField = GridWebsites.Columns[0].FieldName;
                nSortType = -1;
            }
            if (GridWebsites.Columns[0].SortDirection == SortDirection.Ascending)
            {
                strField = GridWebsites.Columns[0].FieldName;
                nSortType = 1;
            }

            if (GridWebsites.Columns[1].SortDirection == SortDirection.Descending)
            {
                strField = GridWebsites.Columns[1].FieldName;
                nSortType = -1;
            }
            if (GridWebsites.Columns[1].SortDirection == SortDirection.Ascending)
            {
                strField = GridWebsites.Columns[1].FieldName;
                nSortType = 1;
            }

            if (GridWebsites.Columns[2].SortDirection == SortDirection.Descending)
            {
                strField = GridWebsites.Columns[2].FieldName;
                nSortType = -1;
            }
            if (GridWebsites.Columns[2].SortDirection == SortDirection.Ascending)
            {
                strField = GridWebsites.Columns[2].FieldName;
                nSortType = 1;
            }

            if (GridWebsites.Columns[3].SortDirection == SortDirection.Descending)
            {
                strField = GridWebsites.Columns[3].FieldName;
                nSortType = -1;
            }
            if (GridWebsites.Columns[3].SortDirection == SortDirection.Ascending)
            {
                strField = GridWebsites.Columns[3].FieldName;
                nSortType = 1;
            }

            ObjectDataProvider order = (ObjectDataProvider)FindResource("lstRegWebsiteData");
            order.Refresh();
            
            if (GridWebsites.HasItems)
            {
                this.WLOTip.Visibility = Visibility.Hidden;
            }
            else
            {
                this.WLOTip.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Puts the panel back into the masked state: the reveal button is shown, pending edits are
        /// saved while the revealed list is still filled, and then that list is emptied.
        /// </summary>
        public void UpdateData()
        {
            btnRevealPWD.Visibility = Visibility.Visible;
            btnHidePassword.Visibility = Visibility.Hidden;
            SaveChangePassword();
            WebsiteLogon.m_lstRevealedWebsites.Clear();
        }

        /// <summary>
        /// To save user Registered Website and Logon/Password Details.
        /// </summary>
        public void OnCellEditEnding(object sender, RoutedEventArgs e)
        {
            // Set when at least one stored entry took a new password, so the list is persisted
            // only once per edit.
            bool bChage = false;
            // GetContainerFromItem returns null when the current item has no realised row, and
            // then nothing is saved.
            DataRow dr = GridWebsites.GetContainerFromItem(GridWebsites.CurrentItem) as DataRow;
            if (dr != null)
            {
                Cell cell = dr.Cells["Password"];
                RegisteredWebsite website = (RegisteredWebsite)GridWebsites.CurrentItem;
                if (website != null)
                {
                    // Every stored entry with the same Address and UserName gets the new value, so
                    // duplicates of one account stay in sync. The text "*********" counts as an
                    // unrevealed password rather than an edit, and text equal to the stored
                    // password is no change.
                    foreach (RegisteredWebsite item in WebsiteLogon.m_lstRegisteredWebsites)
                    {
                        if (item.Address == website.Address &&
                            item.UserName == website.UserName &&
                            cell.Content.ToString() != "*********" &&
                            cell.Content.ToString() != item.Password)
                        {
                            item.Password = cell.Content.ToString();
                            bChage = true;
                        }
                    }

                    if (bChage)
                    {
                        // The whole stored list is passed, not just the changed entry.
                        m_objWebsitelogon.UpdataWebsiteLogonData(WebsiteLogon.m_lstRegisteredWebsites);
                    }
                }
            }
        }

        public  void UpdateStatus()
        {
            // The literal 1 is passed straight through to UpdataWebsiteLogonStatus.
            m_objWebsitelogon.UpdataWebsiteLogonStatus(1);
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is printed when nothing is selected; only a trace line is written.
            IList<object> lst = GridWebsites.SelectedItems;
            if (lst.Count != 0)
            {
                if ((m_objLogger != null))
                    m_objLogger.Trace("lstRegisteredWebsite.Count = " + lst.Count);

                // Both branches end in break, so only the first selected site is passed to
                // ShowPasswordDetails (with argument 2), and that single check covers the whole
                // selection.
                foreach (RegisteredWebsite objRegisteredWedsite in lst)
                {
                    if ((m_objLogger != null))
                        m_objLogger.Trace("objRegisteredWedsite..Address =  " + objRegisteredWedsite.Address);
                    if (m_objWebsitelogon.ShowPasswordDetails(objRegisteredWedsite.Address,2))
                    {

                        TrueSuiteMessageBox objSuiteMessageBox = new TrueSuiteMessageBox();


                        // Declining the confirmation dialog leaves the loop without printing.
                        if (!objSuiteMessageBox.ShowMyDialog(Mui.GetString(531), 1)) break;

                        // Each selected row is rebuilt from the first matching entry in
                        // m_lstRegisteredWebsites (same Address and UserName), so the printout
                        // uses the stored fields, not the grid item. A row with no match is still
                        // added as an empty RegisteredWebsite.
                        ObservableCollection<RegisteredWebsite> webfinal = new ObservableCollection<RegisteredWebsite>();

                        RegisteredWebsite tmp = new RegisteredWebsite();

                        foreach (RegisteredWebsite item in lst)
                        {
                            foreach (var registeredWebsite in WebsiteLogon.m_lstRegisteredWebsites)
                            {
                                if (registeredWebsite.Address == item.Address && registeredWebsite.UserName == item.UserName)
                                {
                                    tmp.Address = registeredWebsite.Address;
                                    tmp.FriendlyName = registeredWebsite.FriendlyName;
                                    tmp.Password = registeredWebsite.Password;
                                    tmp.UserName = registeredWebsite.UserName;
                                    tmp.WebSiteName = registeredWebsite.WebSiteName;
                                    break;
                                }
                            }
                            webfinal.Add(tmp);
                            // A fresh object per row keeps each added entry separate; reusing tmp
                            // would make every row share the last values.
                            tmp = new RegisteredWebsite();
                        }

                        // bIsInPrinting is reset in finally, so it returns to false even if layout
                        // or Print throws.
                        shell.bIsInPrinting = true;
                        try
                        {
                            GridPrint.ItemsSource = webfinal;
                            GridPrint.UpdateLayout();
                            GridPrint.HorizontalContentAlignment = HorizontalAlignment.Center;
                            GridPrint.Print(true);
                        }
                        finally
                        {
                            shell.bIsInPrinting = false;
                        }

                        break;
                    }
                    else
                    {
                        break;
                    }
                }

            }
            else
            {
                if ((m_objLogger != null))
                    m_objLogger.Trace("lstRegisteredWebsite.Count = 0");
            }
        }

        private void btnShowPassword_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens with an empty selection; otherwise only the first selected site's
            // check decides whether the whole selection is revealed.
            IList<object> lst = GridWebsites.SelectedItems;
            if (lst.Count != 0)
            {
                foreach (RegisteredWebsite objRegisteredWedsite in lst)
                {
                    // Verification runs once for the first selected site. On success every
                    // selected entry is added to m_lstRevealedWebsites before the refresh, and m_lstRevealedWebsites is what
                    // gets revealed.
                    if (m_objWebsitelogon.ShowPasswordDetails(objRegisteredWedsite.Address, 1))
                    {

                        foreach (var item in lst)
                        {
                            WebsiteLogon.m_lstRevealedWebsites.Add((RegisteredWebsite)item);
                        }

                        // The refresh is what makes the newly added entries show their passwords.
                        m_objWebsitelogon_eventWLOUpdated();
                        // Reveal and hide buttons are swapped so only the opposite action is
                        // offered.
                        btnRevealPWD.Visibility = Visibility.Hidden;
                        btnHidePassword.Visibility = Visibility.Visible;

                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Persists edited passwords. With a realised current row, only that row's Password cell is
        /// compared, as in OnCellEditEnding, with an early exit when the cell still shows the mask.
        /// Without one, every grid item is checked against the stored list instead.
        /// </summary>
        private void SaveChangePassword()
        {
            bool bChage = false;
            DataRow dr = GridWebsites.GetContainerFromItem(GridWebsites.CurrentItem) as DataRow;
            Cell cell;
            if (dr != null)
            {
                cell = dr.Cells["Password"];
                // A masked cell cannot hold an edit, so the stored list is not searched at all.
                if (cell.Content.ToString() != "*********")
                {


                    RegisteredWebsite website = (RegisteredWebsite)GridWebsites.CurrentItem;
                    if (website != null)
                    {
                        foreach (RegisteredWebsite item in WebsiteLogon.m_lstRegisteredWebsites)
                        {
                            if (item.Address == website.Address &&
                                item.UserName == website.UserName &&
                                cell.Content.ToString() != "*********" &&
                                cell.Content.ToString() != item.Password)
                            {
                                item.Password = cell.Content.ToString();
                                bChage = true;
                            }
                        }

                        if (bChage)
                        {
                            m_objWebsitelogon.UpdataWebsiteLogonData(WebsiteLogon.m_lstRegisteredWebsites);
                        }
                    }
                }
            }
            else
            {
                // Fallback path: each grid item is matched to the first stored entry with the same
                // Address and UserName. A masked item gets the stored password written into it; an
                // unmasked one that differs marks a change. For example, three rows with one
                // masked and one edited to a new value give bChage = true and a three-item list
                // with the real passwords restored.
                ObservableCollection<RegisteredWebsite> lst1 = new ObservableCollection<RegisteredWebsite>();

                ItemCollection lst = GridWebsites.Items;
                if (lst != null)
                {
                    for (int i = 0; i < lst.Count; i++)
                    {
                        RegisteredWebsite objRegisteredWedsite = new RegisteredWebsite();
                        objRegisteredWedsite = (RegisteredWebsite)lst.GetItemAt(i);

                        foreach (RegisteredWebsite item in WebsiteLogon.m_lstRegisteredWebsites)
                        {
                            if (item.Address == objRegisteredWedsite.Address &&
                                item.UserName == objRegisteredWedsite.UserName)
                            {
                                if (objRegisteredWedsite.Password == "*********")
                                {
                                    objRegisteredWedsite.Password = item.Password;
                                    break;
                                }
                                else
                                {
                                    if (objRegisteredWedsite.Password != item.Password)
                                    {
                                        bChage = true;
                                    }
                                    break;
                                }
                            }
                        }
                        // Items with no stored match are still added, with their grid values
                        // unchanged.
                        lst1.Add(objRegisteredWedsite);
                    }
                }

                if (bChage && lst1 != null)
                {
                    // Here the rebuilt grid list, not m_lstRegisteredWebsites, is what gets
                    // persisted.
                    m_objWebsitelogon.UpdataWebsiteLogonData(lst1);
                }
            }
        }

        private void btnHidePassword_Click(object sender, RoutedEventArgs e)
        {
            // Edits are saved before m_lstRevealedWebsites is cleared. After the refresh the entries come back
            // masked and the edited text is not lost.
            SaveChangePassword();

            // Clearing the list before the refresh is what makes the grid show every entry masked
            // again.
            WebsiteLogon.m_lstRevealedWebsites.Clear();

            // Refreshes the grid using the current sort state.
            m_objWebsitelogon_eventWLOUpdated();

            btnHidePassword.Visibility = Visibility.Hidden;
            btnRevealPWD.Visibility = Visibility.Visible;
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            IList<object> lst = GridWebsites.SelectedItems;
            if (lst.Count != 0)
            {
                // When the selection is as large as the stored list, everything is removed in one
                // call. Otherwise each profile is removed by its Address and profile name (FriendlyName).
                if (lst.Count == WebsiteLogon.m_lstRegisteredWebsites.Count)
                {
                    // RemoveAllWebsite is used when the selection count equals the stored list's
                    // count.
                    m_objWebsitelogon.RemoveAllWebsite();
                }
                else
                {
                    foreach (var item in lst)
                    {
                        // Each profile is removed by its own call, once per selected item.
                        m_objWebsitelogon.RemoveProfile(((RegisteredWebsite)item).Address, ((RegisteredWebsite)item).FriendlyName);
                    }
                }

                // Re-reads the list so removed rows disappear and WLOTip shows if the grid is now
                // empty.
                m_objWebsitelogon_eventWLOUpdated();
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Reads this.Visibility rather than the event's new value, and acts only on the first
            // time it is Visible.
            if (this.Visibility == Visibility.Visible && bFirstVisible == true)
            {
                // Splits the current width equally over columns 0 to 3; for example, 800 gives
                // each 200. Column 4 keeps its XAML width.
                double width = GridWebsites.ActualWidth;
                GridWebsites.Columns[0].Width = width / 4;
                GridWebsites.Columns[1].Width = width / 4;
                GridWebsites.Columns[2].Width = width / 4;
                GridWebsites.Columns[3].Width = width / 4;
                bFirstVisible = false;
            }
        }
    }
}
