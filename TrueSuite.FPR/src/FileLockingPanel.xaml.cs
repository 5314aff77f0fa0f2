/*
 * Lists the files and folders held by a FileProgramLock in a data grid, and lets the user lock
 * files or a folder, unlock selected entries, or open an entry by double-click. The grid is bound
 * to the ObjectDataProvider resource "lstLockedFilesAndPrograms", which is refreshed after each
 * lock, unlock or change event so that it re-reads the locked list. On load the panel subscribes
 * to the lock object's eventFPLdataUpdate and calls ApplyWatcher; on unload it removes the
 * subscription, and b_FileLcokLoad stops either step from repeating. Change events are queued
 * through the Dispatcher to DoUpdateUI, which also shows the FLPTip hint when the grid is empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Data;
using System.Threading;

using NLog;
using System.Windows.Threading;
using TrueSuite.TBAUtilities;

namespace TrueSuite.FPR
{
    /// <summary>
    /// Panel listing the locked files and folders.
    /// </summary>
    public partial class FileLockingPanel : UserControl
    {
        #region Data Member
        /// <summary>
        /// Must be assigned from outside before either add button is clicked, because both handlers
        /// store a temporary owner form in its m_ParentWindow while their dialog is open.
        /// </summary>
        public ApplicationShell shell;
        /// <summary>
        /// True between a handled Loaded and the matching Unloaded, so the change handler is
        /// subscribed at most once per load.
        /// </summary>
        public bool b_FileLcokLoad = false;
        /// <summary>
        /// Created once in the constructor. Locking, unlocking, record removal and the change event
        /// all go through this one object.
        /// </summary>
        private FileProgramLock m_objFileProgramLock;
        /// <summary>
        /// Stays null if getting the logger fails, which is why every log call checks it first.
        /// </summary>
        private NLog.Logger m_objLogger;
        private System.Windows.Window m_ParentWindow =null;
        /// <summary>
        /// Parameterless signature used to queue DoUpdateUI on the Dispatcher.
        /// </summary>
        private delegate void UpdateUI();
        #endregion
        #region Public Methods
        /// <summary>
        /// Update the datagrid
        /// </summary>
        private void DoUpdateUI()
        {
            // Locking on this instance makes overlapping DoUpdateUI calls run one after another.
            Monitor.Enter(this);
            try
            {
                // Refresh() calls FileProgramLock.GetLockedFilesAndPrograms() again, so the grid
                // always reflects the current locked list rather than a cached copy.
                ObjectDataProvider odpFileAndProgram = (ObjectDataProvider)this.FindResource("lstLockedFilesAndPrograms");
                odpFileAndProgram.Refresh();

                // HasItems is read after Refresh, so the hint follows the newly loaded list.
                if (this.datagrid1.HasItems)
                {
                    FLPTip.Visibility = Visibility.Hidden;
                }
                else
                {
                    FLPTip.Visibility = Visibility.Visible;
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Passed on to LockFiles, LockFolder and Unlock. It stays null unless the host sets it.
        /// </summary>
        public System.Windows.Window  ParentWindow
        {
            get { return m_ParentWindow; }
            set { m_ParentWindow = value; }
        }
        public FileLockingPanel()
        {
            // Makes the first visibility change size the name and path columns.
            bFirstVisible = true;
            b_FileLcokLoad = false;
            InitializeComponent();
            try
            {
                // Any exception in this block is swallowed, so a failure here leaves the remaining
                // labels and titles with whatever XAML gave them.
                TrueSuite.TBAUtilities.ProjectGlobal.LoadStrings(LayoutRoot);

                TrueSuite.TBAUtilities.Mui.SetString(this.btnAddFile, (int)Mui.MUI_Strings.eFPLAddFiles);
                TrueSuite.TBAUtilities.Mui.SetString(this.btnAddFolder, (int)Mui.MUI_Strings.eFPLAddFolder);
                TrueSuite.TBAUtilities.Mui.SetString(this.BtnUnLock, (int)Mui.MUI_Strings.eFPLUnlock);
                this.btnAddFile.ToolTip = TrueSuite.TBAUtilities.Mui.GetString((int)Mui.MUI_Strings.eFPLAddFileToolTip);
                this.btnAddFolder.ToolTip = TrueSuite.TBAUtilities.Mui.GetString((int)Mui.MUI_Strings.eFPLAddFolderToolTip);
                this.BtnUnLock.ToolTip = TrueSuite.TBAUtilities.Mui.GetString((int)Mui.MUI_Strings.eUnlockToolTip);
                // Only columns 1 and 2 get titles here; column 0 is not retitled.
                this.datagrid1.Columns[1].Title = TrueSuite.TBAUtilities.Mui.GetString((int)Mui.MUI_Strings.eFileName);
                this.datagrid1.Columns[2].Title = TrueSuite.TBAUtilities.Mui.GetString((int)Mui.MUI_Strings.eFilePath);

                // Right area
                TrueSuite.TBAUtilities.Mui.SetString(this.m_FileLockingPanelLockingFiles, (int)Mui.MUI_Strings.eFPLOverview);
                TrueSuite.TBAUtilities.Mui.SetString(this.m_FileLockingPanelStep1, (int)Mui.MUI_Strings.eFPLLockingStep1);
                TrueSuite.TBAUtilities.Mui.SetString(this.m_FileLockingPanelStep2, (int)Mui.MUI_Strings.eFPLLockingStep2);
                TrueSuite.TBAUtilities.Mui.SetString(this.m_FileLockingPanelStep3, (int)Mui.MUI_Strings.eFPLLockingStep3);

            }
            catch (Exception )
            {
            }

            m_objFileProgramLock = new FileProgramLock();

            try
            {
                // The Loaded and Unloaded handlers are attached inside the same try, so they are
                // attached only if getting the logger succeeds.
                m_objLogger = global::NLog.LogManager.GetLogger("TrueSuite.FPR.log");
                this.Loaded += (d, e) => { this.FileLockingPanelLoaded() ; };
                this.Unloaded += (d, e) => { this.FileLockingPanelUnloaded() ; };
            }
            catch (Exception)
            {
                m_objLogger = null;
            }
        }

        public void FileLockingPanelLoaded() 
        {
            // Loaded can be raised more than once. While the flag is set, repeat calls do nothing
            // until Unloaded has cleared it.
            if (!b_FileLcokLoad)
            {
                #region refresh file list list
                try
                {
                    GC.Collect();

                    m_objFileProgramLock.eventFPLdataUpdate += new RefreshDataDelegate(m_objFileProgramLock_eventFPLdataUpdate);
                    m_objFileProgramLock.ApplyWatcher();

                    // This is the same refresh as DoUpdateUI but runs directly and without the
                    // lock, since Loaded is already raised on the UI thread.
                    ObjectDataProvider odpFileAndProgram = (ObjectDataProvider)this.FindResource("lstLockedFilesAndPrograms");
                    odpFileAndProgram.Refresh();

                    if (this.datagrid1.HasItems)
                    {
                        FLPTip.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        FLPTip.Visibility = Visibility.Visible;
                    }

                    
                }
                catch (Exception) { }
                #endregion
                // Set even if the block above threw, so a failed load is not retried until after
                // an unload.
                b_FileLcokLoad = true;
            }
        }

        public void FileLockingPanelUnloaded()
        {
            if (b_FileLcokLoad)
            {
                try
                {
                    // Delegate removal matches target and method, so this new instance removes the
                    // handler added on load.
                    m_objFileProgramLock.eventFPLdataUpdate -= new RefreshDataDelegate(m_objFileProgramLock_eventFPLdataUpdate);
                    GC.Collect();
                }
                catch (Exception) { }
                // Cleared so the next Loaded subscribes again.
                b_FileLcokLoad = false;
            }
        }
        #endregion

        #region Event Handlers
        private void m_objFileProgramLock_eventFPLdataUpdate()
        {
            try
            {
                // BeginInvoke only queues DoUpdateUI and returns. When a button handler calls
                // this, the grid updates after that handler has finished.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUI(DoUpdateUI));
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Double click to open the selected locked file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnMouseDoubleClick(object sender, RoutedEventArgs e)
        {
            // Uses CurrentItem, not SelectedItems, so only the focused row is opened. If no row is
            // current, nothing happens.
            FileProgramLockData selectedData = (FileProgramLockData)(datagrid1.CurrentItem);

            if (selectedData != null)
            {
                string strSelectedFile = selectedData.FilePath;

                try
                {
                    ProcessStartInfo objStartInfo = new ProcessStartInfo();
                    objStartInfo.UseShellExecute = true;
                    objStartInfo.FileName = strSelectedFile +".fpl";
                    if (m_objLogger != null) m_objLogger.Trace("strSelectedFile = " + strSelectedFile);
                    Process.Start(objStartInfo);
                }
                catch (Exception ex)
                {
                    // Only the message is logged, and the exit trace below still runs.
                    if (m_objLogger != null) m_objLogger.Error(ex.Message);
                }
                if (m_objLogger != null) m_objLogger.Trace("Exiting OnMouseDoubleClick");
            }
        }


        /// <summary>
        /// Lock single or multiple files
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddFiles_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog objDlg = new System.Windows.Forms.OpenFileDialog();
            // Several files can be picked at once and are locked in a single LockFiles call.
            objDlg.Multiselect = true;

             
            // A throwaway WinForms form owns the dialog and is published in shell.m_ParentWindow
            // only while the dialog is open. It is cleared and disposed whether or not OK was
            // pressed.
            System.Windows.Forms.Form owner = new System.Windows.Forms.Form();
            shell.m_ParentWindow = owner;
            if (objDlg.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
            {
                String[] arrFileList = objDlg.FileNames;
                if (arrFileList!=null)
                {
                    m_objFileProgramLock.LockFiles(arrFileList, ParentWindow);                    
                }

                // The grid is refreshed only when OK was pressed.
                m_objFileProgramLock_eventFPLdataUpdate();
            }
            shell.m_ParentWindow = null;
            owner.Dispose();
        }


        /// <summary>
        /// Select and lock an entire folder
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddFolder_Click(object sender, RoutedEventArgs e)
        {
            if (m_objLogger != null) m_objLogger.Trace("entering");
            System.Windows.Forms.FolderBrowserDialog objDlg = new System.Windows.Forms.FolderBrowserDialog();
            if (m_objLogger != null) m_objLogger.Trace("After Initializing FolderBrowserDialog object " + objDlg);

            if (objDlg != null)
            {
                objDlg.Description = TrueSuite.TBAUtilities.Mui.GetString((int)Mui.MUI_Strings.eBrowseFolder);
                // Browsing starts at the computer root and with no folder preselected.
                objDlg.RootFolder = System.Environment.SpecialFolder.MyComputer;
                objDlg.SelectedPath = "";

                try
                {
                    
                    System.Windows.Forms.Form owner = new System.Windows.Forms.Form();
                    shell.m_ParentWindow = owner ;
                    // Same owner-form pattern as btnAddFiles_Click, but inside a try, so a failure
                    // is logged instead of propagating.
                    if (objDlg.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
                    {
                        if (m_objLogger != null) m_objLogger.Trace("After show dialog and user pressed OK");
                        String strFolderPath = objDlg.SelectedPath;
                        
                        if (strFolderPath != null)
                        {
                            FileProgramLock objFPLock = new FileProgramLock();
                            if (m_objLogger != null) m_objLogger.Trace("before lock folder");
                            // The whole chosen folder is locked through the panel's shared lock
                            // object.
                            m_objFileProgramLock.LockFolder(strFolderPath,ParentWindow);
                            if (m_objLogger != null) m_objLogger.Trace("after lock folder");
                        }

                        m_objFileProgramLock_eventFPLdataUpdate();
                        if (m_objLogger != null) m_objLogger.Trace("after refreashed dtaobject provider");
                    }
                    shell.m_ParentWindow = null ;
                    owner.Dispose();
                }
                catch (Exception ex)
                {
                    if (m_objLogger != null) m_objLogger.Error("Error :" + ex.Message);
                }
            }
            if (m_objLogger != null) m_objLogger.Trace("exiting");
        }

        /// <summary>
        /// Unlock file or folder
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUnlock_Click(object sender, RoutedEventArgs e)
        {
            // Sorts each selected entry by whether its .fpl file exists. Existing ones are
            // unlocked together; the others are reported to the user and removed from the locked
            // list.
            List<String> lstItemsToBeUnlocked = null;
            IList<Object> lstSelectedItems = null;
            List<String> lststrItemsNotExist = null;
            List<String> lststrItemsExist = null;
            try
            {
                lstItemsToBeUnlocked = new List<string>();
                lststrItemsNotExist = new List<string>();
                lststrItemsExist = new List<String>();

                // A failed cast of the selection or of any item goes to the catch below and stops
                // the whole unlock.
                lstSelectedItems = (IList<Object>)datagrid1.SelectedItems;

                foreach (Object objItem in lstSelectedItems)
                {
                    FileProgramLockData objData = (FileProgramLockData)objItem;
                    if (m_objLogger != null ) m_objLogger.Trace("File path: " + objData.FilePath);
                    if (!File.Exists(objData.FilePath + ".fpl"))
                    {
                        if (m_objLogger != null) m_objLogger.Trace("File.Exists() return false ");
                        // The first list keeps the .fpl name, which is used to remove the record.
                        // lststrItemsExist keeps the plain path, which is shown in the dialog.
                        lststrItemsNotExist.Add(objData.FilePath + ".fpl");
                        lststrItemsExist.Add(objData.FilePath);
                    }
                    else
                        lstItemsToBeUnlocked.Add(objData.FilePath);
                }
                if (m_objLogger != null ) m_objLogger.Trace("lststrItemsToBeUnlocked.Count = " + lstItemsToBeUnlocked.Count);
                // Unlock is not called when nothing is selected or every selected entry is
                // missing.
                if (lstItemsToBeUnlocked.Count != 0)
                    m_objFileProgramLock.Unlock(lstItemsToBeUnlocked, ParentWindow);
                // Only display the dialog box if a locked item has been deleted
                if (m_objLogger != null ) m_objLogger.Trace("lststrItemsNotExist.Count = " + lststrItemsNotExist.Count);
                if (lststrItemsNotExist.Count != 0)
                {
                    // The dialog is modal, so the stale records are removed only after the user
                    // closes it.
                    TrueSuite.FPL.InvalidItemsDisplayDialog objDlg = new TrueSuite.FPL.InvalidItemsDisplayDialog(lststrItemsExist);
                    objDlg.ShowDialog();
                    m_objFileProgramLock.RemoveLockedFilesAndPrograms(lststrItemsNotExist);
                }

                // Runs even when nothing was selected, so the grid and hint are re-read either
                // way.
                m_objFileProgramLock_eventFPLdataUpdate();
            }
            catch (Exception ex)
            {
                if (m_objLogger != null) m_objLogger.Error(ex.Message);
            }
        }
        #endregion

        private void OnMouseDoubleClick_ListBox(object sender, RoutedEventArgs e)
        {
        }
        bool bFirstVisible;
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs on the first visibility change only. For example, a grid 600 units wide gets
            // 300 for each of columns 1 and 2. The flag is cleared after this first pass whatever
            // width was read.
            if (this.Visibility == Visibility.Visible && bFirstVisible == true)
            {
                double fWidth = this.datagrid1.ActualWidth;
                this.datagrid1.Columns[1].Width = (fWidth/2);
                this.datagrid1.Columns[2].Width = (fWidth/2);
                bFirstVisible = false;
            }
        }

        /// <summary>
        /// These call the same methods as the constructor's lambdas, and the b_FileLcokLoad check
        /// makes a second call per load or unload return without doing anything.
        /// </summary>
        private void OnPanelLoaded(object d, RoutedEventArgs e) { this.FileLockingPanelLoaded(); }

        private void OnPanelUnloaded(object d, RoutedEventArgs e) { this.FileLockingPanelUnloaded(); }
    }
}
