using System;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.Generic;
using System.Windows.Media;
using System.Net;

using Xceed.Wpf.DataGrid;
using System.Net.NetworkInformation;

using TrueSuite.AUTH;

using TrueSuite.Icons;

using TrueSuite.TBAUtilities;
using SharedResources = TrueSuite.SharedResources;

using OAEDomain = TrueSuite.OAE.Domain;
using OAEStub = TrueSuite.OAE.Stub;
using System.Windows.Threading;

using NLog;

namespace TrueSuite.FPR
{
    /// <summary>
    /// Interaction logic for QuickLaunchControl.xaml
    /// </summary>

    public partial class QuickLaunchControl
    {
        #region Variants
        #region IDE Variants

        #endregion IDE Variants

        #region Other Module Variants
        /// <summary>
        /// Stays null when LogManager.GetLogger throws in the constructor; every log call in this
        /// class tests it first, so a logging failure never stops the page.
        /// </summary>
        private Logger m_objLogger = null;
        #endregion
        #region local variants
        /// <summary>
        /// Set true at the end of QuickLaunchControl_Loaded and false at the end of
        /// QuickLaunchControl_UnLoaded. Repeated Loaded events without an Unloaded in between
        /// therefore skip the subscriptions and redraw, and an Unloaded without a recorded load
        /// does nothing.
        /// </summary>
        public bool b_QuickLaunchLoad;
        

        /// <summary>
        /// Not assigned in this class; the two file-dialog handlers write its m_ParentWindow, so
        /// whoever creates the control has to set it before the Browse or Favorites button is used.
        /// </summary>
        public ApplicationShell shell;
        /// <summary>
        /// Session user name, filled once by GetSessionUser in the constructor and passed with
        /// m_strDomainName to every QuickLaunchModule and InitialSetup call; a later change of
        /// session user is not picked up by this instance.
        /// </summary>
        string m_strUserName = "";
        /// <summary>
        /// Domain of the session user, filled in the same GetSessionUser call; the user and domain
        /// pair together selects the per-user store.
        /// </summary>
        string m_strDomainName = "";

        /// <summary>
        /// URL taken from the .url file chosen with the Favorites button; m_btnImport_Click turns
        /// it into one website icon and then sets it to null, so one pick is imported at most once.
        /// </summary>
        string m_strFavorites = "";
        /// <summary>
        /// Tooltip for the favorites icon: the chosen file's name without its ".url" ending, or
        /// empty when that can't be derived.
        /// </summary>
        string m_strFavoritesTooltip = string.Empty;
        /// <summary>
        /// Used only to call GetRegisteredWebSites; the websites themselves are read back through
        /// the static WebsiteLogon.m_lstRegisteredWebsites, so every instance sees the same list.
        /// </summary>
        WebsiteLogon m_objWebsitelogon = new WebsiteLogon();
        /// <summary>
        /// Grid item under the last right-click, set by CellContextMenuOpening and used, then
        /// cleared, by MenuItem_Click; the context menu opening must come before the menu click for
        /// a delete to reach the right icon.
        /// </summary>
        private QLImageForDG currenItem;
        /// <summary>
        /// The name of a finger's context-menu item, by finger value (1 left thumb .. 10 right pinkie),
        /// as QLDataItemClicked switches on it.
        /// </summary>
        internal static readonly string[] m_strFingerMenuNames = { "", "FINGER_LEFT_THUMB", "FINGER_LEFT_INDEX", "FINGER_LEFT_MIDDLE", "FINGER_LEFT_RING", "FINGER_LEFT_PINKIE",
            "FINGER_RIGHT_THUMB", "FINGER_RIGHT_INDEX", "FINGER_RIGHT_MIDDLE", "FINGER_RIGHT_RING", "FINGER_RIGHT_PINKIE" };
        #endregion local variants

        #region Constants
        #endregion Constants

        #endregion Variants

        #region Delegates

        /// <summary>
        /// Matches DoUpdateUI so it can be handed to Dispatcher.BeginInvoke with the finger list
        /// name as its one argument.
        /// </summary>
        private delegate void UpdateUI(string strFingerName);
       
        #endregion Delegates

        #region Methods
        #region Local Methods
        /// <summary>
        /// Redraws after a drag-and-drop change: hides the placeholder of the named finger list,
        /// then reads all of the user's launch data and rebuilds all ten lists. When the read
        /// yields a list, SetIconForEnrollFinger resets every placeholder and decides again from
        /// the data, so the hide only lasts when the read returns null.
        /// </summary>
        private void DoUpdateUI(String strFingerName)
        {

            // Holds this instance's monitor for the whole redraw so it can't interleave with
            // another caller that locks the same object.
            lock (this)
            {
                // Names other than BtnFinger1 to BtnFinger10 match no case and go straight to the
                // reload.
                switch (strFingerName)
                {
                    case "BtnFinger1":
                        if (Finger1.Visibility == Visibility.Visible)
                        {
                            Finger1.Visibility = Visibility.Hidden;
                        }
                        break;
                    case "BtnFinger2":
                        if (Finger2.Visibility == Visibility.Visible)
                        {
                            Finger2.Visibility = Visibility.Hidden;
                        }
                        break;
                    case "BtnFinger3":
                        if (Finger3.Visibility == Visibility.Visible)
                        {
                            Finger3.Visibility = Visibility.Hidden;
                        }
                        break;
                    case "BtnFinger4":
                        if (Finger4.Visibility == Visibility.Visible)
                        {
                            Finger4.Visibility = Visibility.Hidden;
                        }
                        break;
                    case "BtnFinger5":
                        if (Finger5.Visibility == Visibility.Visible)
                        {
                            Finger5.Visibility = Visibility.Hidden;
                        }
                        break;
                    case "BtnFinger6":
                        if (Finger6.Visibility == Visibility.Visible)
                        {
                            Finger6.Visibility = Visibility.Hidden;
                        }
                        break;
                    case "BtnFinger7":
                        if (Finger7.Visibility == Visibility.Visible)
                        {
                            Finger7.Visibility = Visibility.Hidden;
                        }
                        break;
                    case "BtnFinger8":
                        if (Finger8.Visibility == Visibility.Visible)
                        {
                            Finger8.Visibility = Visibility.Hidden;
                        }
                        break;
                    case "BtnFinger9":
                        if (Finger9.Visibility == Visibility.Visible)
                        {
                            Finger9.Visibility = Visibility.Hidden;
                        }
                        break;
                    case "BtnFinger10":
                        if (Finger10.Visibility == Visibility.Visible)
                        {
                            Finger10.Visibility = Visibility.Hidden;
                        }
                        break;
                }

                // The overload without a finger type returns the entries of all fingers; a null
                // list leaves the finger lists exactly as they are.
                List<QLData> lstQLData = null;
                QuickLaunchModule.GetInstance().GetQLDataForUser(m_strUserName, m_strDomainName, ref lstQLData);
                if (lstQLData != null)
                {
                    SetIconForEnrollFinger(lstQLData);
                }
            }
            
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public QuickLaunchControl()
        {
            // Must run first: it creates the named elements (the grids, the combo box, the finger
            // lists and placeholders) that the rest of the constructor and every handler use.
            InitializeComponent();

            // A failure to get the logger is not fatal; m_objLogger stays null and all logging is
            // skipped.
            try
            {
                m_objLogger = LogManager.GetLogger("TrueSuite.FPR.log");
            }
            catch (Exception) { m_objLogger = null; }

            CLoginUserUtilities objCLoginUserUtilities = new CLoginUserUtilities();
            // User and domain are read here once; every store call made later by this instance
            // uses these values.
            objCLoginUserUtilities.GetSessionUser(ref m_strUserName, ref m_strDomainName);
            // Starts unloaded so the first Loaded event performs the full setup.
            b_QuickLaunchLoad = false;
            // Index 0 is the website category in every switch on m_ComboBox.SelectedIndex in this
            // class; 1 is OEM and 2 is application.
            m_ComboBox.SelectedIndex = 0;
            // The category grids are drag sources (icon to finger) and drop targets (finger to grid).
            DragAndDrop.SetDragEnabled(m_3dgridForWeb, true);
            DragAndDrop.SetDragEnabled(m_3dgridForOEM, true);
            DragAndDrop.SetDragEnabled(m_3dgridForApp, true);
            DragAndDrop.SetDropEnabled(m_3dgridForWeb, true);
            DragAndDrop.SetDropEnabled(m_3dgridForOEM, true);
            DragAndDrop.SetDropEnabled(m_3dgridForApp, true);
            // Add Event Handler to Process Page Showen or Hidden Event
            this.Loaded += delegate { QuickLaunchControl_Loaded(); };
            // Anonymous delegates can't be detached later, so these two stay for the control's
            // life; repeated show and hide is balanced by b_QuickLaunchLoad rather than by
            // removing them.
            this.Unloaded += delegate { QuickLaunchControl_UnLoaded(); };
        }
        #endregion Constructors


        #region Event Handlers
        /// <summary>
        /// Runs the full setup only when b_QuickLaunchLoad is false: localized text, finger types,
        /// sensor subscription, enrollment highlight, pruning of launch data for fingers not
        /// enrolled, drawing of finger icons, SDK check, drag-and-drop subscriptions and a grid
        /// refresh, in that order. The toggle tooltip is refreshed on every call.
        /// </summary>
        public void QuickLaunchControl_Loaded()
        {
            if (!b_QuickLaunchLoad)
            {
                // Any exception ends the setup at that step without a message, yet the flag below
                // is still set, so the remaining steps are not retried until an unload and a new
                // load.
                try
                {
                    if (m_objLogger != null) m_objLogger.Trace("Enter QuickLaunchControl_Loaded()");

                    #region Set Tooltip
                    // Text lookups have their own try so a failing string id doesn't stop the rest
                    // of the setup.
                    try
                    {
                        BtnFinger1.ToolTip = Mui.GetString(258);
                        BtnFinger2.ToolTip = Mui.GetString(254);
                        BtnFinger3.ToolTip = Mui.GetString(255);
                        BtnFinger4.ToolTip = Mui.GetString(257);
                        BtnFinger5.ToolTip = Mui.GetString(256);
                        BtnFinger6.ToolTip = Mui.GetString(347);
                        BtnFinger7.ToolTip = Mui.GetString(343);
                        BtnFinger8.ToolTip = Mui.GetString(344);
                        BtnFinger9.ToolTip = Mui.GetString(346);
                        BtnFinger10.ToolTip = Mui.GetString(345);

                        // The three grid context menus and the finger icon menu item built in
                        // GetImageFromQLData all use this same string id as their header.
                        AppMenu.Header = Mui.GetString(562);
                        OEMMenu.Header = Mui.GetString(562);
                        WebSiteMenu.Header = Mui.GetString(562);


                        // Mui.SetString writes the string for the given id into the element;
                        // Mui.GetString returns it for use as a tooltip or header.
                        Mui.SetString(m_ItemForapp, 613);
                        Mui.SetString(m_ItemForOem, 611);
                        Mui.SetString(m_ItemForWeb, 615);
                        Mui.SetString(m_comboboxTip, 616);
                        Mui.SetString(m_btnImport, 617);

                        Mui.SetString(m_QLApp, 618);
                        Mui.SetString(m_QLAppTip, 620);


                        Mui.SetString(m_FavTip, 619);

                        Mui.SetString(m_chktip, 621);
                        Mui.SetString(m_tipforapp, 622);

                        Mui.SetString(m_TypeURL, 631);
                        m_TypeURL.ToolTip = Mui.GetString(610);
                        m_SiteUrl.ToolTip = Mui.GetString(610);

                        Mui.SetString(m_ImportbtnTip, 624);

                        Mui.SetString(m_TypeName, 632);
                        m_TypeName.ToolTip = Mui.GetString(609);
                        m_SiteName.ToolTip = Mui.GetString(609);

                        Mui.SetString(m_FeedText, 626);
                        Mui.SetString(m_FeedText1, 642);

                        Mui.SetString(m_FeedText2, 608);


                        Mui.SetString(m_AddItem, 625);

                        Mui.SetString(m_QLAddSite, 627);



                        Mui.SetString(m_chkWeblogon, 628);

                        Mui.SetString(m_qlImportWeb, 629);

                        Mui.SetString(m_btnFavorites, 630);

                        Mui.SetString(m_btnBrowser, 630);

                        // Assigns the same ten finger tooltips with the same ids as at the start
                        // of this block, so the end state is the same as after the first
                        // assignment.
                        BtnFinger1.ToolTip = Mui.GetString(258);
                        BtnFinger2.ToolTip = Mui.GetString(254);
                        BtnFinger3.ToolTip = Mui.GetString(255);
                        BtnFinger4.ToolTip = Mui.GetString(257);
                        BtnFinger5.ToolTip = Mui.GetString(256);
                        BtnFinger6.ToolTip = Mui.GetString(347);
                        BtnFinger7.ToolTip = Mui.GetString(343);
                        BtnFinger8.ToolTip = Mui.GetString(344);
                        BtnFinger9.ToolTip = Mui.GetString(346);
                        BtnFinger10.ToolTip = Mui.GetString(345);

                    }
                    catch (Exception) { }
                    #endregion Set Tooltip

                    // Tags each FingerControl with its finger type and empties all ten lists; it
                    // runs before the enrollment and icon steps, which fill them again.
                    SetFingerTypeProperty();

                    // Forces a full garbage collection before the sensor subscription; the unload
                    // does the same after unsubscribing.
                    System.GC.Collect();

                    // The unload removes this handler with a new delegate of the same method and
                    // target, which delegate equality treats as the one added here.
                    CAuthenticationModule.GetInstance().CheckSensorForFPR += new CheckSensorForFPRDelegate(HandControl_CheckSensorForFPR);
                    // Sensor events are turned on only after the handler is attached, so the first
                    // notification reaches it.
                    CAuthenticationModule.GetInstance().ListenSensorEvent(true);

                    #region Init Finger Enroll Statues

                    InitialSetup initSetup = new InitialSetup();
                    
                    int[] intArrEnrolledFinger;
                    int intEnrolledFingerCount = 0;

                    // IsEnrolledUser also reports the enrolled finger values and their count; its
                    // result is stored as the application-wide EnrolledUser flag.
                    ApplicationController.Current.EnrolledUser = initSetup.IsEnrolledUser(m_strUserName, m_strDomainName, out intArrEnrolledFinger, out intEnrolledFingerCount);

                    if (m_objLogger != null) m_objLogger.Trace("intEnrolledFingerCount = " + intEnrolledFingerCount);

                    // Clears every finger's enrolled state and drag and drop, then marks and
                    // enables only the fingers listed in the array.
                    HighlightFingerForEnrolledFinger(intArrEnrolledFinger, intEnrolledFingerCount);

                    #endregion Init Finger Enroll Statues

                    #region Init QLDB with QLData saved in WBF

                    // Asks the module to drop launch data for fingers that aren't enrolled before
                    // the data is read below, so the drawing reflects the pruned store.
                    RemoveNoEnrolledFingerQLData2QLIcon();

                    List<QLData> lstQLData = null;
                    // With a null result the lists stay empty, since SetFingerTypeProperty cleared
                    // them, and all placeholders stay visible as the highlight step left them.
                    QuickLaunchModule.GetInstance().GetQLDataForUser(m_strUserName, m_strDomainName, ref lstQLData);
                    
                    if (lstQLData != null)
                    {
                        SetIconForEnrollFinger(lstQLData);
                    }

                    #endregion Init QLDB with QLData saved in WBF

                    #region Check SDK Type
                    OAEStub.IOAEStub objoaestub = null;
                    objoaestub = OAEStub.COAEStub.GetInstance();
                    // With the BIOAPI11 SDK and an installation custom id of 0, the web-logon
                    // checkbox is taken out of the layout (zero height, cleared resources,
                    // collapsed), so the option to include registered websites is not shown.
                    if (OAEDomain.eSDKType.BIOAPI11 == objoaestub.GetSDKType())
                    {
                        if (InstallationUtilities.GetCustomID() == 0)
                        {
                            m_chkWeblogon.Height = 0;
                            m_chkWeblogon.Resources.Clear();
                            m_chkWeblogon.Visibility = Visibility.Collapsed;
                        }
                    }
                    #endregion Check SDK Type.

                    // These events are static on DragAndDrop, so each load subscribes and each
                    // unload unsubscribes; without the unload step every later load would add
                    // another handler and each drop would be processed once per extra
                    // subscription.
                    DragAndDrop.RemoveFromDG += new RemoveFromDGHandle(DragAndDrop_RemoveFromDG);
                    DragAndDrop.RemoveFromFinger += new RemoveFromFingerHandle(FingerDragAndDrop_RemoveFromFinger);
                    DragAndDrop.AddToDG += new AddToDGHandle(FingerDragAndDrop_AddToDG);
                    // Refreshes only the grid of the category selected in the combo box.
                    DataGridEventQLIconUpdated();

                }
                catch (Exception) { }
                finally
                {
                    if (m_objLogger != null) m_objLogger.Trace("Exit QuickLaunchControl_Loaded()");
                }
                // Set outside the try, so it becomes true even when a setup step threw.
                b_QuickLaunchLoad = true;
            }
            // Runs on every Loaded, also when the setup above was skipped.
            setToggle1Text();
            
        }

        /// <summary>
        /// Undoes the load: detaches the sensor handler, stops sensor events, detaches the three
        /// drag-and-drop handlers, unchecks the toggle and forces a collection. It only acts when a
        /// load has been recorded.
        /// </summary>
        public void QuickLaunchControl_UnLoaded()
        {
            if (b_QuickLaunchLoad)
            {
                try
                {
                    if (m_objLogger != null) m_objLogger.Trace("Enter QuickLaunchControl_UnLoaded()");

                    CAuthenticationModule.GetInstance().CheckSensorForFPR -= new CheckSensorForFPRDelegate(HandControl_CheckSensorForFPR);
                    // The sensor listen is turned off only after the handler has been removed.
                    CAuthenticationModule.GetInstance().ListenSensorEvent(false);

                    DragAndDrop.RemoveFromDG -= new RemoveFromDGHandle(DragAndDrop_RemoveFromDG);
                    DragAndDrop.RemoveFromFinger -= new RemoveFromFingerHandle(FingerDragAndDrop_RemoveFromFinger);
                    DragAndDrop.AddToDG -= new AddToDGHandle(FingerDragAndDrop_AddToDG);

                    // Leaves the toggle unchecked so the next load starts from the closed state.
                    togglePrefs.IsChecked = false;
                    System.GC.Collect();
                }
                catch (Exception) { }
                finally
                {
                    if (m_objLogger != null) m_objLogger.Trace("Exit QuickLaunchControl_UnLoaded()");
                }
                // Cleared after the finally, even when a step above threw, so the next Loaded runs
                // the setup again.
                b_QuickLaunchLoad = false;
            }
        }

        /// <summary>
        /// Called by the authentication module when the sensor state changes. On connect it checks
        /// the sensor flash, reads enrollment again, highlights the enrolled fingers and redraws
        /// all finger icons from the store; on disconnect it resets all fingers to unenrolled with
        /// drag and drop off, leaving the icons in the lists.
        /// </summary>
        private void HandControl_CheckSensorForFPR(bool IsSensorConnected)
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering HandControl_CheckSensorForFPR()");

                if (IsSensorConnected)
                {
                    // May show a modal question before the enrollment is read again.
                    CheckSensorFlash();

                    InitialSetup initSetup = new InitialSetup();
                    
                    int[] intArrEnrolledFinger;
                    int intEnrolledFingerCount = 0;
                    ApplicationController.Current.EnrolledUser = initSetup.IsEnrolledUser(m_strUserName, m_strDomainName, out intArrEnrolledFinger, out intEnrolledFingerCount);
                    if (m_objLogger != null) m_objLogger.Trace("intEnrolledFingerCount = " + intEnrolledFingerCount);
                    HighlightFingerForEnrolledFinger(intArrEnrolledFinger, intEnrolledFingerCount);

                    List<QLData> lstQLData = null;
                    QuickLaunchModule.GetInstance().GetQLDataForUser(m_strUserName, m_strDomainName, ref lstQLData);
                    if (lstQLData != null)
                    {
                        SetIconForEnrollFinger(lstQLData);
                    }
                }
                else
                {
                    // Placeholders are made visible and drag and drop is disabled on every finger
                    // list; the store is not touched.
                    InitializeFingerEnrollProperty();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Offers a sensor flash recovery only when all nested conditions hold: the property read
        /// succeeds, the sensor flash is not in use, the product id is one of the two listed
        /// values, the installation custom id is 1, and both the old and the new flash are reported
        /// present. The recovery runs only when the user confirms the dialog; every failure is
        /// swallowed.
        /// </summary>
        private void CheckSensorFlash()
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering CheckSensorFlash()");

                //Sensor Flash
                bool blnIsUseSensorFlash = false;
                bool blnIsInternalFlash = false;
                int intProductID = 0;
                bool blnIsOldSensorFlashExist = false;
                bool blnIsNewSensorFlashExist = false;
                // GetSensorAllProperty fills all five values by reference; a false return skips
                // every check below.
                if (OAEStub.COAEStub.GetInstance().GetSensorAllProperty(ref blnIsUseSensorFlash,
                                                                     ref blnIsInternalFlash,
                                                                     ref intProductID,
                                                                     ref blnIsOldSensorFlashExist,
                                                                     ref blnIsNewSensorFlashExist))
                {
                    if (blnIsUseSensorFlash == false)
                    {
                        if (intProductID == 9552 || intProductID == 5632)
                        {
                            if (InstallationUtilities.GetCustomID() == 1)
                            {
                                if (blnIsOldSensorFlashExist)
                                {
                                    if (blnIsNewSensorFlashExist)
                                    {
                                        SharedResources.TrueSuiteMessageBox objSharedResourcesTrueSuiteMessageBox =
                                            new SharedResources.TrueSuiteMessageBox();
                                        // ShowMyDialog returns true on confirmation, which is the
                                        // only path to the recovery call.
                                        if (objSharedResourcesTrueSuiteMessageBox.ShowMyDialog(Mui.GetString(489),
                                                                                               1))
                                        {
                                            OAEStub.COAEStub.GetInstance().RecoverySensorFlash();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Routes to the grid refresh of the selected category; an index outside 0 to 2, such as -1
        /// with nothing selected, refreshes nothing.
        /// </summary>
        private void DataGridEventQLIconUpdated()
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering DataGridEventQLIconUpdated()");

                switch (m_ComboBox.SelectedIndex)
                {
                    case 0: //Webisite selected
                        DataGridEventWebsiteQLIconUpdated();
                        break;
                    case 1: //OEM selected
                        DataGridEventOEMQLIconUpdated();
                        break;
                    case 2: //Application selected
                        DataGridEventAppQLIconUpdated();
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Refresh on the ObjectDataProvider re-runs its data query and rebinds the website grid to
        /// the new result; FindResource throws when the key is missing, which is caught.
        /// </summary>
        private void DataGridEventWebsiteQLIconUpdated()
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering DataGridEventWebsiteQLIconUpdated()");

                ObjectDataProvider odpWebsiteQLIcon = (ObjectDataProvider)FindResource("lstWebsiteQLIconInDG");
                odpWebsiteQLIcon.Refresh();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same as the website refresh, but for the resource key of the OEM grid.
        /// </summary>
        private void DataGridEventOEMQLIconUpdated()
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering DataGridEventOEMQLIconUpdated()");

                ObjectDataProvider odpOEMQLIcon = (ObjectDataProvider)FindResource("lstOEMQLIconInDG");
                odpOEMQLIcon.Refresh();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same as the website refresh, but for the resource key of the application grid.
        /// </summary>
        private void DataGridEventAppQLIconUpdated()
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering DataGridEventAppQLIconUpdated()");

                ObjectDataProvider odpAppQLIcon = (ObjectDataProvider)FindResource("lstAppQLIconInDG");
                odpAppQLIcon.Refresh();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the image shown in a finger list for one launch entry: picks the bitmap by icon
        /// type and attaches a one-item context menu whose Name encodes the finger and whose
        /// ToolTip is the entry's tip, so QLDataItemClicked can find the finger and
        /// DeleteQLDataFromFinger can find the image. Returns null when no bitmap results or
        /// anything throws.
        /// </summary>
        private Image GetImageFromQLData(QLData objQLData)
        {
            Image imgReturn = null;
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering GetImageFromQLData()");

                ContextMenu cmFingerQLEntry = new ContextMenu();
                MenuItem menuItem = new MenuItem();
                menuItem.Header = Mui.GetString(562);
                // The finger type's integer value indexes m_strFingerMenuNames; a value outside
                // the array throws, and the entry then gets no image.
                menuItem.Name = m_strFingerMenuNames[(int)objQLData.QLDataFingerType];
                // Image and menu item both take the entry's tip as tooltip; DeleteQLDataFromFinger
                // compares the two with the object == operator, which for these object-typed
                // properties compares references rather than text.
                menuItem.ToolTip = objQLData.QLIconTip;
                menuItem.Click += new RoutedEventHandler(QLDataItemClicked);
                cmFingerQLEntry.Items.Add(menuItem);

                BitmapImage objbitmagImage = new BitmapImage();
                QLImage objQLImage = null;

                // Internal icons load from a relative URI; ExternalDataBase icons are fetched from
                // the module's image store by their URI, which the import stores as the normalized
                // site address; ExternalNoDataBase icons are extracted from the file at the URI,
                // such as an imported executable. Any other type leaves the fresh BitmapImage as
                // created.
                if (objQLData.QLIconType == eQLIconType.Internal)
                {
                    if (m_objLogger != null) m_objLogger.Trace("Internal DataBase Icon Resource");

                    objbitmagImage.BeginInit();
                    objbitmagImage.UriSource = new Uri(objQLData.QLIconUri, UriKind.Relative);
                    objbitmagImage.EndInit();
                }
                else if (objQLData.QLIconType == eQLIconType.ExternalDataBase)
                {
                    if (m_objLogger != null) m_objLogger.Trace("External DataBase Icon Resource");

                    QuickLaunchModule.GetInstance().GetQLImage(objQLData.QLIconUri, ref objQLImage);

                    objbitmagImage = QLIconData.ExtractBitmapFromQLImage(objQLImage);
                }
                else if (objQLData.QLIconType == eQLIconType.ExternalNoDataBase)
                {
                    if (m_objLogger != null) m_objLogger.Trace("External No DataBase Icon Resource");

                    objbitmagImage = QLIconData.ExtractBitmapFromIcon(objQLData.QLIconUri);
                }

                // A null bitmap from either extractor makes the method return null, which
                // SetIconForOneFinger treats as a finger without an icon.
                if (objbitmagImage != null)
                {
                    imgReturn = new Image();
                    imgReturn.Source = objbitmagImage;
                    imgReturn.ContextMenu = cmFingerQLEntry;
                    imgReturn.ToolTip = objQLData.QLIconTip;
                }
            }
            catch (Exception) { }

            return imgReturn;
        }

        /// <summary>
        /// Works out which of the ten fingers are not enrolled and asks the module to drop their
        /// launch data; when the user isn't enrolled at all, all ten are passed. For example, with
        /// enrolled values LeftIndex and RightIndex and a count of 2, the other eight finger types
        /// are passed.
        /// </summary>
        private void RemoveNoEnrolledFingerQLData2QLIcon()
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering RemoveNoEnrolledFingerQLData2QLIcon()");

                InitialSetup initSetup = new InitialSetup();
                int[] intArrEnrolledFinger;
                int intEnrolledFingerCount = 0;
                // Only the first intEnrolledFingerCount entries of the array are scanned below; a
                // count larger than the array makes the scan throw, and then nothing is removed.
                bool blninitSetup = initSetup.IsEnrolledUser(m_strUserName, m_strDomainName, out intArrEnrolledFinger,
                                                           out intEnrolledFingerCount);
                if (m_objLogger != null) m_objLogger.Trace("intEnrolledFingerCount = " + intEnrolledFingerCount);

                List<OAEDomain.eFingerType> lstFingerRemove = new List<OAEDomain.eFingerType>();
                List<OAEDomain.eFingerType> lstFingerAll = new List<OAEDomain.eFingerType>();
                lstFingerAll.Add(OAEDomain.eFingerType.LeftThumb);
                lstFingerAll.Add(OAEDomain.eFingerType.LeftIndex);
                lstFingerAll.Add(OAEDomain.eFingerType.LeftMiddle);
                lstFingerAll.Add(OAEDomain.eFingerType.LeftRing);
                lstFingerAll.Add(OAEDomain.eFingerType.LeftPinkie);
                lstFingerAll.Add(OAEDomain.eFingerType.RightThumb);
                lstFingerAll.Add(OAEDomain.eFingerType.RightIndex);
                lstFingerAll.Add(OAEDomain.eFingerType.RightMiddle);
                lstFingerAll.Add(OAEDomain.eFingerType.RightRing);
                lstFingerAll.Add(OAEDomain.eFingerType.RightPinkie);

                if (blninitSetup)
                {
                    int i = 0;
                    bool blnFingerFind = false;
                    foreach (OAEDomain.eFingerType eftFinger in lstFingerAll)
                    {
                        blnFingerFind = false;
                        i = 0;
                        // Linear search of the enrolled values for this finger; a match anywhere
                        // in the scanned range sets the flag.
                        for (; i < intEnrolledFingerCount; i++)
                        {
                            if (intArrEnrolledFinger[i] == (int)eftFinger)
                            {
                                blnFingerFind = true;
                            }
                        }

                        if (!blnFingerFind)
                        {
                            if (m_objLogger != null) m_objLogger.Trace("Remove Finger Index: " + eftFinger.ToString());

                            lstFingerRemove.Add(eftFinger);
                        }
                    }
                    
                    // An empty list is passed as it is when all ten fingers are enrolled.
                    QuickLaunchModule.GetInstance().RemoveQLData2QLIcon(m_strUserName, m_strDomainName, lstFingerRemove);
                }
                else
                {
                    QuickLaunchModule.GetInstance().RemoveQLData2QLIcon(m_strUserName, m_strDomainName, lstFingerAll);
                }

                
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Adds one image to a finger list and hides its placeholder; a null image instead makes
        /// the placeholder visible, even when an earlier entry for the same finger already added an
        /// image. For example, entries A (image built) then B (null) for one finger leave A in the
        /// list with the placeholder shown.
        /// </summary>
        private void SetIconForOneFinger(ref ListBox objFingerItem, ref FingerControl objFingerCtrl, Image objImage)
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering SetIconForOneFinger()");
                
                if (objImage != null)
                {
                    objFingerItem.Items.Add(objImage);
                    if (objFingerCtrl.Visibility == Visibility.Visible)
                    {
                        objFingerCtrl.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    objFingerCtrl.Visibility = Visibility.Visible;
                }
            }
            catch { }
        }

        /// <summary>
        /// Makes the ten finger lists mirror the given entries: clears every list and shows every
        /// placeholder, then routes each entry's image to its finger's list. Entries whose finger
        /// type is none of the ten, such as Undefine, are left off the display; a null list throws
        /// at the loop and is caught, leaving all lists empty.
        /// </summary>
        private void SetIconForEnrollFinger(List<QLData> objlstQLData)
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering SetIconForEnrollFinger()");

                BtnFinger1.Items.Clear();
                BtnFinger2.Items.Clear();
                BtnFinger3.Items.Clear();
                BtnFinger4.Items.Clear();
                BtnFinger5.Items.Clear();
                Finger1.Visibility = Visibility.Visible;
                Finger2.Visibility = Visibility.Visible;
                Finger3.Visibility = Visibility.Visible;
                Finger4.Visibility = Visibility.Visible;
                Finger5.Visibility = Visibility.Visible;

                BtnFinger6.Items.Clear();
                BtnFinger7.Items.Clear();
                BtnFinger8.Items.Clear();
                BtnFinger9.Items.Clear();
                BtnFinger10.Items.Clear();
                Finger6.Visibility = Visibility.Visible;
                Finger7.Visibility = Visibility.Visible;
                Finger8.Visibility = Visibility.Visible;
                Finger9.Visibility = Visibility.Visible;
                Finger10.Visibility = Visibility.Visible;

                Image fromQLData;
                foreach (QLData objQLData in objlstQLData)
                {
                    if (m_objLogger != null) m_objLogger.Trace("FingerID is " + objQLData.QLDataFingerType.ToString());
                    // The image is built before the switch, so an entry with an unknown finger
                    // still goes through GetImageFromQLData.
                    fromQLData = GetImageFromQLData(objQLData);
                    switch (objQLData.QLDataFingerType)
                    {
                        case OAEDomain.eFingerType.LeftThumb:
                            SetIconForOneFinger(ref BtnFinger1, ref Finger1, fromQLData);
                            break;
                        case OAEDomain.eFingerType.LeftIndex:
                            SetIconForOneFinger(ref BtnFinger2, ref Finger2, fromQLData);
                            break;
                        case OAEDomain.eFingerType.LeftMiddle:
                            SetIconForOneFinger(ref BtnFinger3, ref Finger3, fromQLData);
                            break;
                        case OAEDomain.eFingerType.LeftRing:
                            SetIconForOneFinger(ref BtnFinger4, ref Finger4, fromQLData);
                            break;
                        case OAEDomain.eFingerType.LeftPinkie:
                            SetIconForOneFinger(ref BtnFinger5, ref Finger5, fromQLData);
                            break;
                        case OAEDomain.eFingerType.RightThumb:
                            SetIconForOneFinger(ref BtnFinger6, ref Finger6, fromQLData);
                            break;
                        case OAEDomain.eFingerType.RightIndex:
                            SetIconForOneFinger(ref BtnFinger7, ref Finger7, fromQLData);
                            break;
                        case OAEDomain.eFingerType.RightMiddle:
                            SetIconForOneFinger(ref BtnFinger8, ref Finger8, fromQLData);
                            break;
                        case OAEDomain.eFingerType.RightRing:
                            SetIconForOneFinger(ref BtnFinger9, ref Finger9, fromQLData);
                            break;
                        case OAEDomain.eFingerType.RightPinkie:
                            SetIconForOneFinger(ref BtnFinger10, ref Finger10, fromQLData);
                            break;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Removes the entry behind a clicked finger menu item: finds the image whose tooltip is
        /// the menu item's tooltip object, reads that finger's entries, and for the first with an
        /// equal tip removes it from the store, removes the image, shows the placeholder if the
        /// list became empty, and converts the entry back into an icon added to the category the
        /// conversion reports. Returns true only after a successful removal.
        /// </summary>
        private bool DeleteQLDataFromFinger(object sender, ref FingerControl objFinger, ref ListBox objFingerItem, OAEDomain.eFingerType intFingerID)
        {
            bool blnReturn = false;
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering DeleteQLDataFromFinger()");

                if (objFingerItem.Items != null)
                {
                    List<QLData> lstQLData = null;
                    // Each item is cast to Image; an item of another type throws, and the
                    // exception is logged.
                    foreach (Image objItem in objFingerItem.Items)
                    {
                        if (objItem.ToolTip == ((MenuItem)sender).ToolTip)
                        {
                            lstQLData = null;
                            // A false return from the finger-specific read skips this image.
                            if (QuickLaunchModule.GetInstance().GetQLDataForUser(m_strUserName, m_strDomainName, intFingerID, ref lstQLData))
                            {
                                foreach (QLData objQLData in lstQLData)
                                {
                                    if (objQLData.QLIconTip == objItem.ToolTip.ToString())
                                    {
                                        // The list and the icon store are changed only when the
                                        // store removal reports success.
                                        if (QuickLaunchModule.GetInstance().RemoveQLDataForUser(m_strUserName, m_strDomainName, objQLData))
                                        {
                                            if (m_objLogger != null) m_objLogger.Trace("Delete QLData Successfully");
                                            objFingerItem.Items.Remove(objItem);
                                            if (objFingerItem.Items.Count == 0)
                                            {
                                                objFinger.Visibility = Visibility.Visible;
                                            }

                                            OAEDomain.eFingerType eftRemove = 0;
                                            eQLIconDataBaseType eqldbtRemove = eQLIconDataBaseType.Undefine;
                                            // The conversion reports both the finger and the
                                            // category the icon came from; only the category is
                                            // used, as the target of the re-add.
                                            QLIcon objQLIcon = QuickLaunchModule.GetInstance().ConvertQLData2QLIcon(objQLData, ref eftRemove, ref eqldbtRemove);
                                            List<QLIcon> lstQLIcon = new List<QLIcon>();
                                            lstQLIcon.Add(objQLIcon);
                                            QuickLaunchModule.GetInstance().AddQLIconForUser(m_strUserName, m_strDomainName, eqldbtRemove, lstQLIcon);
                                            if (m_objLogger != null) m_objLogger.Trace("Add QLIcon to QLIconDB Successfully");

                                            blnReturn = true;

                                            // Leaves only the loop over the finger's entries.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null) m_objLogger.Error("Exception Occured in DeleteQLDataFromFinger(): " + ex.Message);
            }
            finally
            {
                if (m_objLogger != null) m_objLogger.Trace("Exiting DeleteQLDataFromFinger()");
            }
            return blnReturn;
        }

        /// <summary>
        /// Handles the Delete item of a finger icon's context menu: the menu item's Name from
        /// GetImageFromQLData picks the finger list and placeholder, the entry is deleted, and the
        /// selected grid is refreshed so a returned icon shows up there. A Name that matches no
        /// case deletes nothing but still refreshes.
        /// </summary>
        private void QLDataItemClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering QLDataItemClicked()");


                OAEDomain.eFingerType intFingerID = OAEDomain.eFingerType.Undefine;
                switch (((MenuItem)sender).Name)
                {
                    case "FINGER_LEFT_THUMB":
                        intFingerID = OAEDomain.eFingerType.LeftThumb;
                        DeleteQLDataFromFinger(sender, ref Finger1, ref BtnFinger1, intFingerID);
                        break;
                    case "FINGER_LEFT_INDEX":
                        intFingerID = OAEDomain.eFingerType.LeftIndex;
                        DeleteQLDataFromFinger(sender, ref Finger2, ref BtnFinger2, intFingerID);
                        break;
                    case "FINGER_LEFT_MIDDLE":
                        intFingerID = OAEDomain.eFingerType.LeftMiddle;
                        DeleteQLDataFromFinger(sender, ref Finger3, ref BtnFinger3, intFingerID);
                        break;
                    case "FINGER_LEFT_RING":
                        intFingerID = OAEDomain.eFingerType.LeftRing;
                        DeleteQLDataFromFinger(sender, ref Finger4, ref BtnFinger4, intFingerID);
                        break;
                    case "FINGER_LEFT_PINKIE":
                        intFingerID = OAEDomain.eFingerType.LeftPinkie;
                        DeleteQLDataFromFinger(sender, ref Finger5, ref BtnFinger5, intFingerID);
                        break;
                    case "FINGER_RIGHT_THUMB":
                        intFingerID = OAEDomain.eFingerType.RightThumb;
                        DeleteQLDataFromFinger(sender, ref Finger6, ref BtnFinger6, intFingerID);
                        break;
                    case "FINGER_RIGHT_INDEX":
                        intFingerID = OAEDomain.eFingerType.RightIndex;
                        DeleteQLDataFromFinger(sender, ref Finger7, ref BtnFinger7, intFingerID);
                        break;
                    case "FINGER_RIGHT_MIDDLE":
                        intFingerID = OAEDomain.eFingerType.RightMiddle;
                        DeleteQLDataFromFinger(sender, ref Finger8, ref BtnFinger8, intFingerID);
                        break;
                    case "FINGER_RIGHT_RING":
                        intFingerID = OAEDomain.eFingerType.RightRing;
                        DeleteQLDataFromFinger(sender, ref Finger9, ref BtnFinger9, intFingerID);
                        break;
                    case "FINGER_RIGHT_PINKIE":
                        intFingerID = OAEDomain.eFingerType.RightPinkie;
                        DeleteQLDataFromFinger(sender, ref Finger10, ref BtnFinger10, intFingerID);
                        break;
                }


                

                DataGridEventQLIconUpdated();
            }
            catch (Exception ex)
            {
                if (m_objLogger != null) m_objLogger.Error("Exception Occured in QLDataItemClicked(): " + ex.Message);
            }
            finally
            {
                if (m_objLogger != null) m_objLogger.Trace("Exiting QLDataItemClicked()");
            }
        }
        #endregion Event Handlers

        #region Fingerprint Methods

        /// <summary>
        /// Gives each FingerControl its finger type as an integer, in the same finger order as the
        /// list names BtnFinger1 to BtnFinger10, and empties all ten lists.
        /// </summary>
        private void SetFingerTypeProperty()
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering SetFingerTypeProperty()");
                Finger1.FingerType = (int)OAEDomain.eFingerType.LeftThumb;
                Finger2.FingerType = (int)OAEDomain.eFingerType.LeftIndex;
                Finger3.FingerType = (int)OAEDomain.eFingerType.LeftMiddle;
                Finger4.FingerType = (int)OAEDomain.eFingerType.LeftRing;
                Finger5.FingerType = (int)OAEDomain.eFingerType.LeftPinkie;
                Finger6.FingerType = (int)OAEDomain.eFingerType.RightThumb;
                Finger7.FingerType = (int)OAEDomain.eFingerType.RightIndex;
                Finger8.FingerType = (int)OAEDomain.eFingerType.RightMiddle;
                Finger9.FingerType = (int)OAEDomain.eFingerType.RightRing;
                Finger10.FingerType = (int)OAEDomain.eFingerType.RightPinkie;

                BtnFinger1.Items.Clear();
                BtnFinger2.Items.Clear();
                BtnFinger3.Items.Clear();
                BtnFinger4.Items.Clear();
                BtnFinger5.Items.Clear();
                BtnFinger6.Items.Clear();
                BtnFinger7.Items.Clear();
                BtnFinger8.Items.Clear();
                BtnFinger9.Items.Clear();
                BtnFinger10.Items.Clear();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Marks one finger as enrolled and turns on drag and drop for its list, writing each
        /// attached flag only when it is currently off.
        /// </summary>
        private void SetOneEnrollPropertyAndHighlight(ref ListBox objFingerItem, ref FingerControl objFingerCtrl)
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering SetOneEnrollPropertyAndHighlight()");

                objFingerCtrl.FingerEnroll = true;
                if (!DragAndDrop.GetDragEnabled(objFingerItem))
                {
                    DragAndDrop.SetDragEnabled(objFingerItem, true);
                }
                if (!DragAndDrop.GetDropEnabled(objFingerItem))
                {
                    DragAndDrop.SetDropEnabled(objFingerItem, true);
                }
            }
            catch { }
        }

        /// <summary> 
        /// Highlight Finger for Enrolled Finger So Far 
        /// </summary> 

        private void SetEnrollPropertyAndHighlight(int[] lstEnrolledFinger)
        {
            // Iterates the whole array and ignores any count; values that match none of the ten
            // fingers are skipped, and a null array throws inside the try, which is logged.
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering SetEnrollPropertyAndHighlight()");

                foreach (int intFingerID in lstEnrolledFinger)
                {
                    if (m_objLogger != null) m_objLogger.Trace("Finger ID: " + intFingerID.ToString());
                    switch (intFingerID)
                    {
                        case (int)OAEDomain.eFingerType.LeftThumb:
                            SetOneEnrollPropertyAndHighlight(ref BtnFinger1, ref Finger1);
                            break;
                        case (int)OAEDomain.eFingerType.LeftIndex:
                            SetOneEnrollPropertyAndHighlight(ref BtnFinger2, ref Finger2);
                            break;
                        case (int)OAEDomain.eFingerType.LeftMiddle:
                            SetOneEnrollPropertyAndHighlight(ref BtnFinger3, ref Finger3);
                            break;
                        case (int)OAEDomain.eFingerType.LeftRing:
                            SetOneEnrollPropertyAndHighlight(ref BtnFinger4, ref Finger4);
                            break;
                        case (int)OAEDomain.eFingerType.LeftPinkie:
                            SetOneEnrollPropertyAndHighlight(ref BtnFinger5, ref Finger5);
                            break;
                        case (int)OAEDomain.eFingerType.RightThumb:
                            SetOneEnrollPropertyAndHighlight(ref BtnFinger6, ref Finger6);
                            break;
                        case (int)OAEDomain.eFingerType.RightIndex:
                            SetOneEnrollPropertyAndHighlight(ref BtnFinger7, ref Finger7);
                            break;
                        case (int)OAEDomain.eFingerType.RightMiddle:
                            SetOneEnrollPropertyAndHighlight(ref BtnFinger8, ref Finger8);
                            break;
                        case (int)OAEDomain.eFingerType.RightRing:
                            SetOneEnrollPropertyAndHighlight(ref BtnFinger9, ref Finger9);
                            break;
                        case (int)OAEDomain.eFingerType.RightPinkie:
                            SetOneEnrollPropertyAndHighlight(ref BtnFinger10, ref Finger10);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null) m_objLogger.Error("Exception Occured in SetEnrollPropertyAndHighlight(): " + ex.Message);
            }
            finally
            {
                if (m_objLogger != null) m_objLogger.Trace("Exiting SetEnrollPropertyAndHighlight()");
            }
        }

        /// <summary> 
        /// UnHighlight Finger, Disable Drag/Drop operation
        /// </summary> 

        private void InitializeFingerEnrollProperty()
        {
            // Resets all ten fingers: enrolled state off, placeholder visible, drop and drag off
            // on the list. The list items are not removed.
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering InitializeFingerEnrollProperty()");

                Finger1.FingerEnroll = false;
                Finger1.Visibility = Visibility.Visible;
                DragAndDrop.SetDropEnabled(BtnFinger1, false);
                DragAndDrop.SetDragEnabled(BtnFinger1, false);

                Finger2.FingerEnroll = false;
                Finger2.Visibility = Visibility.Visible;
                DragAndDrop.SetDropEnabled(BtnFinger2, false);
                DragAndDrop.SetDragEnabled(BtnFinger2, false);

                Finger3.FingerEnroll = false;
                Finger3.Visibility = Visibility.Visible;
                DragAndDrop.SetDropEnabled(BtnFinger3, false);
                DragAndDrop.SetDragEnabled(BtnFinger3, false);

                Finger4.FingerEnroll = false;
                Finger4.Visibility = Visibility.Visible;
                DragAndDrop.SetDropEnabled(BtnFinger4, false);
                DragAndDrop.SetDragEnabled(BtnFinger4, false);

                Finger5.FingerEnroll = false;
                Finger5.Visibility = Visibility.Visible;
                DragAndDrop.SetDropEnabled(BtnFinger5, false);
                DragAndDrop.SetDragEnabled(BtnFinger5, false);

                Finger6.FingerEnroll = false;
                Finger6.Visibility = Visibility.Visible;
                DragAndDrop.SetDropEnabled(BtnFinger6, false);
                DragAndDrop.SetDragEnabled(BtnFinger6, false);

                Finger7.FingerEnroll = false;
                Finger7.Visibility = Visibility.Visible;
                DragAndDrop.SetDropEnabled(BtnFinger7, false);
                DragAndDrop.SetDragEnabled(BtnFinger7, false);

                Finger8.FingerEnroll = false;
                Finger8.Visibility = Visibility.Visible;
                DragAndDrop.SetDropEnabled(BtnFinger8, false);
                DragAndDrop.SetDragEnabled(BtnFinger8, false);

                Finger9.FingerEnroll = false;
                Finger9.Visibility = Visibility.Visible;
                DragAndDrop.SetDropEnabled(BtnFinger9, false);
                DragAndDrop.SetDragEnabled(BtnFinger9, false);

                Finger10.FingerEnroll = false;
                Finger10.Visibility = Visibility.Visible;
                DragAndDrop.SetDropEnabled(BtnFinger10, false);
                DragAndDrop.SetDragEnabled(BtnFinger10, false);
            }
            catch (Exception) { }
        }

        /// <summary> 
        /// Call to update Fingerprint's property
        /// </summary> 

        public void HighlightFingerForEnrolledFinger(int[] lstEnrolledFinger, int intEnrolledFingerCount)
        {
            // The reset comes first so that a finger no longer in the array loses its highlight
            // and drag and drop; the count argument is received but not used here.
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering HighlightFingerForEnrolledFinger()");

                InitializeFingerEnrollProperty();
                SetEnrollPropertyAndHighlight(lstEnrolledFinger);
            }
            catch (Exception) { }
        }
        #endregion Fingerprint Methods

        #region DataGrid Methods

        #region DataGrid Event Handler
        /// <summary>
        /// Handles an icon dragged from one finger list to another: SendName is the target list and
        /// SourceName the source list. Only when both names map to a finger is the entry with this
        /// tip moved in the store from source to target, the target's placeholder hidden and the
        /// source's placeholder shown if its list has no items. For example, BtnFinger2 to
        /// BtnFinger7 moves the entry from LeftIndex to RightIndex.
        /// </summary>
        public void FingerDragAndDrop_RemoveFromFinger(string strIconTip, string SendName, string SourceName)
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering FingerDragAndDrop_RemoveFromFinger()");

                #region Get Name & FingerType
                OAEDomain.eFingerType intSendName = OAEDomain.eFingerType.Undefine;

                switch (SendName)
                {
                    case "BtnFinger1":
                        intSendName = OAEDomain.eFingerType.LeftThumb;
                        break;
                    case "BtnFinger2":
                        intSendName = OAEDomain.eFingerType.LeftIndex;
                        break;
                    case "BtnFinger3":
                        intSendName = OAEDomain.eFingerType.LeftMiddle;
                        break;
                    case "BtnFinger4":
                        intSendName = OAEDomain.eFingerType.LeftRing;
                        break;
                    case "BtnFinger5":
                        intSendName = OAEDomain.eFingerType.LeftPinkie;
                        break;
                    case "BtnFinger6":
                        intSendName = OAEDomain.eFingerType.RightThumb;
                        break;
                    case "BtnFinger7":
                        intSendName = OAEDomain.eFingerType.RightIndex;
                        break;
                    case "BtnFinger8":
                        intSendName = OAEDomain.eFingerType.RightMiddle;
                        break;
                    case "BtnFinger9":
                        intSendName = OAEDomain.eFingerType.RightRing;
                        break;
                    case "BtnFinger10":
                        intSendName = OAEDomain.eFingerType.RightPinkie;
                        break;
                    default:
                        intSendName = OAEDomain.eFingerType.Undefine;
                        break;
                }

                OAEDomain.eFingerType intSourceName = OAEDomain.eFingerType.Undefine;

                switch (SourceName)
                {
                    case "BtnFinger1":
                        intSourceName = OAEDomain.eFingerType.LeftThumb;
                        break;
                    case "BtnFinger2":
                        intSourceName = OAEDomain.eFingerType.LeftIndex;
                        break;
                    case "BtnFinger3":
                        intSourceName = OAEDomain.eFingerType.LeftMiddle;
                        break;
                    case "BtnFinger4":
                        intSourceName = OAEDomain.eFingerType.LeftRing;
                        break;
                    case "BtnFinger5":
                        intSourceName = OAEDomain.eFingerType.LeftPinkie;
                        break;
                    case "BtnFinger6":
                        intSourceName = OAEDomain.eFingerType.RightThumb;
                        break;
                    case "BtnFinger7":
                        intSourceName = OAEDomain.eFingerType.RightIndex;
                        break;
                    case "BtnFinger8":
                        intSourceName = OAEDomain.eFingerType.RightMiddle;
                        break;
                    case "BtnFinger9":
                        intSourceName = OAEDomain.eFingerType.RightRing;
                        break;
                    case "BtnFinger10":
                        intSourceName = OAEDomain.eFingerType.RightPinkie;
                        break;
                    default:
                        intSourceName = OAEDomain.eFingerType.Undefine;
                        break;
                }

                #endregion Get Name & FingerType

                if (intSendName != OAEDomain.eFingerType.Undefine
                    && intSourceName != OAEDomain.eFingerType.Undefine)
                {
                    // Argument order is source finger, then target finger.
                    QuickLaunchModule.GetInstance().UpdateQLDataForUser(m_strUserName, m_strDomainName, strIconTip, intSourceName, intSendName);
                    switch (SendName)
                    {
                        //Change Item Prop, for some new finger not enroll
                        case "BtnFinger1":
                            if (Finger1.Visibility == Visibility.Visible)
                            {
                                Finger1.Visibility = Visibility.Hidden;
                            }
                            break;
                        case "BtnFinger2":
                            if (Finger2.Visibility == Visibility.Visible)
                            {
                                Finger2.Visibility = Visibility.Hidden;
                            }
                            break;
                        case "BtnFinger3":
                            if (Finger3.Visibility == Visibility.Visible)
                            {
                                Finger3.Visibility = Visibility.Hidden;
                            }
                            break;
                        case "BtnFinger4":
                            if (Finger4.Visibility == Visibility.Visible)
                            {
                                Finger4.Visibility = Visibility.Hidden;
                            }
                            break;
                        case "BtnFinger5":
                            if (Finger5.Visibility == Visibility.Visible)
                            {
                                Finger5.Visibility = Visibility.Hidden;
                            }
                            break;
                        case "BtnFinger6":
                            if (Finger6.Visibility == Visibility.Visible)
                            {
                                Finger6.Visibility = Visibility.Hidden;
                            }
                            break;
                        case "BtnFinger7":
                            if (Finger7.Visibility == Visibility.Visible)
                            {
                                Finger7.Visibility = Visibility.Hidden;
                            }
                            break;
                        case "BtnFinger8":
                            if (Finger8.Visibility == Visibility.Visible)
                            {
                                Finger8.Visibility = Visibility.Hidden;
                            }
                            break;
                        case "BtnFinger9":
                            if (Finger9.Visibility == Visibility.Visible)
                            {
                                Finger9.Visibility = Visibility.Hidden;
                            }
                            break;
                        case "BtnFinger10":
                            if (Finger10.Visibility == Visibility.Visible)
                            {
                                Finger10.Visibility = Visibility.Hidden;
                            }
                            break;
                    }

                    switch (SourceName)
                    {
                        //Change Source Item Prop
                        //No more item, change to not enroll
                        case "BtnFinger1":
                            // Counts the items the source list holds when this handler runs; no
                            // redraw from the store is queued here.
                            if (BtnFinger1.Items.Count == 0)
                            {
                                Finger1.Visibility = Visibility.Visible;
                            }
                            break;
                        case "BtnFinger2":
                            if (BtnFinger2.Items.Count == 0)
                            {
                                Finger2.Visibility = Visibility.Visible;
                            }
                            break;
                        case "BtnFinger3":
                            if (BtnFinger3.Items.Count == 0)
                            {
                                Finger3.Visibility = Visibility.Visible;
                            }
                            break;
                        case "BtnFinger4":
                            if (BtnFinger4.Items.Count == 0)
                            {
                                Finger4.Visibility = Visibility.Visible;
                            }
                            break;
                        case "BtnFinger5":
                            if (BtnFinger5.Items.Count == 0)
                            {
                                Finger5.Visibility = Visibility.Visible;
                            }
                            break;
                        case "BtnFinger6":
                            if (BtnFinger6.Items.Count == 0)
                            {
                                Finger6.Visibility = Visibility.Visible;
                            }
                            break;
                        case "BtnFinger7":
                            if (BtnFinger7.Items.Count == 0)
                            {
                                Finger7.Visibility = Visibility.Visible;
                            }
                            break;
                        case "BtnFinger8":
                            if (BtnFinger8.Items.Count == 0)
                            {
                                Finger8.Visibility = Visibility.Visible;
                            }
                            break;
                        case "BtnFinger9":
                            if (BtnFinger9.Items.Count == 0)
                            {
                                Finger9.Visibility = Visibility.Visible;
                            }
                            break;
                        case "BtnFinger10":
                            if (BtnFinger10.Items.Count == 0)
                            {
                                Finger10.Visibility = Visibility.Visible;
                            }
                            break;
                    }
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Add Item back to DG and Remove from Finger
        /// </summary>
        public void FingerDragAndDrop_AddToDG(string strIconTip, string FingerName)
        {
            // Handles an icon dragged from a finger list back to a grid: maps the list name to a
            // finger and, for the first of its entries with this tip, removes it from the store
            // and re-adds it as an icon in its category. When the finger-specific read returns
            // true, a redraw is queued and the grid refreshed even if no tip matched; an unknown
            // list name does nothing.
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering FingerDragAndDrop_AddToDG()");

                OAEDomain.eFingerType intFingerType = OAEDomain.eFingerType.Undefine;

                switch (FingerName)
                {
                    case "BtnFinger1":
                        intFingerType = OAEDomain.eFingerType.LeftThumb;
                        break;
                    case "BtnFinger2":
                        intFingerType = OAEDomain.eFingerType.LeftIndex;
                        break;
                    case "BtnFinger3":
                        intFingerType = OAEDomain.eFingerType.LeftMiddle;
                        break;
                    case "BtnFinger4":
                        intFingerType = OAEDomain.eFingerType.LeftRing;
                        break;
                    case "BtnFinger5":
                        intFingerType = OAEDomain.eFingerType.LeftPinkie;
                        break;
                    case "BtnFinger6":
                        intFingerType = OAEDomain.eFingerType.RightThumb;
                        break;
                    case "BtnFinger7":
                        intFingerType = OAEDomain.eFingerType.RightIndex;
                        break;
                    case "BtnFinger8":
                        intFingerType = OAEDomain.eFingerType.RightMiddle;
                        break;
                    case "BtnFinger9":
                        intFingerType = OAEDomain.eFingerType.RightRing;
                        break;
                    case "BtnFinger10":
                        intFingerType = OAEDomain.eFingerType.RightPinkie;
                        break;
                    default:
                        intFingerType = OAEDomain.eFingerType.Undefine;
                        break;
                }

                if (intFingerType != OAEDomain.eFingerType.Undefine)
                {
                    List<QLData> lstQLData = null;
                    if (QuickLaunchModule.GetInstance().GetQLDataForUser(m_strUserName, m_strDomainName, intFingerType, ref lstQLData))
                    {
                        foreach (QLData objQLData in lstQLData)
                        {
                            if (objQLData.QLIconTip == strIconTip)
                            {
                                if (QuickLaunchModule.GetInstance().RemoveQLDataForUser(m_strUserName, m_strDomainName, objQLData))
                                {
                                    if (m_objLogger != null) m_objLogger.Trace("Delete QLData Successfully");

                                    OAEDomain.eFingerType eftRemove = 0;
                                    eQLIconDataBaseType eqldbtRemove = eQLIconDataBaseType.Undefine;
                                    QLIcon objQLIcon = QuickLaunchModule.GetInstance().ConvertQLData2QLIcon(objQLData, ref eftRemove, ref eqldbtRemove);
                                    List<QLIcon> lstQLIcon = new List<QLIcon>();
                                    lstQLIcon.Add(objQLIcon);
                                    QuickLaunchModule.GetInstance().AddQLIconForUser(m_strUserName, m_strDomainName, eqldbtRemove, lstQLIcon);
                                    if (m_objLogger != null) m_objLogger.Trace("Add QLIcon to QLIconDB Successfully");

                                    break;
                                }
                            }
                        }
                        // BeginInvoke queues DoUpdateUI on the control's dispatcher, so the finger
                        // lists are rebuilt from the store after this handler has returned.
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUI(DoUpdateUI), FingerName);
                        DataGridEventQLIconUpdated();
                    }
                }
            }

            catch (Exception) { }
        }
        /// <summary>
        /// Handles an icon dragged from the selected grid onto a finger list: the category comes
        /// from the combo box, the icon with this tip is removed from that category, and when it
        /// has a launch path it is converted into a launch entry for the target finger and added. A
        /// redraw is queued and the grid refreshed whenever the finger name is known.
        /// </summary>
        public void DragAndDrop_RemoveFromDG(string strIconTip, string FingerName)
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering DragAndDrop_RemoveFromDG()");

                OAEDomain.eFingerType intFingerType = OAEDomain.eFingerType.Undefine;

                switch (FingerName)
                {
                    case "BtnFinger1":
                        intFingerType = OAEDomain.eFingerType.LeftThumb;
                        break;
                    case "BtnFinger2":
                        intFingerType = OAEDomain.eFingerType.LeftIndex;
                        break;
                    case "BtnFinger3":
                        intFingerType = OAEDomain.eFingerType.LeftMiddle;
                        break;
                    case "BtnFinger4":
                        intFingerType = OAEDomain.eFingerType.LeftRing;
                        break;
                    case "BtnFinger5":
                        intFingerType = OAEDomain.eFingerType.LeftPinkie;
                        break;
                    case "BtnFinger6":
                        intFingerType = OAEDomain.eFingerType.RightThumb;
                        break;
                    case "BtnFinger7":
                        intFingerType = OAEDomain.eFingerType.RightIndex;
                        break;
                    case "BtnFinger8":
                        intFingerType = OAEDomain.eFingerType.RightMiddle;
                        break;
                    case "BtnFinger9":
                        intFingerType = OAEDomain.eFingerType.RightRing;
                        break;
                    case "BtnFinger10":
                        intFingerType = OAEDomain.eFingerType.RightPinkie;
                        break;
                    default:
                        intFingerType = OAEDomain.eFingerType.Undefine;
                        break;
                }

                eQLIconDataBaseType eqldbtType = eQLIconDataBaseType.Undefine;

                // An index outside 0 to 2 leaves the category Undefine, which is passed to the
                // removal as it is.
                switch (m_ComboBox.SelectedIndex)
                {
                    case 0: //Webisite selected
                        eqldbtType = eQLIconDataBaseType.Website;
                        break;
                    case 1: //OEM selected
                        eqldbtType = eQLIconDataBaseType.OEM;
                        break;
                    case 2: //Application selected
                        eqldbtType = eQLIconDataBaseType.Application;
                        break;
                }

                if (intFingerType != OAEDomain.eFingerType.Undefine)
                {
                    if (m_objLogger != null) m_objLogger.Trace("Prepare to remove QLIcon");

                    QLIcon objQLIcon = null;
                    // The removed icon comes back by reference; when none comes back, the property
                    // test below throws, which is caught and ends the handler without a redraw.
                    QuickLaunchModule.GetInstance().RemoveQLIconForUser(m_strUserName, m_strDomainName, eqldbtType, strIconTip, ref objQLIcon);
                    // An icon with an empty or null launch path is still removed from the grid's
                    // store but is not added to the finger.
                    if (objQLIcon.QLIconLaunchPath != "" && objQLIcon.QLIconLaunchPath != null)
                    {
                        if (m_objLogger != null) m_objLogger.Trace("Prepare to add QLData");
                        QLData objQLData = QuickLaunchModule.GetInstance().ConvertQLIcon2QLData(objQLIcon, intFingerType, eqldbtType);
                        QuickLaunchModule.GetInstance().AddQLDataForUser(m_strUserName, m_strDomainName, objQLData);
                    }
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUI(DoUpdateUI), FingerName);
                    DataGridEventQLIconUpdated();
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Opening the preferences area: sets the feedback text and tooltip for the open state,
        /// hides the second feed line and swaps the arrows.
        /// </summary>
        private void togglePrefs_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering togglePrefs_Checked()");
                Mui.SetString(m_FeedText2, 614);
                string helpFingers = Mui.GetString(163);
                togglePrefs.ToolTip = helpFingers;
                m_FeedText1.Visibility = Visibility.Collapsed;
                ArrowClose.Visibility = Visibility.Visible;
                ArrowOpen.Visibility = Visibility.Hidden;
            }
            catch (Exception) { }

        }


        /// <summary>
        /// Tooltip for the current toggle state; IsChecked is a nullable bool, so null counts as
        /// unchecked.
        /// </summary>
        private void setToggle1Text()
        {
            if (togglePrefs.IsChecked == true)
            {
                togglePrefs.ToolTip = Mui.GetString(163);
            }
            else
            {
                togglePrefs.ToolTip = Mui.GetString(625);
            }
        }
        /// <summary>
        /// Closing the preferences area: shows the second feed line, swaps the arrows back, shows
        /// only the grid of the selected category with its feedback text (the website and
        /// application texts share an id) and resets the tooltip.
        /// </summary>
        private void togglePrefs_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering togglePrefs_Unchecked()");

                m_FeedText1.Visibility = Visibility.Visible; 
                ArrowClose.Visibility = Visibility.Hidden;
                ArrowOpen.Visibility = Visibility.Visible;
                switch (m_ComboBox.SelectedIndex)
                {
                    case 0: //Webisite selected
                        m_3dgridForWeb.Visibility = Visibility.Visible;
                        m_3dgridForOEM.Visibility = Visibility.Hidden;
                        m_3dgridForApp.Visibility = Visibility.Hidden;
                        Mui.SetString(m_FeedText2, 608);
                        break;
                    case 1: //OEM selected
                        m_3dgridForWeb.Visibility = Visibility.Hidden;
                        m_3dgridForOEM.Visibility = Visibility.Visible;
                        m_3dgridForApp.Visibility = Visibility.Hidden;
                        Mui.SetString(m_FeedText2, 612);
                        break;
                    case 2: //Application selected
                        m_3dgridForWeb.Visibility = Visibility.Hidden;
                        m_3dgridForOEM.Visibility = Visibility.Hidden;
                        m_3dgridForApp.Visibility = Visibility.Visible;
                        Mui.SetString(m_FeedText2, 608);
                        break;
                }
                togglePrefs.ToolTip = Mui.GetString(625);
            }
            catch (Exception) { }
            // Placed after the try, so the site, name and application inputs and the web-logon
            // checkbox are cleared even when a step above threw.
            m_SiteUrl.Clear();
            m_SiteName.Clear();
            m_app.Clear();
            m_chkWeblogon.IsChecked = false;
        }
        /// <summary>
        /// Shows only the grid of the newly selected category, sets the feedback text (the
        /// open-preferences text when the toggle is checked, otherwise the category's own) and
        /// refreshes that grid's data.
        /// </summary>
        private void m_ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering m_ComboBox_SelectionChanged()");

                int SelectedIndex = m_ComboBox.SelectedIndex;
                switch (SelectedIndex)
                {
                    case 0: //Webisite selected
                        m_3dgridForWeb.Visibility = Visibility.Visible;
                        m_3dgridForOEM.Visibility = Visibility.Hidden;
                        m_3dgridForApp.Visibility = Visibility.Hidden;
                        if (togglePrefs.IsChecked == true)
                        {
                            Mui.SetString(m_FeedText2, 614);
                        }
                        else
                        {
                            Mui.SetString(m_FeedText2, 608);
                        }
                        DataGridEventWebsiteQLIconUpdated();
                        break;
                    case 1: //OEM selected
                        m_3dgridForWeb.Visibility = Visibility.Hidden;
                        m_3dgridForOEM.Visibility = Visibility.Visible;
                        m_3dgridForApp.Visibility = Visibility.Hidden;
                        if (togglePrefs.IsChecked == true)
                        {
                            Mui.SetString(m_FeedText2, 614);
                        }
                        else
                        {
                            Mui.SetString(m_FeedText2, 612);
                        }
                        DataGridEventOEMQLIconUpdated();
                        break;
                    case 2: //Application selected
                        m_3dgridForWeb.Visibility = Visibility.Hidden;
                        m_3dgridForOEM.Visibility = Visibility.Hidden;
                        m_3dgridForApp.Visibility = Visibility.Visible;
                        if (togglePrefs.IsChecked == true)
                        {
                            Mui.SetString(m_FeedText2, 614);
                        }
                        else
                        {
                            Mui.SetString(m_FeedText2, 608);
                        }
                        DataGridEventAppQLIconUpdated();
                        break;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Lets the user pick an executable, starting in the Personal folder, and puts its full
        /// path into m_app. A hidden WinForms Form serves as dialog owner and is published through
        /// shell.m_ParentWindow while the dialog is open; both are disposed by the using blocks.
        /// </summary>
        private void m_btnBrowser_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering m_btnBrowser_Click()");
                System.Windows.Forms.OpenFileDialog objOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
                objOpenFileDialog.Filter = "Executable Files(*.exe)|*.exe";
                objOpenFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                using (objOpenFileDialog)
                using (System.Windows.Forms.Form TempForm = new System.Windows.Forms.Form())
                {
                shell.m_ParentWindow = TempForm;
                if (objOpenFileDialog.ShowDialog(TempForm) == System.Windows.Forms.DialogResult.OK)
                {
                    m_app.Text = objOpenFileDialog.FileName;
                }
                // Reset whether the dialog returned OK or not.
                shell.m_ParentWindow = null;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lets the user pick a .url file from the Favorites folder and stores its URL and a
        /// tooltip for the next import. The URL is first read as the URL key of the
        /// InternetShortcut section with CIniManager; when that yields nothing, the file's lines
        /// are scanned instead. Both fields are emptied first, so cancelling leaves no pending
        /// favorite.
        /// </summary>
        private void m_btnFavorites_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                m_strFavoritesTooltip = string.Empty;
                m_strFavorites = string.Empty;
                if (m_objLogger != null) m_objLogger.Trace("Entering m_btnFavorites_Click()");

                System.Windows.Forms.OpenFileDialog objOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
                objOpenFileDialog.Filter = "URL Files(*.url)|*.url";
                objOpenFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Favorites);
                using (objOpenFileDialog)
                using (System.Windows.Forms.Form TempForm = new System.Windows.Forms.Form())
                {
                shell.m_ParentWindow = TempForm;
                if (objOpenFileDialog.ShowDialog(TempForm) == System.Windows.Forms.DialogResult.OK)
                {
                    // The reader is opened here but only used by the line scan below, when the
                    // section read gives an empty URL.
                    using (StreamReader sr = new StreamReader(objOpenFileDialog.FileName))
                    {
                    string URL = "";
                    try
                    {
                        
                        CIniManager objCIniManager = new CIniManager();
                        objCIniManager.MakeIniFile(objOpenFileDialog.FileName);
                        objCIniManager.Read("InternetShortcut", "URL", ref URL);
                        if (m_objLogger != null) m_objLogger.Trace("URL: " + URL);
                    }
                    catch (Exception ex)
                    {
                        if (m_objLogger != null) m_objLogger.Error(ex.ToString() + "in m_btnFavorites_Click()");
                        // A failed section read falls through to the line scan.
                        URL = "";
                    }

                    string str = null;
                    // The tooltip is the file name between the last backslash and the last ".url".
                    // For example, a path ending in "\News.url" gives "News.url", where ".url" is
                    // at 4, so the tooltip is "News"; a name that is only ".url" has the match at
                    // 0 and leaves the tooltip empty.
                    int i = objOpenFileDialog.FileName.LastIndexOf('\\');
                    if (i > 0 && i < objOpenFileDialog.FileName.Length)
                    {
                        string strName = objOpenFileDialog.FileName.Substring(i + 1);
                        i = strName.LastIndexOf(".url");
                        if (i > 0 && i < strName.Length)
                        {
                            m_strFavoritesTooltip = strName.Substring(0, i);
                        }
                    }

                    if (URL == "")
                    {
                        while (sr.Peek() >= 0)
                        {
                            str = sr.ReadLine(); ;
                            string[] strArray = str.Split(new char[] { '=' }, 2);
                            if (strArray[0].ToLower() == "url")
                            {
                                URL = strArray[1];
                                break;
                            }
                        }
                    }
                    // The scanned value is kept whole, as the section read keeps it; the import
                    // adds "http://" only to a value without a scheme.
                    m_strFavorites = URL;
                    }
                }

                // Reset whether or not a file was chosen.
                shell.m_ParentWindow = null;
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null) m_objLogger.Error(ex.ToString() + "in m_btnFavorites_Click()");
            }
        }

        /// <summary>
        /// Only writes a trace entry.
        /// </summary>
        private void m_btnBoomarks_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_objLogger != null) m_objLogger.Trace("Entering m_btnBoomarks_Click()");
            }
            catch (Exception)
            {
            }
        }

        //Handle Import button click event
        private void m_btnImport_Click(object sender, RoutedEventArgs e)
        {
            // Validates, then imports. Valid input is either a site URL and name both filled, with
            // the URL answering a request, or both empty; in either case a filled application path
            // must exist, and exactly one of URL or name filled is invalid. Then the typed site,
            // the registered websites (when checked) and a pending favorite become website icons
            // with downloaded favicons, and the executable becomes an application icon. For
            // example, only a path filled is valid and imports just the application.
            try
            {
                bool blnSaved2DB = false;
                bool blnInputValid = false;

                if (m_objLogger != null) m_objLogger.Trace("Entering m_btnImport_Click()");
                if (m_SiteUrl.Text != null && m_SiteUrl.Text != "" && m_SiteName.Text != null && m_SiteName.Text != "")
                {
                    try
                    {
                        if (!(m_SiteUrl.Text.Contains(@"http:\")) && !(m_SiteUrl.Text.Contains("http://")) 
                            && !(m_SiteUrl.Text.Contains("https://")) && !(m_SiteUrl.Text.Contains(@"https:\")))
                        {
                            WebRequest wReq = WebRequest.Create("http://" + m_SiteUrl.Text);
                            // GetResponse throws for an unreachable site or an error status, so
                            // such a URL is rejected; the response is closed right away, since
                            // only reachability is checked.
                            WebResponse wResp = wReq.GetResponse();
                            wResp.Close();
                        }
                        else
                        {
                            WebRequest wReq = WebRequest.Create(m_SiteUrl.Text);
                            WebResponse wResp = wReq.GetResponse();
                            wResp.Close();
                        }
                        if (m_app.Text != null && m_app.Text != "")
                        {
                            if (!File.Exists(m_app.Text))
                            {
                                m_app.Clear();
                                Mui.SetString(m_FeedText2, 637);
                                // The return skips the clearing at the end, so URL and name stay
                                // filled and only the bad path is emptied.
                                return; 
                            }
                        }
                        blnInputValid = true;
                    }
                    catch (Exception ex)
                    {
                        // A failing request or lookup rejects the whole input: URL and name are
                        // cleared, and the path only when it doesn't exist.
                        if (m_objLogger != null) m_objLogger.Error(ex.ToString());
                        m_SiteUrl.Clear();
                        m_SiteName.Clear();
                        if (m_app.Text != null && m_app.Text != "")
                        {
                           if (!File.Exists(m_app.Text))
                            {
                                m_app.Clear();
                            }
                        }
                        Mui.SetString(m_FeedText2, 637);
                        return;
                    }
                    
                }
                else if(m_SiteUrl.Text == null || m_SiteUrl.Text == "")
                {
                   // Reached when the URL is empty; with a name typed, the input stays invalid.
                   if (m_SiteName.Text == null || m_SiteName.Text == "")
                    {
                        if (m_app.Text != null && m_app.Text != "")
                        {
                            if (!File.Exists(m_app.Text))
                            {
                                m_app.Clear();
                                Mui.SetString(m_FeedText2, 637);
                                return; 
                            }
                        }
                        blnInputValid = true;
                    }
                }
                // Covers a URL typed without a name and a name typed without a URL.
                if (!blnInputValid)
                {
                    if (m_app.Text != null && m_app.Text != "")
                    {
                        if (!File.Exists(m_app.Text))
                        {
                            m_app.Clear();
                        }
                    }
                    m_SiteUrl.Clear();
                    m_SiteName.Clear();
                    Mui.SetString(m_FeedText2, 637);
                    return;
                }
                // Collects the website icons from up to three sources; objQLIcon is given a fresh
                // instance for each.
                List<QLIcon> lstSiteQLIcon = new List<QLIcon>();
                QLIcon objQLIcon = new QLIcon();

                // The typed URL is stored as both URI and launch path; only the URI is normalized
                // later, so the launch path keeps the text as typed.
                if (m_SiteUrl.Text != null && m_SiteUrl.Text != "" && m_SiteName.Text != null && m_SiteName.Text != "")
                {
                    if (m_objLogger != null) m_objLogger.Trace("Save Sites and Widgets");
                    objQLIcon.QLIconTip = m_SiteName.Text;
                    objQLIcon.QLIconType = eQLIconType.ExternalDataBase;
                    objQLIcon.QLIconUri = m_SiteUrl.Text;
                    objQLIcon.QLIconLaunchPath = m_SiteUrl.Text;
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("Website QLIconTip: " + objQLIcon.QLIconTip);
                        m_objLogger.Trace("Website QLIconLaunchPath: " + objQLIcon.QLIconLaunchPath);
                    }
                    lstSiteQLIcon.Add(objQLIcon);
                }

                #region Save Website
                // Registered websites are added only when the checkbox is checked; its Checked
                // handler unchecks it when the list is empty.
                if (m_chkWeblogon.IsChecked == true)
                {
                    if (m_objLogger != null) m_objLogger.Trace("Save Websites");
                    if (WebsiteLogon.m_lstRegisteredWebsites.Count > 0)
                    {
                        foreach (RegisteredWebsite objRegisteredWebsite in
                            WebsiteLogon.m_lstRegisteredWebsites)
                        {
                            objQLIcon = new QLIcon();
                            objQLIcon.QLIconTip = objRegisteredWebsite.WebSiteName;
                            objQLIcon.QLIconType = eQLIconType.ExternalDataBase;
                            objQLIcon.QLIconUri = objRegisteredWebsite.Address;
                            objQLIcon.QLIconLaunchPath = objRegisteredWebsite.Address;
                            if (m_objLogger != null)
                            {
                                m_objLogger.Trace("Website QLIconTip: " + objQLIcon.QLIconTip);
                                m_objLogger.Trace("Website QLIconLaunchPath: " + objQLIcon.QLIconLaunchPath);
                            }
                            // Addresses ending in ".exe" are skipped and only traced.
                            if (objRegisteredWebsite.Address.EndsWith(".exe") == false)
                            {
                                lstSiteQLIcon.Add(objQLIcon);
                            }
                            else
                            {
                                if (m_objLogger != null) m_objLogger.Trace("Patch for Application, wait Robin's work in WDS");
                            }
                        }
                    }
                }
                #endregion


                #region Save Favorites
                // A pending favorite is added once and then cleared to null; its tooltip can be
                // empty when no name was derived.
                if (m_strFavorites != "" && m_strFavorites != null)
                {
                    if (m_objLogger != null) m_objLogger.Trace("Save Favorites");
                    objQLIcon = new QLIcon();
                    objQLIcon.QLIconTip = m_strFavoritesTooltip;
                    objQLIcon.QLIconType = eQLIconType.ExternalDataBase;
                    objQLIcon.QLIconUri = m_strFavorites;
                    objQLIcon.QLIconLaunchPath = m_strFavorites;
                    if (m_objLogger != null)
                    {
                        m_objLogger.Trace("Website QLIconTip: " + objQLIcon.QLIconTip);
                        m_objLogger.Trace("Website QLIconLaunchPath: " + objQLIcon.QLIconLaunchPath);
                    }
                    lstSiteQLIcon.Add(objQLIcon);
                    m_strFavorites = null;
                }
                #endregion Save Favorites

                #region Add Site To DB
                // For each website icon: normalize the URI, download "/favicon.ico" under it,
                // store the image as PNG keyed by the normalized URI, and add the icon to the
                // website category. When any step throws, an image record without data and marked
                // as not existing is added instead and the icon is still added.
                if (lstSiteQLIcon.Count > 0)
                {
                    if (m_objLogger != null) m_objLogger.Trace("Save to WebsiteQLDB");

                    QLImage objQLImage = null;

                    HttpWebRequest myHttpWebRequest = null;
                    HttpWebResponse myHttpWebResponse = null;
                    List<QLIcon> lstQLIconDownload = null;

                    foreach (QLIcon objSiteQLIcon in lstSiteQLIcon)
                    {

                        if (m_objLogger != null) m_objLogger.Trace("Downloading a website icon... ");
                   
                            try
                            {

                                if (!objSiteQLIcon.QLIconUri.StartsWith("http://") &&
                                    !objSiteQLIcon.QLIconUri.StartsWith(@"http:\\") &&
                                    !objSiteQLIcon.QLIconUri.StartsWith(@"https:\\") &&
                                    !objSiteQLIcon.QLIconUri.StartsWith("https://"))
                                {
                                    objSiteQLIcon.QLIconUri = "http://" + objSiteQLIcon.QLIconUri;
                                }

                                if (objSiteQLIcon.QLIconUri.EndsWith("/"))
                                {
                                    objSiteQLIcon.QLIconUri = objSiteQLIcon.QLIconUri.TrimEnd("/".ToCharArray());
                                }
                                else if (objSiteQLIcon.QLIconUri.EndsWith("\\"))
                                {
                                    objSiteQLIcon.QLIconUri = objSiteQLIcon.QLIconUri.TrimEnd("\\".ToCharArray());
                                }

                                if (m_objLogger != null) m_objLogger.Trace("Create a HttpWebRequest. ");
                                myHttpWebRequest = (HttpWebRequest)WebRequest.Create(objSiteQLIcon.QLIconUri + "/favicon.ico");
                                // Timeout in milliseconds for GetResponse; a slower site falls
                                // into the catch and gets no image.
                                myHttpWebRequest.Timeout = 2500;
                                if (m_objLogger != null) m_objLogger.Trace("Get response from a HttpWebRequest. "); 
                                myHttpWebResponse = (HttpWebResponse)myHttpWebRequest.GetResponse();
                                if (m_objLogger != null) m_objLogger.Trace("Read stream from a HttpWebResponse. ");
                                // Image.FromStream throws when the body isn't a decodable image,
                                // which also leads to the catch.
                                System.Drawing.Image imgSiteIcon = System.Drawing.Image.FromStream(
                                                                       myHttpWebResponse.GetResponseStream());
                                MemoryStream imgSiteIcon_Stream = new MemoryStream();
                                // Re-encoded as PNG in memory, so the stored bytes are PNG
                                // whatever format the site served.
                                imgSiteIcon.Save(imgSiteIcon_Stream, System.Drawing.Imaging.ImageFormat.Png);
                                imgSiteIcon.Dispose();
                                
                                myHttpWebResponse.Close();
                                myHttpWebRequest.Abort();

                                objQLImage = new QLImage();
                                objQLImage.QLImageUri = objSiteQLIcon.QLIconUri;
                                // The image record is keyed by the normalized URI, the same value
                                // GetImageFromQLData later looks the image up with.
                                objQLImage.QLImageData = imgSiteIcon_Stream.ToArray();
                                objQLImage.IsQLImageExist = true;

                                if (m_objLogger != null) m_objLogger.Trace("Calling IsQLImageExist(). "); 
                                // An existing record for this URI is updated; otherwise a new one
                                // is added.
                                if (QuickLaunchModule.GetInstance().IsQLImageExist(objSiteQLIcon.QLIconUri))
                                {
                                    if (m_objLogger != null) m_objLogger.Trace("Calling UpdateQLImage(). ");
                                    QuickLaunchModule.GetInstance().UpdateQLImage(objSiteQLIcon.QLIconUri, objQLImage);
                                }
                                else
                                {
                                    if (m_objLogger != null) m_objLogger.Trace("Calling AddQLImage(). ");
                                    QuickLaunchModule.GetInstance().AddQLImage(objQLImage);
                                }

                                lstQLIconDownload = new List<QLIcon>();
                                lstQLIconDownload.Add(objSiteQLIcon);
                                if (m_objLogger != null) m_objLogger.Trace("Calling AddQLIconForUser(). ");
                                // Each icon is added on its own, always to the website category.
                                QuickLaunchModule.GetInstance().AddQLIconForUser(m_strUserName, m_strDomainName, eQLIconDataBaseType.Website, lstQLIconDownload);
                            }
                            catch (Exception ex)
                            {
                                if (m_objLogger != null) m_objLogger.Error("Exception Occured in Downloading Web Icon: " + objSiteQLIcon.QLIconUri + ": " + ex.Message);
                                if (m_objLogger != null) m_objLogger.Error("And now use IE's Icon instead");
                                if (myHttpWebResponse != null)
                                {
                                    myHttpWebResponse.Close();
                                }

                                // The fallback record holds no data and has IsQLImageExist false;
                                // the icon itself is added the same way as on success.
                                objQLImage = new QLImage();
                                objQLImage.QLImageUri = objSiteQLIcon.QLIconUri;
                                objQLImage.IsQLImageExist = false;
                                QuickLaunchModule.GetInstance().AddQLImage(objQLImage);
                                lstQLIconDownload = new List<QLIcon>();
                                lstQLIconDownload.Add(objSiteQLIcon);
                                QuickLaunchModule.GetInstance().AddQLIconForUser(m_strUserName, m_strDomainName, eQLIconDataBaseType.Website, lstQLIconDownload);
                            }                          
                    }

                    if (m_objLogger != null) m_objLogger.Trace("Refresh website icon to UI. "); 
                    // One refresh after the loop; the import counts as saved even when every
                    // download failed, since the fallback still adds the icons.
                    DataGridEventWebsiteQLIconUpdated();
                    blnSaved2DB = true;

                    if (m_objLogger != null) m_objLogger.Trace("Downloaded a website icon. "); 

                }
                #endregion

                #region Save Application
                // Builds an application icon from the path, which validation has already checked
                // exists. For "C:\Tools\edit.exe" the last backslash is at 8, AppName is
                // "edit.exe", ".exe" is at 4, and the tip becomes "edit"; without a ".exe" ending,
                // the whole file name is the tip.
                if (m_app.Text != "" && m_app.Text != null)
                {
                    if (m_objLogger != null) m_objLogger.Trace("Save Client Applications");
                    int iStart = m_app.Text.LastIndexOf('\\');
                    // A path without a backslash, or with its only one at 0, adds no icon, but the
                    // grid is still refreshed and the import counts as saved.
                    if (iStart > 0 && iStart < m_app.Text.Length)
                    {
                        objQLIcon = new QLIcon();

                        string AppName = m_app.Text.Substring(iStart + 1);
                        int iEnd = AppName.LastIndexOf(".exe");
                        if (iEnd > 0 && iEnd < AppName.Length - 1)
                        {
                            objQLIcon.QLIconTip = AppName.Substring(0, iEnd);
                        }
                        else
                        {
                            objQLIcon.QLIconTip = m_app.Text.Substring(iStart + 1);
                        }
                        // ExternalNoDataBase makes GetImageFromQLData extract the icon from the
                        // executable at the URI.
                        objQLIcon.QLIconType = eQLIconType.ExternalNoDataBase;
                        objQLIcon.QLIconUri = m_app.Text;
                        objQLIcon.QLIconLaunchPath = m_app.Text;

                        List<QLIcon> lstAppQLIcon = new List<QLIcon>();
                        lstAppQLIcon.Add(objQLIcon);

                        if (m_objLogger != null) m_objLogger.Trace("Save to AppQLDB");
                        QuickLaunchModule.GetInstance().AddQLIconForUser(m_strUserName, m_strDomainName, eQLIconDataBaseType.Application, lstAppQLIcon);
                    }
                    DataGridEventAppQLIconUpdated();
                    blnSaved2DB = true;
                }
                #endregion

                // The success text appears only when something was added; when there was nothing
                // to import, the feedback text stays as it was.
                if (blnSaved2DB)
                {
                    Mui.SetString(m_FeedText2, 634);
                }
            }
            catch (Exception)
            {
                // Any exception outside the inner handling shows the failure text; the inputs are
                // still cleared below.
                Mui.SetString(m_FeedText2, 635);
            }

            // Runs after success and after the outer catch, but not after the early returns of the
            // validation.
            m_SiteUrl.Clear();
            m_SiteName.Clear();
            m_app.Clear();
            m_chkWeblogon.IsChecked = false;
        }

        /// <summary>
        /// Loads the registered websites into the static list; when none exist the checkbox is
        /// unchecked again and a message is shown, so a checked box at import time means the list
        /// had entries when it was checked.
        /// </summary>
        private void m_chkWeblogon_Checked(object sender, RoutedEventArgs e)
        {
            m_objWebsitelogon.GetRegisteredWebSites();
            if (WebsiteLogon.m_lstRegisteredWebsites.Count <= 0)
            {
                m_chkWeblogon.IsChecked = false;
                Mui.SetString(m_FeedText2, 633);
            }
        }
        #endregion DataGrid Event Handler

        /// <summary>
        /// Deletes the right-clicked icon from a grid: the menu item's Name picks the category and
        /// currenItem supplies the tooltip that identifies the icon. The removed icon is discarded,
        /// so the entry leaves the store rather than moving to a finger.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string nameOf = ((MenuItem)sender).Name;

                eQLIconDataBaseType eqldbType = eQLIconDataBaseType.Undefine;
                switch (nameOf)
                {
                    case "WebSiteMenu":
                        eqldbType = eQLIconDataBaseType.Website;
                        break;
                    case "OEMMenu":
                        eqldbType = eQLIconDataBaseType.OEM;
                        break;
                    case "AppMenu":
                        eqldbType = eQLIconDataBaseType.Application;
                        break;
                    default:
                        // Returns before currenItem is cleared, so an unknown menu name leaves it
                        // set.
                        return;
                }

                if (currenItem != null)
                {
                    if (m_objLogger != null) m_objLogger.Trace("Delete item from datagrid");
                    QLIcon objQLIcon = null;
                    // The removed icon comes back by reference and is not used.
                    QuickLaunchModule.GetInstance().RemoveQLIconForUser(m_strUserName, m_strDomainName, eqldbType, currenItem.ToolTipForDG, ref objQLIcon);
                    DataGridEventQLIconUpdated();
                }
            }
            catch (Exception ex)
            {
                if (m_objLogger != null) m_objLogger.Error("Exception in MenuItem_Click: " + ex.ToString());
            }
            // Cleared after each handled click, so the next delete needs a new context-menu
            // opening.
            currenItem = null;
        }

        /// <summary>
        /// Runs when a row's context menu opens and records that row's data item in currenItem for
        /// MenuItem_Click; sender is expected to be the grid's DataRow.
        /// </summary>
        public void CellContextMenuOpening(Object sender, ContextMenuEventArgs e)
        {
            try
            {
                // Replaces the previous right-click's item before the lookup, so a failed lookup
                // can't leave the earlier item to be used by the next delete.
                currenItem = new QLImageForDG();
                DataRow dgItem = (DataRow)sender;
                // The item is looked up through the containers of the grid the row belongs to. If the
                // cast or lookup throws, currenItem keeps the empty instance created just above.
                DataGridControl dgGrid = m_3dgridForOEM.IsAncestorOf(dgItem) ? m_3dgridForOEM : (m_3dgridForApp.IsAncestorOf(dgItem) ? m_3dgridForApp : m_3dgridForWeb);
                // The grid is chosen by ancestry: OEM first, then application, with the website
                // grid as the default when neither contains the row; the result is cast to the
                // grid's item type, QLImageForDG.
                currenItem = (QLImageForDG)dgGrid.GetItemFromContainer(dgItem);
            }
            catch (Exception ex)
            {
                if (m_objLogger != null) m_objLogger.Error("Exception in CellContextMenuOpening: " + ex.ToString());
            }
        }

        #endregion DataGrid Methods
        #endregion Methods
    }
}
