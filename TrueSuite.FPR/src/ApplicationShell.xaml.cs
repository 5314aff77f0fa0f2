/*
 * Hosts the main window for sensor enrollment and management. The window restores its per-user
 * size from an ini file. It then shows either the sensor-discovery and enrollment pages or the
 * manager panels, depending on whether the session user is enrolled, and its maximize and minimize
 * handlers keep one side panel loaded at a time. LaunchFPR loads the stored settings, applies the
 * theme and arms AutoLock. When the AutoLock timer elapses, LockApp runs on the UI thread: it
 * closes open dialogs, hides the window and shows it again only if the user verifies, otherwise
 * closes it. Left or right clicks, mouse moves and key releases restart that timer, and for one
 * SDK type session lock and unlock messages close and reopen the sensor system around a running
 * enrollment.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using NLog;
using System.Windows.Media.Animation;
using TrueSuite.TBAUtilities;
using System.Windows.Threading;
using Xceed.Wpf.DataGrid;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Input;
using System.Windows.Shapes;
using TrueSuite.OAE.Stub;
using TrueSuite.OAE.Domain;
using System.Windows.Resources;
using System.Windows.Shell;


using WF = System.Windows.Forms; 

using System.Threading;


namespace TrueSuite.FPR
{
    /// <summary>
    /// Interaction logic for ApplicationShell.xaml
    /// </summary>
    public partial class ApplicationShell : Window, IApplicationShell
    {
        /// <summary>
        /// Win32 message number that LockApp posts to the message box and print dialog windows it
        /// finds to ask them to close; PostMessage only queues it and returns without waiting.
        /// </summary>
        private const int WM_CLOSE = 0x10;

        /// <summary>
        /// Used by the Loaded handler to bring the process's main window to the front after the
        /// manager view is shown for an enrolled user.
        /// </summary>
        [DllImport("User32.dll")]
        internal static extern bool SetForegroundWindow(IntPtr window);
        /// <summary>
        /// With a null class, FindWindow matches a top-level window by exact title; LockApp uses it
        /// for the message box, and a zero handle means none is open.
        /// </summary>
        [DllImport("User32.dll")]
        internal static extern IntPtr FindWindow(String lpClassName, String lpWindowName);
        /// <summary>
        /// With zero parent and zero child-after handles, FindWindowEx searches top-level windows
        /// for the given class and title; LockApp uses it to find the print dialog.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);
        [DllImport("User32.dll")]
        internal static extern bool PostMessage(System.IntPtr hWnd, uint Msg, int wParam, int lParam);
        /// <summary>
        /// The returned language ID picks the help folder in ImageHelpBtn_Click.
        /// </summary>
        [DllImport("Kernel32.dll")]
        internal static extern ushort GetSystemDefaultLangID();
        [DllImport("AT9LEDWrapper.dll", CharSet = CharSet.Auto)]
        public static extern int AFSSSupportLED();

        /// <summary>
        /// Static, so it is shared by every shell instance; the constructor fills it from
        /// COAEStub.GetInstance, and the session and lock handlers query and drive the sensor
        /// through it.
        /// </summary>
        private static TrueSuite.OAE.Stub.IOAEStub m_isensorStub=null;
        /// <summary>
        /// Taken from ApplicationController.Current in the constructor; used to abort enrollment on
        /// close and whenever the admin panel is left.
        /// </summary>
        private IApplicationController controller = null;
        /// <summary>
        /// Set only while the About dialog is open, so that LockApp can close it; null at all other
        /// times.
        /// </summary>
        private AboutYourReaderPanel m_objAboutReaderPanel;
        private CRegistryServices m_RegistryServices = null;
        private CLoginUserUtilities m_CLoginUserUtilities = null;
        /// <summary>
        /// Created once in the constructor and moved between mainContent (enrollment view) and the
        /// admin panel's host (manager view); as a WPF element it can have only one parent at a
        /// time.
        /// </summary>
        public EnrollmentPanel m_objEnrollmentPanel = null;          
        private String m_strHelpSection = null;
        private InitialSetup m_initializeSetup = null;
        /// <summary>
        /// Set from outside while a Windows Forms dialog is open; LockApp closes that dialog and
        /// sets this back to null.
        /// </summary>
        public System.Windows.Forms.Form m_ParentWindow = null;
        /// <summary>
        /// LockApp searches for a Print dialog only while this is true, and clears it afterwards.
        /// </summary>
        public bool bIsInPrinting = false;
        public bool bIsInMainFrame = false;


        /// <summary>
        /// Stays null when NLog could not supply the logger, which is why each log call below
        /// checks it first.
        /// </summary>
        private NLog.Logger m_objLogger = null;
        /// <summary>
        /// Kept between help clicks so a later click can kill the viewer started by the previous
        /// one.
        /// </summary>
        private Process m_psHelp = null;
        WindowsSessionMessageHandler m_objmessageHandler = null;
        /// <summary>
        /// True only between a session lock or disconnect that closed the sensor system and the
        /// next unlock or connect that reinitializes it.
        /// </summary>
        private bool m_bIsWBFSystemClosed = false;

        /// <summary>
        /// Matches LockApp's signature so LockOffTimer_Event can marshal LockApp to the dispatcher
        /// thread.
        /// </summary>
        private delegate void DoLockApp();

        public ApplicationShell()
        {
            m_RegistryServices = new CRegistryServices();
            m_CLoginUserUtilities = new CLoginUserUtilities();
            m_strHelpSection = "TrueSuite.Help.chm";
            m_initializeSetup = new InitialSetup();
            try
            {
                // If the logger cannot be obtained, the field is left null and UI setup still
                // continues below.
                m_objLogger = NLog.LogManager.GetLogger("TrueSuite.FPR.log");
                if (m_objLogger != null)
                    m_objLogger.Trace("Application Shell");
            }
            catch (Exception ex)
            {
                m_objLogger = null;
            }
            try
            {
                InitializeComponent();
                double width;
                double height;
                bool bNormal = true;

                // Width and height stay 0 when the ini holds no saved size or it could not be
                // parsed; the window then keeps its XAML size.
                InitApplicationSize(out width, out height, out bNormal);

                // Both values must be non-zero. For example, a saved "1024", "768" and "Maximized"
                // sets 1024 by 768 and then the Maximized state. A width of "1024" with an
                // unreadable height leaves height at 0, so resizing is skipped.
                if (width != 0 && height != 0)
                {

                    this.Height = height;
                    this.Width = width;
                    if (bNormal == true)
                    {
                        this.WindowState = System.Windows.WindowState.Normal;
                    }
                    else
                        this.WindowState = System.Windows.WindowState.Maximized;
                }
                // Singleton stub, used below for the SDK type checks and kept in the static field
                // for the lock and session handlers.
                m_isensorStub = COAEStub.GetInstance();
                m_objEnrollmentPanel = new EnrollmentPanel();

                // The named elements that no code below fills (the tweets title, the help button and
                // those of the hosted panels) get their text from the string table by name.
                TrueSuite.TBAUtilities.ProjectGlobal.LoadStrings(LayoutRoot);
                TrueSuite.TBAUtilities.Mui.SetString(this.m_HelpText, 603);

                // Set default label
                TrueSuite.TBAUtilities.Mui.SetString(m_AboutText, 130);
                TrueSuite.TBAUtilities.Mui.SetString(m_ActiveUser, 134);
                TrueSuite.TBAUtilities.Mui.SetString(m_WebsiteLabel, 493);
                TrueSuite.TBAUtilities.Mui.SetString(m_MysettingLabel, 291);
                TrueSuite.TBAUtilities.Mui.SetString(m_FilelockLabel, 198);
                TrueSuite.TBAUtilities.Mui.SetString(m_QuicklaunchLabel, 330);

                // Help About tooltip
                m_HelpAndAboutButton.ToolTip = TrueSuite.TBAUtilities.Mui.GetString(644);

                // Active user name
                m_Data.Content = System.Environment.UserName;

                // With custom ID 0 and the eSDK_BRALAZO_ONLY SDK type, the layout's child at index
                // 1 is removed, and the website panel host is collapsed to zero height with its
                // resources cleared.
                if ((InstallationUtilities.GetCustomID() == 0) && (eSDKType.eSDK_BRALAZO_ONLY == m_isensorStub.GetSDKType()))
                {
                    m_LayoutControl.Children.RemoveAt(1);
                    m_WebsitePanelPanel.Height = 0;
                    m_WebsitePanelPanel.Resources.Clear();
                    m_WebsitePanelPanel.Visibility = Visibility.Collapsed;                    
                }
                
                // All side panels start hidden; each becomes visible only when its host is
                // maximized, through the handlers at the end of the class.
                m_WebsitePanel.Visibility = Visibility.Hidden;
                m_FileLockPanel.Visibility = Visibility.Hidden;
                m_QuickLaunchCtrl.Visibility = Visibility.Hidden;
                // Back references from the hosted controls to this shell.
                m_AdminPanel.shell   = this;
                m_FileLockPanel.shell = this;
                // The lock module's dialogs are owned by the shell.
                m_FileLockPanel.ParentWindow = this;
                m_WebsitePanel.shell = this;
                FindSensorControl.shell = this;
                m_QuickLaunchCtrl.shell = this;
                // The Loaded handler below reads controller.EnrolledUser, so the controller is
                // obtained and given this shell here in the constructor, before Loaded can fire.
                controller = ApplicationController.Current;
                controller.InitializeShell(this);
                // Session messages are watched only for the eSDK_BRALAZO_ONLY SDK type; otherwise
                // m_objmessageHandler stays null and the finalizer skips the unsubscription.
                if (eSDKType.eSDK_BRALAZO_ONLY == m_isensorStub.GetSDKType())
                {
                    m_objmessageHandler = new WindowsSessionMessageHandler();
                    m_objmessageHandler.WindowsSessionMessageRecieved += new WindowsSessionMessageDelegate(m_messageHandler_WindowsSessionMessageRecieved);
                }

                // Unsubscribed again in Closing. Removing with a new delegate instance works
                // because delegate equality compares target and method.
                AutoLock.LockUpdates += new AutoLock.LockEventHandler(LockOffTimer_Event);

                // On Closed, ApplicationShellClosedPre aborts any enrollment the controller is
                // still running.
                this.Closed += (d, e) => ApplicationShellClosedPre();

                this.Closing +=( d, e) => AutoLock.LockUpdates -= new AutoLock.LockEventHandler(LockOffTimer_Event);

                
                // Runs after construction. A user without enrollment sees the discovery pages; an
                // enrolled user goes straight to the manager view, and the main window is brought
                // to the front.
                this.Loaded += (d, e) =>
                    {
                                if (controller.EnrolledUser == false)
                                {
                                    ShowDiscoveryFlipPanel();
                                }
                                else
                                {
                                    ShowTrueSuiteManager(5);
                                    ApplicationShell.SetForegroundWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);    
                                }


                    
                    };

                // be sure the app launcher intialized
                CApplicationLauncher.GetInstance();
            }
            catch (Exception exp)
            {
                // Any failure during setup is logged by message only and the window is closed; the
                // finally block still runs afterwards.
                if (m_objLogger != null)
                    m_objLogger.Error(exp.Message);
                Close();
            }
            finally
            {
                GC.Collect();
                GC.Collect();
                
            }
        }

        /// <summary>
        /// Reads the saved size from the current "domain/user" section of TrueSuite.Size.ini in the
        /// data directory, which is the same section and keys that Window_SizeChanged writes.
        /// Returns false only when reading or parsing threw; the out values then hold whatever was
        /// set before the exception.
        /// </summary>
        public bool InitApplicationSize(out double width, out double height, out bool bNormal)
        {
            // These defaults mean no saved size: 0 by 0 in the Normal state.
            width = 0;
            height = 0;
            bNormal = true;
           
            bool bret = true;
            try
            {
                string strdatafilepath = "";
                // The data directory is filled in by ref, and the file name is appended with no
                // separator, so the returned directory has to end with one.
                TrueSuite.TBAUtilities.CDBUtilities.GetInstance().GetDataDirPath(ref strdatafilepath);
                TrueSuite.TBAUtilities.CIniManager iniManager = new TrueSuite.TBAUtilities.CIniManager();
                iniManager.MakeIniFile(strdatafilepath + "TrueSuite.Size.ini");
                string valueWidth = "";
                string valueHeight = "";
                string valueWindowState = "";

                // All three keys sit under a section named from the Windows domain and user name,
                // so each account keeps its own window size.
                iniManager.Read(Environment.UserDomainName + "/" + Environment.UserName, "Width", ref valueWidth);
                iniManager.Read(Environment.UserDomainName + "/" + Environment.UserName, "Height", ref valueHeight);
                iniManager.Read(Environment.UserDomainName + "/" + Environment.UserName, "WindowState", ref valueWindowState);

                // Both values must be present; if either is empty, both outputs stay 0.
                if (valueWidth != "" && valueHeight != "")
                {

                    width = Convert.ToDouble(valueWidth);
                    height = Convert.ToDouble(valueHeight);
                    // Any WindowState other than exactly "Maximized", including an empty value,
                    // keeps bNormal true.
                    if ("Maximized" == valueWindowState)
                    {
                        bNormal = false;
                    }

                }

                bret = true;
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Error(ex.ToString());

                bret = false;
            }
            return bret;
        }

        #region interface for enrollment panel ;
        /// <summary>
        /// Switches from the discovery pages to the enrollment view by placing the shared
        /// enrollment panel in mainContent. Because WPF allows one parent per element, the panel
        /// must not sit in the admin panel's host when this runs.
        /// </summary>
        public void ShowEnrollmentControls()
        {
            if (m_objLogger != null)
                m_objLogger.Trace("Entering ---");
            //Clear off all the animations prior to load.
            m_ItemsCtrl.Resources.Clear();
            // Collapsed rather than Hidden, so the discovery panel stops taking layout space.
            DiscoveryFlipPanel.Visibility = Visibility.Collapsed;
            GC.Collect();
            EnrollmentControls.Visibility =  Visibility.Visible;
            mainContent.Children.Add(m_objEnrollmentPanel);
          
        }

        /// <summary>
        /// Turns navigation status off, builds the two discovery pages into m_ItemsCtrl, and shows
        /// the discovery panel in place of the enrollment view.
        /// </summary>
        public void ShowDiscoveryFlipPanel()
        {
            ApplicationController.Current.IsNavigationStatus = false;

            // The discovery pages in the order of FindSensorControl.m_bInFirstPage: the sensor and its
            // video (page 1); after Yes, the enrollment video and how to swipe (page 2), whose Start
            // (page 3) calls ShowEnrollmentControls and whose other button goes back to page 1.
            StackPanel objSensorPage = new StackPanel();
            StackPanel objSwipePage = new StackPanel();
            objSensorPage.Children.Add(new FindSensorControl());
            objSensorPage.Children.Add(new SensorDiscoveryVideoPlayerControl());
            objSwipePage.Children.Add(new VideoPlayerControl());
            objSwipePage.Children.Add(new HowToSwipeControl());
            // The pages stay in locals that the objFlip lambda below captures, which is how the
            // handler finds them on every later click.
            m_ItemsCtrl.Items.Add(objSensorPage);
            m_ItemsCtrl.Items.Add(objSwipePage);
            // The pages' buttons only set the page number; the panel flips to it after each click.
            RoutedEventHandler objFlip = (s, e) =>
            {
                // Example: a page number of 2 shows only the swipe page. A value of 3 matches
                // neither test, so both pages collapse while ShowEnrollmentControls takes over.
                objSensorPage.Visibility = FindSensorControl.m_bInFirstPage == 1 ? Visibility.Visible : Visibility.Collapsed;
                objSwipePage.Visibility = FindSensorControl.m_bInFirstPage == 2 ? Visibility.Visible : Visibility.Collapsed;
            };
            // Click is a bubbling routed event, so a click on any button inside either page
            // reaches this handler on m_ItemsCtrl after the button's own handler has set the page
            // number.
            m_ItemsCtrl.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, objFlip);
            // Applies the current page number once now, before any click happens.
            objFlip(null, null);

            // Hidden, unlike the Collapsed used elsewhere, keeps the enrollment controls' layout
            // space.
            EnrollmentControls.Visibility = Visibility.Hidden;
            DiscoveryFlipPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Switches to the manager view: the discovery and enrollment views go away, navigation
        /// status is turned on, and the enrollment panel is moved into the admin panel's host.
        /// </summary>
        public void ShowTrueSuiteManager(int PageIndex)
        {
            EnrollmentControls.Margin = new Thickness(290, 0, 0, 0);
            ApplicationController.Current.IsNavigationStatus = true;
            DiscoveryFlipPanel.Visibility = Visibility.Hidden;
            // Clearing mainContent first detaches the enrollment panel if the enrollment view held
            // it. Its Parent then becomes null, and the test below moves it into the admin panel.
            mainContent.Children.Clear();
            EnrollmentControls.Visibility =  Visibility.Collapsed;
            // From inside the manager (ManageUsers after a delete) the panel is already in the admin panel.
            if (m_objEnrollmentPanel.Parent == null)
                m_AdminPanel.EnrollmentPanel.Children.Add(m_objEnrollmentPanel);
            m_LayoutControl.Visibility = Visibility.Visible;
            m_AdminDockPanel.PanelMaximized = true;
            GC.Collect();
        }

        /// <summary>
        /// Hides both the discovery pages and the enrollment view without touching mainContent or
        /// the admin panel.
        /// </summary>
        public void ShowExploreFeaturesPanel()
        {
            DiscoveryFlipPanel.Visibility = Visibility.Hidden;

            EnrollmentControls.Visibility = Visibility.Hidden;
        }
        #endregion ;

        /// <summary>
        /// Finalizer, run on the garbage collector's finalizer thread. It only detaches the session
        /// message handler, and any exception is logged rather than allowed to escape.
        /// </summary>
        ~ApplicationShell()
        {
            try
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Enter ~ApplicationShell() Destructor");

                if (m_objmessageHandler != null)
                    m_objmessageHandler.WindowsSessionMessageRecieved -= new WindowsSessionMessageDelegate(m_messageHandler_WindowsSessionMessageRecieved);
            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Error("Exception Occured in ~ApplicationShell() Destructor(): " + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting ~ApplicationShell() Destructor");
            }
        }

        /// <summary>
        /// Called once the user reaches the main frame. It loads every panel's stored settings
        /// through Administration, applies the theme, configures AutoLock and hooks user activity
        /// to its timer; the Closing handler at the end removes those hooks.
        /// </summary>
        public void LaunchFPR()
        {
       
            if (m_objLogger != null)
                m_objLogger.Trace("Entering");


            Administration administration = new Administration();
            EnrolledUserData enrolledUserData = new EnrolledUserData();
            enrolledUserData = administration.GetAllPanelsDataInInitialization();

            // A null or empty theme keeps the dictionaries that are already merged.
            if (enrolledUserData.Theme != null && enrolledUserData.Theme != "")
                SwitchTheme(enrolledUserData.Theme);

            // Swipe lock stores the maximum trial count and a lockout value equal to the stored
            // duration multiplied by 60, so a duration of 5 becomes 300.
            if (enrolledUserData.IsSwipLockActive)
            {
                AutoLock.m_settings.Number = enrolledUserData.ValueSwipLockMaxTrialTimes;
                AutoLock.m_settings.LockOut = enrolledUserData.ValueSwipLockDuration*60;
                AutoLock.m_settings.IsSwipLockStatus = true;
            }
            else
            {
                AutoLock.m_settings.IsSwipLockStatus = false;
            }
            // With application lock active, the timer gets the stored duration and is restarted
            // from the beginning; when inactive, the timer is stopped and the lock disabled.
            if (enrolledUserData.IsLockAPPActive)
            {
                AutoLock.m_settings.Duration = enrolledUserData.ValueLockAPPDuration;
                AutoLock.EnableLock();
                AutoLock.RestartTimer();
            }
            else
            {
                AutoLock.StopTimer();
                AutoLock.DisableLock();
            }
            

            this.bIsInMainFrame = true;
            // Each of these handlers only restarts the AutoLock timer, so any click, mouse move or
            // key release over the window postpones the lock.
            this.MouseLeftButtonDown += new MouseButtonEventHandler(MouseLeftButtonDown_Event);
            this.MouseMove += new MouseEventHandler(MouseMove_Event);
            this.MouseRightButtonDown += new MouseButtonEventHandler(MouseRightButtonDown_Event);
            this.KeyUp += new KeyEventHandler(App_KeyUp);

            // The new delegate instances match the ones added above, because delegate equality
            // compares target and method.
            this.Closing += new CancelEventHandler((d, e) => 
                {
                    this.MouseLeftButtonDown -= new MouseButtonEventHandler(MouseLeftButtonDown_Event);
                    this.MouseMove -= new MouseEventHandler(MouseMove_Event);
                    this.MouseRightButtonDown -= new MouseButtonEventHandler(MouseRightButtonDown_Event);
                    this.KeyUp -= new KeyEventHandler(App_KeyUp);                
                });
        }

        /// <summary>
        /// True when InitialSetup reports enrollments for the session user returned by
        /// CLoginUserUtilities.
        /// </summary>
        private bool IsUserEnrolled()
        {
            InitialSetup initSetup = new InitialSetup();
            int[] fids;
            int fidCount = 0;
            CLoginUserUtilities loginUtils = new CLoginUserUtilities();
            string userDomain = "";
            string userName = "";
            loginUtils.GetSessionUser(ref userDomain, ref userName);
           
            if (initSetup.IsEnrolledUser(userDomain, userName, out fids, out fidCount) == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true outright for a user without enrollment. For an enrolled user it first tears
        /// down the enrollment and discovery views, then returns InitialSetup's verification result
        /// for that user.
        /// </summary>
        private bool VerifyLoginUser()
        {
            InitialSetup initSetup = new InitialSetup();
            CLoginUserUtilities loginUtils = new CLoginUserUtilities();
            string userDomain = "";
            string userName = "";
            loginUtils.GetSessionUser(ref userDomain, ref userName);
            if (IsUserEnrolled() == true)
            {
                // Clear Enrollment Panel contents
                mainContent.Children.Clear();
                EnrollmentControls.Visibility = Visibility.Collapsed;
                // The discovery panel's children are removed here, not just hidden.
                DiscoveryFlipPanel.Children.Clear();
                DiscoveryFlipPanel.Visibility = Visibility.Collapsed;
                GC.Collect();
                return initSetup.IsUserVerified(userDomain, userName);
            }
            return true;
        }

        /// <summary>
        /// Opens the compiled help file for the system default language in the HTML Help viewer,
        /// hh.
        /// </summary>
        private void ImageHelpBtn_Click(object sender, RoutedEventArgs e)
        {
            ushort uwPrimaryLangid = GetSystemDefaultLangID();

            if (m_objLogger != null)
                m_objLogger.Trace("uwPrimaryLangid is " + uwPrimaryLangid.ToString());

            // Each listed language ID maps to the folder named with the same four hex digits; any
            // other ID falls back to "0409", which is also the starting value.
            string strHelpLocale = "0409";

            switch (uwPrimaryLangid)
            {
                case 0x0404:
                    strHelpLocale = "0404";
                    break;
                case 0x0405:
                    strHelpLocale = "0405";
                    break;
                case 0x0406:
                    strHelpLocale = "0406";
                    break;
                case 0x0407:
                    strHelpLocale = "0407";
                    break;
                case 0x0409:
                    strHelpLocale = "0409";
                    break;
                case 0x040b:
                    strHelpLocale = "040b";
                    break;
                case 0x040c:
                    strHelpLocale = "040c";
                    break;
                case 0x0410:
                    strHelpLocale = "0410";
                    break;
                case 0x0411:
                    strHelpLocale = "0411";
                    break;
                case 0x0412:
                    strHelpLocale = "0412";
                    break;
                case 0x0413:
                    strHelpLocale = "0413";
                    break;
                case 0x0414:
                    strHelpLocale = "0414";
                    break;
                case 0x0415:
                    strHelpLocale = "0415";
                    break;
                case 0x0419:
                    strHelpLocale = "0419";
                    break;
                case 0x041d:
                    strHelpLocale = "041d";
                    break;
                case 0x0804:
                    strHelpLocale = "0804";
                    break;
                case 0x0816:
                    strHelpLocale = "0816";
                    break;
                case 0x0416:
                    strHelpLocale = "0416";
                    break;
                case 0x0c0a:
                    strHelpLocale = "0c0a";
                    break;
                default:
                    strHelpLocale = "0409";
                    break;
                
            }

            // Example: with system directory C:\Windows\System32, GetDirectoryName gives
            // C:\Windows, and the result is
            // mk:@MSITStore:C:\Windows\Help\mui\0409\TrueSuite.Help.chm.
            string strHelpPath = "mk:@MSITStore:";
            strHelpPath = strHelpPath + System.IO.Path.GetDirectoryName(Environment.SystemDirectory);
            strHelpPath += "\\Help\\mui\\";
            strHelpPath += strHelpLocale;
            strHelpPath += "\\";
            strHelpPath += m_strHelpSection;

            if (m_objLogger != null)
                m_objLogger.Trace(strHelpPath);
               

            // The Process object is reused: a viewer still running from an earlier click is killed
            // first, so only one help viewer started by this shell stays open.
            if (m_psHelp != null)
            {
                if (m_psHelp.HasExited == false)
                    m_psHelp.Kill();
                m_psHelp.StartInfo.Arguments = strHelpPath;
                m_psHelp.StartInfo.FileName = "hh";
                m_psHelp.Start();

            }
            else
            {
                m_psHelp = new Process();
                m_psHelp.StartInfo.Arguments = strHelpPath;
                m_psHelp.StartInfo.FileName = "hh";
                m_psHelp.Start();
            }
        }



        /// <summary>
        /// Shows the About dialog modally, owned by the shell. If LockApp closes the dialog,
        /// ShowDialog returns and the field is reset here as usual.
        /// </summary>
        private void BtnClickAbout(object sender, RoutedEventArgs e)
        {
            m_objAboutReaderPanel = new AboutYourReaderPanel();

            m_objAboutReaderPanel.Owner = this;
            m_objAboutReaderPanel.ShowDialog();


            m_objAboutReaderPanel = null;
        }

        private void m_psHelp_Exited(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// Replaces all merged dictionaries with the one compiled from the Themes folder. For
        /// example, "Blue" loads \Themes/Blue.xaml, and DynamicResource references pick up the new
        /// values.
        /// </summary>
        public void SwitchTheme(string theme)
        {
            Uri uri = new Uri(@"\Themes/" + theme + ".xaml", UriKind.Relative);
            if (Resources.MergedDictionaries.Count > 0)
                Resources.MergedDictionaries.Clear();
            Resources.MergedDictionaries.Add(Application.LoadComponent(uri) as ResourceDictionary);
            GC.Collect();
        }

        /// <summary>
        /// Subscribed only for the eSDK_BRALAZO_ONLY SDK type. On a lock or disconnect it closes
        /// the WBF system, but only while an enrollment transaction is running. The flag records
        /// that close, so only the next unlock or connect reinitializes the system, and only once.
        /// </summary>
        private void m_messageHandler_WindowsSessionMessageRecieved(WindowsSessionChangeMessages msg, Int64 data)
        {
            try
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Entering m_messageHandler_WindowsSessionMessageRecieved(): " + msg.ToString());

                if (msg == WindowsSessionChangeMessages.WTS_SESSION_LOCK ||
                    msg == WindowsSessionChangeMessages.WTS_CONSOLE_DISCONNECT ||
                    msg == WindowsSessionChangeMessages.WTS_REMOTE_DISCONNECT)
                {
                    if (m_isensorStub.IsTransactionInProgress() && m_isensorStub.IsEnrollmentInProgress())
                    {
                        if (m_objLogger != null)
                            m_objLogger.Trace("Close WBF System when session is lock/disconnect");
                        
                        m_isensorStub.WBFCloseSystem();
                        m_bIsWBFSystemClosed = true;
                    }
                }
                else if ( msg == WindowsSessionChangeMessages.WTS_SESSION_UNLOCK ||
                        msg == WindowsSessionChangeMessages.WTS_CONSOLE_CONNECT ||
                        msg == WindowsSessionChangeMessages.WTS_REMOTE_CONNECT)
                {
                    if (m_bIsWBFSystemClosed == true)
                    {
                        if (m_objLogger != null)
                            m_objLogger.Trace("Initialize WBF System when session is unlock/connect");
                   
                        m_isensorStub.WBFInitializeSystem();
                        m_bIsWBFSystemClosed = false;
                    }
                }

            }
            catch (Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Error("Exception Occured in m_messageHandler_WindowsSessionMessageRecieved(): " + ex.Message);
            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting m_messageHandler_WindowsSessionMessageRecieved()");
            }
        }

        /// <summary>
        /// AutoLock's timer event. It stops the timer and marks the lock state, aborts a running
        /// authentication, and runs LockApp on the UI thread; it then clears the state and restarts
        /// the timer. Exceptions are swallowed here.
        /// </summary>
        private void LockOffTimer_Event(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Entering LockOffTimer_Event()");

                // Stopping the timer first keeps it from elapsing again during the lock;
                // IsLockAppStatus stays true until LockApp has returned.
                AutoLock.StopTimer();
                AutoLock.m_settings.IsLockAppStatus = true;

                // A running authentication is aborted before the window is locked.
                if(m_isensorStub.IsTransactionInProgress() && m_isensorStub.IsAuthenticationInProgress())
                {
                     m_objLogger.Trace("Abort Authentication when application is locked");
                     m_isensorStub.AbortAuthenticationTransaction();
                }

                // The window belongs to its dispatcher thread. Invoke runs LockApp there and
                // blocks this thread until LockApp, including re-verification, has returned. When
                // the event already arrives on the dispatcher thread, LockApp is not called from
                // here.
                if ((this.Dispatcher.Thread != System.Threading.Thread.CurrentThread)) 
                {
                    if (m_objLogger != null)
                        m_objLogger.Trace("Start a new thread to Lock Application");
                    
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new DoLockApp(LockApp));
                }
                
                // Reached only after LockApp returns, so the next idle period is counted from the
                // end of the lock.
                AutoLock.m_settings.IsLockAppStatus = false;
                AutoLock.RestartTimer();
            }
            catch (Exception)
            {}
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting LockOffTimer_Event()");
            }
        
        }

        /// <summary>
        /// Locks the window for an enrolled session user. It closes the dialogs the shell knows
        /// about, hides the window and asks InitialSetup to verify the user; success shows the
        /// window again and failure closes it. For a user without enrollment nothing happens, and
        /// exceptions are swallowed.
        /// </summary>
        public void LockApp()
        {
            try
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Entering LockApp()");

                InitialSetup initSetup = new InitialSetup();
                CLoginUserUtilities loginUtils = new CLoginUserUtilities();
                int[] fids;
                int fidCount = 0;
                string userDomain = "";
                string userName = "";

                loginUtils.GetSessionUser(ref userDomain, ref userName);
                
                if (initSetup.IsEnrolledUser(userDomain, userName, out fids, out fidCount) == true)
                {
                    // A Windows Forms dialog recorded in m_ParentWindow is closed directly, and
                    // the field is cleared.
                    if (this.m_ParentWindow != null)
                    {
                        if (m_objLogger != null)
                            m_objLogger.Trace("Close dialog such as Save as..., browse, open.....");
                        
                        m_ParentWindow.Close();
                        m_ParentWindow = null;
                    }
                    // Matches a top-level window whose title is the message box type name.
                    // WM_CLOSE is only queued, so the box may still be open when the window hides.
                    IntPtr hMessageBox = FindWindow(null, "TrueSuite.SharedResources.TrueSuiteMessageBox");
                    if (hMessageBox != System.IntPtr.Zero)
                    {
                        if (m_objLogger != null)
                            m_objLogger.Trace("Close Truesuite defined windows");

                        PostMessage(hMessageBox, WM_CLOSE, 0, 0);
                    }

                    // Closing the About dialog ends its ShowDialog call in BtnClickAbout.
                    if (m_objAboutReaderPanel != null)
                    {
                        if (m_objLogger != null)
                            m_objLogger.Trace("Close About dialog");
                        
                        m_objAboutReaderPanel.Close();
                        m_objAboutReaderPanel = null;
                    }
                    // The print dialog is looked for by the standard dialog class and the "Print"
                    // title, only while bIsInPrinting is set; the flag is cleared whether or not a
                    // dialog was found.
                    if (this.bIsInPrinting == true)
                    {
                        IntPtr hPrintDialog = FindWindowEx(System.IntPtr.Zero, System.IntPtr.Zero, "#32770", "Print");
                        if (hPrintDialog != System.IntPtr.Zero)
                        {
                            if (m_objLogger != null)
                                m_objLogger.Trace("Close Print windows");

                            PostMessage(hPrintDialog, WM_CLOSE, 0, 0);
                        }
                        this.bIsInPrinting = false;
                    }

                    if (m_objLogger != null)
                        m_objLogger.Trace("Hide Application");

                    // The window is hidden before verification, so its content is not on screen
                    // while IsUserVerifiedForLock runs.
                    this.Hide();

                    if (initSetup.IsUserVerifiedForLock(userDomain, userName))
                    {
                        if (m_objLogger != null)
                            m_objLogger.Trace("Show Application");

                        this.Show();
                    }
                    else
                    {
                        if (m_objLogger != null)
                            m_objLogger.Trace("Close Application");

                        // Closing here raises Closing and Closed, which unhook the activity and
                        // lock handlers and abort enrollment.
                        this.Close();
                    
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                if (m_objLogger != null)
                    m_objLogger.Trace("Exiting LockApp()");
            }
        }

        /// <summary>
        /// Handler for Closed; aborts, through the controller, any enrollment still running when
        /// the window closes.
        /// </summary>
        private void ApplicationShellClosedPre()
        {
            controller.AbortEnrollment();
        }

        #region GlobalMouseEvent

        /// <summary>
        /// Each activity handler is attached in LaunchFPR and restarts the AutoLock countdown.
        /// </summary>
        private void MouseLeftButtonDown_Event(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            AutoLock.RestartTimer();
        }

        private void MouseMove_Event(object sender, System.Windows.Input.MouseEventArgs e)
        {
            AutoLock.RestartTimer();
        }

        private void MouseRightButtonDown_Event(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            AutoLock.RestartTimer();
        }
        private void App_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            AutoLock.RestartTimer();
        }
        #endregion

        /// <summary>
        /// Provides the dock panel that hosts the main content of the shell.
        /// </summary>
        public DockPanel ContentPanel
        {
            get { return this.mainContent; }
        }

        /// <summary>
        /// On every size change, saves the current size and state under the user's section of
        /// TrueSuite.Size.ini for InitApplicationSize to restore at the next start. When maximized,
        /// ActualWidth and ActualHeight are the maximized size, so that size is stored together
        /// with "Maximized". Write errors are only logged.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                double width = this.ActualWidth;
                double height = this.ActualHeight;
                WindowState state = this.WindowState;
                string strdatafilepath = "";
                TrueSuite.TBAUtilities.CDBUtilities.GetInstance().GetDataDirPath(ref strdatafilepath);                
                TrueSuite.TBAUtilities.CIniManager iniManager = new TrueSuite.TBAUtilities.CIniManager();
                iniManager.MakeIniFile(strdatafilepath + "TrueSuite.Size.ini");                
                
                iniManager.Write(Environment.UserDomainName + "/" + Environment.UserName, "Width", width.ToString());
                iniManager.Write(Environment.UserDomainName + "/" + Environment.UserName, "Height", height.ToString());
                if(WindowState.Maximized == state)
                    iniManager.Write(Environment.UserDomainName + "/" + Environment.UserName, "WindowState", "Maximized");
                else
                    iniManager.Write(Environment.UserDomainName + "/" + Environment.UserName, "WindowState", "Normal");
            }
            catch(Exception ex)
            {
                if (m_objLogger != null)
                    m_objLogger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the help-and-about button's context menu, placed relative to the window rather
        /// than the button.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            m_HelpAndAboutButton.ContextMenu.PlacementTarget = this;
            m_HelpAndAboutButton.ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// When a panel host is maximized, the other loaded panels are unloaded and hidden before
        /// the new one is loaded and shown, with the b_ flags telling which are loaded. Quick
        /// launch unloads the admin, file lock, website and twitter panels.
        /// </summary>
        private void m_QuickLaunchPanel_Maximized(object sender, EventArgs e)
        { 
            // Abort enrollment on switch Event
            if ((true == m_AdminPanel.b_AdminLoad))
            {
                // Leaving the admin panel first aborts the controller's enrollment, clears the
                // static IsInEnrollment flag and resets the enrollment feed text, and only then
                // unloads the admin panel.
                controller.AbortEnrollment();
                EnrollmentPresenter.IsInEnrollment = false;
                m_objEnrollmentPanel.ResetFeedText();
                m_AdminPanel.AdministrationPanelUnloaded();                
                m_AdminPanel.Visibility = Visibility.Hidden;
            }
            // Trigger File Lock
            if (true == m_FileLockPanel.b_FileLcokLoad)
            {
                m_FileLockPanel.FileLockingPanelUnloaded();                
                m_FileLockPanel.Visibility = Visibility.Hidden;
            }
            // Trigger WebLogin
            if (true == m_WebsitePanel.b_WebSiteLoad)
            {
                m_WebsitePanel.WebSiteLogonPanelUnloaded();                
                m_WebsitePanel.Visibility = Visibility.Hidden;
            }

            // Trigger twitter
            if (true == m_TwitterCtl.b_TwitterLoad)
            {
                m_TwitterCtl.TwitterControl_Unload();
                m_TwitterCtl.Visibility = Visibility.Hidden;
            }
            // The control is loaded before it is made visible.
            m_QuickLaunchCtrl.QuickLaunchControl_Loaded();
            m_QuickLaunchCtrl.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Minimizing only unloads and hides the quick launch control.
        /// </summary>
        private void m_QuickLaunchPanel_Minimized(object sender, EventArgs e)
        {
            m_QuickLaunchCtrl.QuickLaunchControl_UnLoaded();
            m_QuickLaunchCtrl.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Maximizing file lock unloads the admin, website and quick launch panels, each only if it
        /// is loaded.
        /// </summary>
        private void m_FileLockPanelPanel_Maximized(object sender, EventArgs e)
        {
            // Abort enrollment on switch Event
            if ((true == m_AdminPanel.b_AdminLoad))
            {
                controller.AbortEnrollment();
                EnrollmentPresenter.IsInEnrollment = false;
                m_objEnrollmentPanel.ResetFeedText();
                m_AdminPanel.AdministrationPanelUnloaded();
                m_AdminPanel.Visibility = Visibility.Hidden;
            }
           
            // Trigger WebLogin
            if (true == m_WebsitePanel.b_WebSiteLoad)
            {
                m_WebsitePanel.WebSiteLogonPanelUnloaded();
                m_WebsitePanel.Visibility = Visibility.Hidden;
            }

            // Trigger QucikLaunch
            if (true == m_QuickLaunchCtrl.b_QuickLaunchLoad)
            {
                m_QuickLaunchCtrl.QuickLaunchControl_UnLoaded();
                m_QuickLaunchCtrl.Visibility = Visibility.Hidden;                
            } 
            m_FileLockPanel.FileLockingPanelLoaded();
            m_FileLockPanel.Visibility = Visibility.Visible;
        }

        private void m_FileLockPanelPanel_Minimized(object sender, EventArgs e)
        {
            m_FileLockPanel.FileLockingPanelUnloaded();
            m_FileLockPanel.Visibility = Visibility.Hidden; 
        }

        /// <summary>
        /// Maximizing the website panel unloads the admin, file lock and quick launch panels, each
        /// only if it is loaded.
        /// </summary>
        private void m_WebsitePanelPanel_Maximized(object sender, EventArgs e)
        {
            // Abort enrollment on switch Event
            if ((true == m_AdminPanel.b_AdminLoad))
            {
                controller.AbortEnrollment();
                EnrollmentPresenter.IsInEnrollment = false;
                m_objEnrollmentPanel.ResetFeedText(); 
                m_AdminPanel.AdministrationPanelUnloaded();
                m_AdminPanel.Visibility = Visibility.Hidden;
            }
            // Trigger file lock
            if (true == m_FileLockPanel.b_FileLcokLoad)
            {
                m_FileLockPanel.FileLockingPanelUnloaded();                
                m_FileLockPanel.Visibility = Visibility.Hidden;
            }
            // Trigger QucikLaunch
            if (true == m_QuickLaunchCtrl.b_QuickLaunchLoad)
            {
                m_QuickLaunchCtrl.QuickLaunchControl_UnLoaded();                
                m_QuickLaunchCtrl.Visibility = Visibility.Hidden;
            } 
            m_WebsitePanel.WebSiteLogonPanelLoaded();
            m_WebsitePanel.Visibility = Visibility.Visible;
        }

        private void m_WebsitePanelPanel_Minimized(object sender, EventArgs e)
        {
            m_WebsitePanel.WebSiteLogonPanelUnloaded();
            m_WebsitePanel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Maximizing twitter unloads the admin, file lock, website and quick launch panels, each
        /// only if it is loaded.
        /// </summary>
        private void m_TwitterPanel_Maximized(object sender, EventArgs e)
        {
             // Abort enrollment on switch Event
            if ((true == m_AdminPanel.b_AdminLoad))
            {
                controller.AbortEnrollment();
                EnrollmentPresenter.IsInEnrollment = false;
                m_objEnrollmentPanel.ResetFeedText();
                m_AdminPanel.AdministrationPanelUnloaded();
                m_AdminPanel.Visibility = Visibility.Hidden;
            }
             // Trigger file lock
            if (true == m_FileLockPanel.b_FileLcokLoad)
            {
                m_FileLockPanel.FileLockingPanelUnloaded();
                m_FileLockPanel.Visibility = Visibility.Hidden;
            }
             // Trigger WebLogin
            if (true == m_WebsitePanel.b_WebSiteLoad)
            {
                m_WebsitePanel.WebSiteLogonPanelUnloaded();
                m_WebsitePanel.Visibility = Visibility.Hidden;
            }
           
           // Trigger QucikLaunch
            if (true == m_QuickLaunchCtrl.b_QuickLaunchLoad)
            {
                m_QuickLaunchCtrl.QuickLaunchControl_UnLoaded();
                m_QuickLaunchCtrl.Visibility = Visibility.Hidden;
            } 
            m_TwitterCtl.TwitterControl_Load();
            m_TwitterCtl.Visibility = Visibility.Visible;   
        }

        private void m_TwitterPanel_Minimized(object sender, EventArgs e)
        {
            m_TwitterCtl.TwitterControl_Unload();
            m_TwitterCtl.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Maximizing the admin panel unloads the file lock, website and quick launch panels, each
        /// only if it is loaded.
        /// </summary>
        private void m_AdminPanel_Maximized(object sender, EventArgs e)
        {
            // Trigger file lock
            if (true == m_FileLockPanel.b_FileLcokLoad)
            {
                m_FileLockPanel.FileLockingPanelUnloaded();
                m_FileLockPanel.Visibility = Visibility.Hidden;
            }
            // Trigger WebLogin
            if (true == m_WebsitePanel.b_WebSiteLoad)
            {
                m_WebsitePanel.WebSiteLogonPanelUnloaded();
                m_WebsitePanel.Visibility = Visibility.Hidden;
            }
            // Trigger QucikLaunch
            if (true == m_QuickLaunchCtrl.b_QuickLaunchLoad)
            {
                m_QuickLaunchCtrl.QuickLaunchControl_UnLoaded();
                m_QuickLaunchCtrl.Visibility = Visibility.Hidden;
            } 
            m_AdminPanel.AdministrationPanelLoaded();
            m_AdminPanel.Visibility = Visibility.Visible; 
        }

        /// <summary>
        /// Minimizing the admin panel always aborts enrollment and resets the enrollment state,
        /// whether or not the panel was loaded.
        /// </summary>
        private void m_AdminPanel_Minimized(object sender, EventArgs e)
        {
            controller.AbortEnrollment();
            EnrollmentPresenter.IsInEnrollment = false;
            m_objEnrollmentPanel.ResetFeedText();
            m_AdminPanel.AdministrationPanelUnloaded();
            m_AdminPanel.Visibility = Visibility.Hidden;
        }
    }
}
