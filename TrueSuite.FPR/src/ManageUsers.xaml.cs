using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using NLog;
using System.Windows.Forms;
using TrueSuite.FPR.Dialog;
using TrueSuite.OAE.Domain;
using TrueSuite.ProfileManagement;
using TrueSuite.AUTH;
using TrueSuite.ENRL;
using TrueSuite.EDS;
using TrueSuite.FPR;
using TrueSuite.WDS;
using TrueSuite.TBAUtilities;
using TrueSuite.SharedResources;

namespace TrueSuite.FPR
{
    /* The ManageUsers class supports the Administration UI,
     * which allows Windows administrative users to:
     * view/select all non-administrative (TrueSuite) users, and then
     * - delete all, or some, of the selected users IDs
     * - import more users IDs from a prior export of ID information
     * - export the selected user ID information to a file
     */
    public partial class ManageUsers : System.Windows.Controls.UserControl
    {
        /* Members variables */
        private ManageUser m_objManageuser;

        private Logger m_objLogger;
        public ApplicationShell shell;
        private static string m_UserGroup;
        private bool m_PasswordStatus;
        private string m_strCorrectPassword = "";
        private bool m_bverifyuser;

        /* ManageUsers() constructor is called when MAO UI loaded & initializes it:
         * - sets UI control ToolTips & MUI label strings
         * - connects event handlers for when MAO UI is loaded & unloaded
         */
        public ManageUsers()
        {
            InitializeComponent();

            // set MUI & UI strings
            try
            {
                // Failures while loading strings are swallowed so the control still constructs,
                // possibly with unlabelled parts.
                ProjectGlobal.LoadStrings(LayoutRoot);
                Mui.SetString(m_ManageUersManageUsers, 284);
                this.dataGrid1.Columns[0].Title = Mui.GetString(472);
                this.dataGrid1.Columns[1].Title = Mui.GetString(180);
                this.dataGrid1.Columns[2].Title = Mui.GetString(214);
                Mui.SetString(m_ManageUersImportUsers, 246);
                Mui.SetString(m_ManageUersExportSelectedUsers, 195);
                Mui.SetString(m_ManageUersDeleteSelectedUsers, 172);

                Mui.SetString(m_ManageUersManageUsersFingers, 285);
                this.dataGrid2.Columns[0].Title = Mui.GetString(472);
                this.dataGrid2.Columns[1].Title = Mui.GetString(180);
                this.dataGrid2.Columns[2].Title = Mui.GetString(215);
                this.dataGrid2.Columns[3].Title = Mui.GetString(215);
                Mui.SetString(button1, 170);

                m_ManageUersImportUsers.ToolTip = Mui.GetString(601);
                m_ManageUersExportSelectedUsers.ToolTip = Mui.GetString(602);
            }
            catch (Exception) {}

            #region logger init block
            // logger set-up block
            m_objManageuser = new ManageUser();     // just a member variable
            try
            {
                m_objLogger = LogManager.GetLogger(ApplicationController.Current.LoggerFilename);
                m_objLogger.Info("Creating manage users");

                // sets the right group for delete button
                CLoginUserUtilities luser = new CLoginUserUtilities();
                // m_UserGroup is static, so it is shared by all instances and holds the group read
                // by the most recent constructor.
                m_UserGroup = luser.GetCurrentUserGroup();
            }
            catch (Exception)
            {
                // A null logger is why every log call in this class is null-checked.
                m_objLogger = null;
            }
            #endregion

            // associate event handlers with Loaded and Unloaded events
            Loaded   += (d, e) => ManageUsersLoaded();
            // Loaded and Unloaded can fire more than once, and the handlers pair subscribing and
            // unsubscribing to match.
            Unloaded += (d, e) => ManageUsersUnloaded();
        }


        /* ManageUsersLoaded() handles Loaded event on MAO UI:
         * - garbage collector force run
         * - add event handler to manager fire when MAO UI is loaded
         * - MAO user ID & finger data grids updated
         */
        private void ManageUsersLoaded()
        {
            try
            {
                // Forces a full collection each time the screen is shown, before the grids are
                // reloaded.
                System.GC.Collect();

                // tell us when there is an insert/delete/update
                m_objManageuser.eventManageUserUpdate += new RefreshDataDelegate(m_objManageUser_eventManageUserUpdate);

                ObjectDataProvider ObjAllEnrolledUser = (ObjectDataProvider)this.FindResource("lstAllEnrolledUser");
                ObjAllEnrolledUser.Refresh();

                ObjectDataProvider ObjAllEnrolledUserInfo = (ObjectDataProvider)this.FindResource("lstAllEnrolledUserInfo");
                ObjAllEnrolledUserInfo.Refresh();
            }
            catch (Exception obe)
            { 
                if (m_objLogger != null)
                    m_objLogger.Error(obe.Message);
            }
        }

        /* ManageUsersUnloaded() handles Unloaded event on MAO UI:
         * - removes event handler to manager firing when MAO UI is unloaded
         * - also runs garbage collector
         */
        private void ManageUsersUnloaded()
        {
            try
            {
                // A new delegate instance still unsubscribes the earlier one, because delegate
                // equality compares target and method, not instance.
                m_objManageuser.eventManageUserUpdate -= new RefreshDataDelegate(m_objManageUser_eventManageUserUpdate);
                System.GC.Collect();
            }
            catch (Exception)
            {
            }
        }

        /* m_objManageUser_eventManageUserUpdate() handles manager firing events when
         * an insert/delete/update occurs:
         * - the window MAO UI data grids are updated
         */
        void m_objManageUser_eventManageUserUpdate()
        {
            // refresh the user ID data grids
            if (m_objLogger != null)
                m_objLogger.Trace("enter m_objManageUser_eventManageUserUpdate()");

            ObjectDataProvider ObjAllEnrolledUser = (ObjectDataProvider)this.FindResource("lstAllEnrolledUser");
            ObjAllEnrolledUser.Refresh();

            ObjectDataProvider ObjAllEnrolledUserInfo = (ObjectDataProvider)this.FindResource("lstAllEnrolledUserInfo");
            ObjAllEnrolledUserInfo.Refresh();
        }

        /* DeleteUserData() method deletes the selected user's data,
         * including all of their finger enrollment data
         */
        public void DeleteUserData(string m_strUserName, string m_strDomainName)
        {
            // Website logon data is cleaned before the enrollment record is deleted, while the
            // user and domain still identify an enrolled user.
            CWebsiteLogOnDatastore.GetInstance().CleanUpUser(m_strUserName, m_strDomainName);
            CEnrollmentModule.GetInstance().DeleteEnrolledUser(m_strUserName, m_strDomainName);
        }

        /* DeleteOneFinger() method deletes one finger if more than one enrolled, or
         * a User ID and all other finger enrollments if only one was enrolled
         */
        public void DeleteOneFinger(string m_strUserName, string m_strDomainName, eFingerType fingerIndex)
        {
            try
            {
                // With no sensor connected, nothing is deleted and no message is shown.
                if (!CEnrollmentModule.GetInstance().IsSensorConnected()) return;

                int[] tmpFingerIDs;
                int tmpEnrolledFingerCount = CEnrollmentModule.GetInstance().GetEnrolledFingerIDs(
                                                   m_strUserName, m_strDomainName, out tmpFingerIDs);
                // Removing the only enrolled finger would leave an empty ID, so the whole user is
                // deleted instead.
                if (1 == tmpEnrolledFingerCount) // last one enrolled: delete whole User ID
                {
                    // Deletes only when the selected finger is the one enrolled; any other index
                    // for a one-finger user does nothing.
                    if (tmpFingerIDs[0] == (int)fingerIndex)
                    {
                        TrueSuiteMessageBox CnfMsgBox = new TrueSuiteMessageBox();
                        // The confirmation appears only when a finger deletion would remove the
                        // whole user; deleting one of several fingers asks nothing.
                        if (CnfMsgBox.ShowMyDialog(Mui.GetString(439), InfoBoxButtons.YesNo) == true) // Are you Sure?
                        {
                            DeleteUserData(m_strUserName, m_strDomainName);

                            if (m_objLogger != null)
                                m_objLogger.Trace("Selected finger removed successfully");
                        }
                    }
                }
                else // delete single finger for user with multiple enrolled so keep User ID
                {
                    CEnrollmentModule.GetInstance().DeleteEnrolledFinger(m_strUserName,
                                                                         m_strDomainName, (int)fingerIndex);

                    if (m_objLogger != null)
                        m_objLogger.Trace("Selected finger removed successfully");
                }
            }
            catch (Exception obe)
            {
                if (m_objLogger != null)
                    m_objLogger.Error(obe.Message);
            }
        }

        /* DeleteSelectFinger() method deletes one finger if more than one enrolled, or
         * the User ID and its enrollment data if only that finger was enrolled
         */
        public void DeleteSelectFinger(string m_strUserName, string m_strDomainName, eFingerType fingerIndex)
        {
            try
            {
                if (!CEnrollmentModule.GetInstance().IsSensorConnected()) return;

                int[] tmpFingerIDs;
                int tmpEnrolledFingerCount = CEnrollmentModule.GetInstance().GetEnrolledFingerIDs(
                                                   m_strUserName, m_strDomainName, out tmpFingerIDs);
                // Same rule as DeleteOneFinger but without a prompt, because btnOkClick has
                // already asked for confirmation.
                if (1 == tmpEnrolledFingerCount) // last one enrolled: delete whole User ID
                {
                    if (tmpFingerIDs[0] == (int)fingerIndex)
                    {
                        DeleteUserData(m_strUserName, m_strDomainName);

                        if (m_objLogger != null)
                            m_objLogger.Trace("Selected finger removed successfully");
                    }
                }
                else // delete single finger for user with multiple enrolled so keep User ID
                {
                    CEnrollmentModule.GetInstance().DeleteEnrolledFinger(m_strUserName,
                                                                         m_strDomainName, (int)fingerIndex);

                    if (m_objLogger != null)
                        m_objLogger.Trace("Selected finger removed successfully");
                }
            }
            catch (Exception obe)
            {
                if (m_objLogger != null)
                    m_objLogger.Error(obe.Message);
            }
        }

        /* DeleteAllUserData() method deletes the data of all users,
         * including all of their finger enrollment data
         */
        public void DeleteAllUserData()
        {
            CWebsiteLogOnDatastore.GetInstance().CleanUpAllUser();
            CEnrollmentModule.GetInstance().DeleteAllEnrolledUser();
        }

        /* btnDeleteSelectUsers_Click() handles event when user clicks the right
         * side button labeled "Delete Selected Users":
         * - an Administrator with all users selected deletes all User IDs & finger data
         * - otherwise the selected User IDs & finger data are deleted
         * - then it navigates the UI
         */
        private void btnDeleteSelectUsers_Click(object sender, RoutedEventArgs e)
        {
            if (!CEnrollmentModule.GetInstance().IsSensorConnected()) return;

            IList<object> items = null;
            items = (IList<Object>)dataGrid1.SelectedItems;
            if (items != null)
            {
                // Selecting every row deletes all data only for the "Administrator" group; other
                // users with every row selected fall through to per-user deletion.
                if (items.Count == ManageUser.m_lstManageUserData.Count && m_UserGroup == "Administrator") // all selected, all users
                {
                    if (m_objLogger != null)
                        m_objLogger.Trace("delete all user");

                    TrueSuiteMessageBox CnfMsgBox = new TrueSuiteMessageBox();
                    if (CnfMsgBox.ShowMyDialog(Mui.GetString(439), InfoBoxButtons.YesNo) == true) // Are you Sure?
                    {
                        // DeleteAllUserData clears every user's data, not only the selected rows.
                        DeleteAllUserData();   // admin deletes all, not just own
                        m_objManageUser_eventManageUserUpdate();
                    }

                    // Navigation back to Administration happens whether the answer was Yes or No.
                    ApplicationController.Current.EnrolledUser = false;
                    //or true based on run time checking
                    ApplicationController.Current.NavigateToTrueSuiteManager(APPLICATION_WINDOWS.ADMINISTRATION);
                    return;
                }

                TrueSuiteMessageBox ConfirmMsgBox = new TrueSuiteMessageBox();
                if (ConfirmMsgBox.ShowMyDialog(Mui.GetString(439), InfoBoxButtons.YesNo) == true) // Are you Sure?
                {
                    // run through the list and delete each UserID that is selected
                    foreach (ManageUserData manageuser in items)
                    {
                        DeleteUserData(manageuser.UserName, manageuser.DomainName);
                    }

                    m_objManageUser_eventManageUserUpdate();

                    // GetFingerCount checks only the session user, so navigation follows only when
                    // that user's own enrollment is gone.
                    if (GetFingerCount() == 0)    // last user ID enrolled is gone
                    {
                        // go to Admin UI
                        ApplicationController.Current.EnrolledUser = false;
                        //or true based on run time checking
                        ApplicationController.Current.NavigateToTrueSuiteManager(APPLICATION_WINDOWS.ADMINISTRATION);
                    }
                }
            }
        }

        /* GetFingerCount() method finds out how many fingers are enrolled for current User ID
         */
        public int GetFingerCount()
        {
            // Counts fingers for the signed-in Windows user, not for any selected row.
            int[] tmpFingerIDs;
            int count = 0;
            count = CEnrollmentModule.GetInstance().GetEnrolledFingerIDs(
                                  Environment.UserName, Environment.UserDomainName, out tmpFingerIDs);
            return count;
        }

        /* FingerTypeToIndex() method gets the finger index for a finger name
         */
        private eFingerType FingerTypeToIndex(string objeFingerType)
        {
            // Any name not listed, and "Select All Fingers", both give 0.
            eFingerType indexID = 0;

            switch(objeFingerType)
            { 
                case "Select All Fingers":  indexID = (eFingerType)0; break;
                case "Left Thumb":          indexID = (eFingerType)1; break;
                case "Left Index":          indexID = (eFingerType)2; break;
                case "Left Middle":         indexID = (eFingerType)3; break;
                case "Left Ring":           indexID = (eFingerType)4; break;
                case "Left Pinkie":         indexID = (eFingerType)5; break;
                case "Right Thumb":         indexID = (eFingerType)6; break;
                case "Right Index":         indexID = (eFingerType)7; break;
                case "Right Middle":        indexID = (eFingerType)8; break;
                case "Right Ring":          indexID = (eFingerType)9; break;
                case "Right Pinkie":        indexID = (eFingerType)10; break;
            }

            return indexID;
        }

        /* btnOkClick() handles click event on "OK" button at the bottom of the 
         * right-hand data grid, where the fingers are listed:
         * - show a warning dialog
         * - if user chooses to proceed, delete selected finger(s), User ID's finger(s)
         * - or the User ID
         */
        private void btnOkClick(object sender, RoutedEventArgs e)
        {
            IList<object> items = null;
            items = (IList<Object>)dataGrid2.SelectedItems;
            if (items != null)
            {
                // Compares the selected finger rows with all finger rows in
                // ManageUser.m_lstUserData.
                if (items.Count == ManageUser.m_lstUserData.Count) // all selected
                {
                    TrueSuiteMessageBox CnfMsgBox = new TrueSuiteMessageBox();
                    if (CnfMsgBox.ShowMyDialog(Mui.GetString(439), InfoBoxButtons.YesNo) == true) // Are you Sure?
                    {
                        // Only the "Administrator" group clears every user; anyone else with every
                        // finger row selected deletes only their own session user ID.
                        if (m_UserGroup == "Administrator") // all users
                        {
                            DeleteAllUserData();
                        }
                        else
                        {
                            DeleteUserData(Environment.UserName, Environment.UserDomainName);
                        }

                        m_objManageUser_eventManageUserUpdate();
                    }

                    // Navigation back to Administration happens whether or not the deletion was
                    // confirmed.
                    ApplicationController.Current.EnrolledUser = false;
                    //or true based on run time checking
                    ApplicationController.Current.NavigateToTrueSuiteManager(APPLICATION_WINDOWS.ADMINISTRATION);
                    return;
                }
                else
                {
                    if (m_objLogger != null)
                        m_objLogger.Trace("delete some finger");

                    // Groups the selected finger rows by user and domain, with FingerCount holding
                    // how many of that user's fingers are selected.
                    List<ManageUserData> deleteuser = new List<ManageUserData>();
                    ManageUserData user = new ManageUserData();
                    bool db_found = false;

                    foreach (UserData userinfo in items)
                    {
                        db_found = false;
                        if (deleteuser == null)
                        {
                            user.UserName = userinfo.UserName;
                            user.DomainName = userinfo.DomainName;
                            user.FingerCount = 1;
                            deleteuser.Add(user);
                        }
                        else
                        {
                            foreach (ManageUserData userdata in deleteuser)
                            {
                                if (userdata.UserName == userinfo.UserName &&
                                    userdata.DomainName == userinfo.DomainName)
                                {
                                    db_found = true;
                                    // A second selected finger for the same user increments that
                                    // user's count instead of adding a new entry.
                                    userdata.FingerCount = userdata.FingerCount + 1;
                                    break;
                                }
                            }

                            if (!db_found)
                            {
                                user = new ManageUserData();
                                user.UserName = userinfo.UserName;
                                user.DomainName = userinfo.DomainName;
                                user.FingerCount = 1;
                                deleteuser.Add(user);
                            }
                        }
                    }

                    if (m_objLogger != null)
                        m_objLogger.Trace("delete user count = " + deleteuser.Count);

                    db_found = false;

                    if (m_objLogger != null)
                        m_objLogger.Trace("ManageUser.m_lstManageUserData user count = " + ManageUser.m_lstManageUserData.Count);

                    // Sets db_found when any grouped selection count equals some listed user's
                    // FingerCount. Users are matched by count only, not by name. Two selected
                    // fingers match any listed user who has two enrolled.
                    foreach (ManageUserData userdata in deleteuser)
                    {
                        foreach (ManageUserData manageuser in ManageUser.m_lstManageUserData)
                        {
                            if (userdata.FingerCount == manageuser.FingerCount)
                            {
                                db_found = true;
                                break;
                            }
                        }
                    }

                    if (m_objLogger != null)
                        m_objLogger.Trace("db_found = " + db_found);

                    // On a match, one confirmation covers the whole batch and DeleteSelectFinger
                    // deletes without further prompts.
                    if (db_found == true)
                    {
                        TrueSuiteMessageBox CnfMsgBox = new TrueSuiteMessageBox();
                        if (CnfMsgBox.ShowMyDialog(Mui.GetString(439), InfoBoxButtons.YesNo) == true) // Are you Sure?
                        {
                            foreach (UserData userinfo in items)
                            {
                                DeleteSelectFinger(userinfo.UserName, userinfo.DomainName, userinfo.FingerIndex);
                            }

                            m_objManageUser_eventManageUserUpdate();

                            // The return to Administration depends only on the session user's
                            // remaining fingers.
                            if (GetFingerCount() == 0)
                            {
                                // go to Admin UI
                                ApplicationController.Current.EnrolledUser = false;
                                //or true based on run time checking
                                ApplicationController.Current.NavigateToTrueSuiteManager(APPLICATION_WINDOWS.ADMINISTRATION);
                            }
                        }
                    }
                    else
                    {
                        // With no match, DeleteOneFinger deletes each finger and prompts only when
                        // a finger is its user's last one.
                        foreach (UserData userinfo in items)
                        {
                            DeleteOneFinger(userinfo.UserName, userinfo.DomainName, userinfo.FingerIndex);
                        }

                        m_objManageUser_eventManageUserUpdate();

                        if (GetFingerCount() == 0)
                        {
                            // go to Admin UI
                            ApplicationController.Current.EnrolledUser = false;
                            //or true based on run time checking
                            ApplicationController.Current.NavigateToTrueSuiteManager(APPLICATION_WINDOWS.ADMINISTRATION);
                        }
                    }
                }
            }
        }

        /* btnImportSelectUsers_Click() handles click event on "Import Users" button
         * in main left hand panel of MAO UI:
         * - gives user a file selection dialog box
         * - asks for password for decrypting imported user ID & finger data
         * - if passes, imports User ID & finger data from the file
         */
        private void btnImportSelectUsers_Click(object sender, RoutedEventArgs e)
        {
          int status = 0;
            try
            {
                OpenFileDialog openfiledlg = new OpenFileDialog();
                openfiledlg.Filter = "TSD files(*.tsd)|*.tsd|All files (*.*)|*.*";
                openfiledlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                openfiledlg.AddExtension = true;
                openfiledlg.DefaultExt = ".tsd";
                
                Form frm = new System.Windows.Forms.Form();
                //To parent the Native dialog
                shell.m_ParentWindow = frm;

                if (openfiledlg.ShowDialog(frm) == DialogResult.OK)
                {
                    Passphrase enterpassword = new Passphrase(false);
                    enterpassword.PasswordEvent += new PasswordDelegate(PasswordEventHandler);
                    enterpassword.ShowDialog();

                    if (m_PasswordStatus == false)
                    {
                        shell.m_ParentWindow = null;
                        frm.Dispose();
                        return;
                    }

                    // Result codes handled below: 2 means invalid file format, 1 and 6 mean
                    // success with different messages, and any other value is a general error.
                    status = CProfileManagement.GetInstance().ImportAllUserProfile(m_strCorrectPassword, openfiledlg.FileName);

                    if (status == 2) // invalid format
                    {
                        TrueSuiteMessageBox Window = new TrueSuiteMessageBox();
                        Window.ShowMyDialog(Mui.GetString(509), InfoBoxButtons.OK);
                        Window.Close();
                    }
                    else if (status == 1)
                    {
                        // After a successful import, touch-to-launch status is set to 1 for the
                        // signed-in session user, not for the imported users.
                        CEnrollmentDatastore.GetInstance().SetTouchToLaunchStatus(
                            Environment.UserName, Environment.UserDomainName, 1);
                        TrueSuiteMessageBox Window = new TrueSuiteMessageBox(Mui.GetString(395), InfoBoxButtons.YesNo);
                        Window.ShowMyDialog(Mui.GetString(521), InfoBoxButtons.OK);
                        Window.Close();
                    }
                    else if (status == 6)
                    {
                        CEnrollmentDatastore.GetInstance().SetTouchToLaunchStatus(
                            Environment.UserName, Environment.UserDomainName, 1);
                        TrueSuiteMessageBox Window = new TrueSuiteMessageBox(Mui.GetString(395), InfoBoxButtons.YesNo);
                        Window.ShowMyDialog(Mui.GetString(520), InfoBoxButtons.OK);
                        Window.Close();
                    }
                    else // general error
                    {
                        TrueSuiteMessageBox Window = new TrueSuiteMessageBox();
                        Window.ShowMyDialog(Mui.GetString(240), InfoBoxButtons.OK);
                        Window.Close();
                    }
                }

                shell.m_ParentWindow = null;
                frm.Dispose();

                // Refreshes the grids even when the file dialog was cancelled.
                m_objManageUser_eventManageUserUpdate();
            }
            catch (Exception obe)
            {
                if (m_objLogger != null)
                    m_objLogger.Error(obe.Message);
            }
        }

        /* btnExportSelectUsers_Click() handles click event on "Export Users" button
         * of main left hand panel of MAO UI:
         * - asks for password for encrypting exported User ID & finger data
         * - gives user a file save dialog box
         * - exports User ID & finger data to the file
         */
        private void btnExportSelectUsers_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IList<object> items = null;
                items = (IList<Object>)dataGrid1.SelectedItems;
                if (items != null && items.Count > 0)
                {
                    // Export always requires a fingerprint match for the session user, whichever
                    // profiles are selected.
                    VerifyCurrentSessionUser();
                    if (m_bverifyuser == false)
                        return;

                    Passphrase enterpassword = new Passphrase(true);
                    enterpassword.PasswordEvent += new PasswordDelegate(PasswordEventHandler);
                    enterpassword.ShowDialog();

                    // m_PasswordStatus and m_strCorrectPassword are set only through
                    // PasswordEventHandler while the Passphrase dialog is open.
                    if (m_PasswordStatus == false) return;

                    string name = null;

                    // Exports every profile only when more than one user is selected and the
                    // selection covers the whole list; one user, or a partial selection, takes the
                    // per-user path below.
                    if (items.Count > 1 && items.Count == ManageUser.m_lstManageUserData.Count)
                    {
                        SaveFileDialog openfiledlg = new SaveFileDialog();
                        openfiledlg.Filter = "TSD files(*.tsd)|*.tsd";

                        openfiledlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        openfiledlg.AddExtension = true;
                        openfiledlg.DefaultExt = ".tsd";

                        if (dataGrid1.Items.Count == 1)
                        {
                            name = ((ManageUserData)dataGrid1.Items[0]).UserName;
                        }
                        else
                        {
                            name = "alluser";
                        }

                        // The suggested name is name@domain with the domain lowercased, so
                        // "alluser" on domain "CORP" gives "alluser@corp", and AddExtension
                        // appends ".tsd".
                        openfiledlg.FileName = name + "@" + Environment.UserDomainName.ToLower();

                        // A hidden WinForms Form owns the native file dialog, and
                        // shell.m_ParentWindow points to it while the dialog is open.
                        Form frm = new System.Windows.Forms.Form();

                        //To parent the Native dialog
                        shell.m_ParentWindow = frm;

                        if (openfiledlg.ShowDialog(frm) == DialogResult.OK)
                        {
                            if (CProfileManagement.GetInstance().ExportAllUserProfile(m_strCorrectPassword, openfiledlg.FileName) == true)
                            {
                                ApplicationController.LogAuditTrail("btnExportSelectUsers_Click confidential");
                                if (m_objLogger != null)
                                    m_objLogger.Trace("file name " + openfiledlg.FileName);
                                TrueSuiteMessageBox Window = new TrueSuiteMessageBox(Mui.GetString(395), InfoBoxButtons.YesNo);
                                Window.ShowMyDialog(Mui.GetString(519), InfoBoxButtons.OK);
                                Window.Close();
                            }
                            else
                            {
                                TrueSuiteMessageBox Window = new TrueSuiteMessageBox();
                                Window.ShowMyDialog(Mui.GetString(326), InfoBoxButtons.OK);
                                Window.Close();
                            }
                        }
                        // Cleared after the dialog so the shell no longer treats the throwaway
                        // form as its parent.
                        shell.m_ParentWindow = null;
                        frm.Dispose();
                    }
                    else
                    {
                        SaveFileDialog openfiledlg = new SaveFileDialog();
                        openfiledlg.Filter = "TSD files(*.tsd)|*.tsd";
                        openfiledlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        openfiledlg.AddExtension = true;
                        openfiledlg.DefaultExt = ".tsd";

                        if (items.Count == 1)
                        {
                            // A single selected user names the file after that user; several give
                            // "MultiUser".
                            name = ((ManageUserData)items[0]).UserName;
                        }
                        else
                        {
                            name = "MultiUser";
                        }

                        openfiledlg.FileName = name + "@" + Environment.UserDomainName.ToLower();

                        Form frm = new System.Windows.Forms.Form();
                        //To parent the Native dialog
                        List<EDSUser> lstselect_users = new List<EDSUser>();
                        shell.m_ParentWindow = frm;

                        if (openfiledlg.ShowDialog(frm) == DialogResult.OK)
                        {
                            foreach (ManageUserData manageuser in items)
                            {
                                EDSUser user = null;
                                // Profiles are looked up only after the user confirms the save
                                // dialog, so cancelling reads nothing from the datastore.
                                CEnrollmentDatastore.GetInstance().GetUser(manageuser.UserName, manageuser.DomainName, ref user);

                                lstselect_users.Add(user);

                                ApplicationController.LogAuditTrail("btnExportSelectUsers_Click confidential: non admin");
                                if (m_objLogger != null)
                                    m_objLogger.Trace("add user" + manageuser.UserName);
                            }
                        }
                        else
                        {
                            shell.m_ParentWindow = null;
                            frm.Dispose();
                            return;
                        }

                        //choose export file
                        {
                            // Runs only when the save dialog returned OK, because the cancel
                            // branch returns before this block.
                            if (CProfileManagement.GetInstance().ExportSelectUserProfile(m_strCorrectPassword,
                                                                openfiledlg.FileName, lstselect_users) == true)
                            {
                                TrueSuiteMessageBox Window = new TrueSuiteMessageBox(Mui.GetString(395), InfoBoxButtons.YesNo);
                                Window.ShowMyDialog(Mui.GetString(519), InfoBoxButtons.OK);
                                Window.Close();
                                m_objManageUser_eventManageUserUpdate();
                            }
                            else
                            {
                                TrueSuiteMessageBox Window = new TrueSuiteMessageBox();
                                Window.ShowMyDialog(Mui.GetString(326), InfoBoxButtons.OK);
                                Window.Close();
                            }
                        }

                        shell.m_ParentWindow = null;
                        frm.Dispose();
                    }
                }
            }
            catch (Exception obe)
            {
                if (m_objLogger != null)
                    m_objLogger.Error(obe.Message);
            }
        }



        /* PasswordEventHandler() handles the password dialog event:
         * - when export (encode) or import (decode) user info is selected
         */
        private void PasswordEventHandler(bool status, string password)
        {
            m_PasswordStatus = status;
            // Kept in a member so the import or export call that follows the dialog can use it as
            // the file password.
            m_strCorrectPassword = password;
        }


        /* VerifyCurrentSessionUser() method:
         * verifies the current session user before Export
         */
        protected void VerifyCurrentSessionUser()
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering VerifyCurrentSessionUser");

            // Reset first so an earlier successful verification cannot carry over into this
            // export.
            m_bverifyuser = false;

            CAuthenticationModule.GetInstance().VerificationUpdateForFPR += new VerificationForFPRDelegate(VerificationUpdateForFPR);
            // The caller reads m_bverifyuser as soon as this returns, so only a callback raised
            // before VerifyUserForFPR returns can allow the export.
            CAuthenticationModule.GetInstance().VerifyUserForFPR(Environment.UserName, Environment.UserDomainName);

            if (m_objLogger != null)
                m_objLogger.Trace("Exiting VerifyCurrentSessionUser");
        }

        /* VerificationUpdateForFPR() match callback:
         * - when profile export (encode) to file is selected by admin user
         */
        private void VerificationUpdateForFPR(int intAuthenticationCode)
        {
            // Unsubscribes before acting, so each VerifyCurrentSessionUser call handles exactly
            // one verification result; the next call subscribes again.
            CAuthenticationModule.GetInstance().VerificationUpdateForFPR -= new VerificationForFPRDelegate(VerificationUpdateForFPR);

            // Only code 1 counts as a match; every other code leaves m_bverifyuser false and
            // export stops.
            switch (intAuthenticationCode)
            {
                case 1:
                    if (m_objLogger != null)
                        m_objLogger.Trace("User verified");
                    m_bverifyuser = true;
                    break;

                default:
                    break;
            }
        }

  }
}
