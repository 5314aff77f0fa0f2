using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TrueSuite.TBAUtilities;
using System.Reflection;
using System.Diagnostics;
using System.Text;

namespace TrueSuite.FPR
{
    public partial class AboutYourReaderPanel : Window
    {
        #region Local attributes

        /// <summary>
        /// Private attribute to store the parent window object
        /// </summary>
        private Window m_ParentWindow;

        #endregion     

        /// <summary>
        /// Public attribute to store the parent window object
        /// </summary>
        public Window ParentWindow
        {
            get
            {
                return m_ParentWindow;
            }

            set
            {
                m_ParentWindow = value;
            }
        }

        /// <summary>
        /// Constructor for AboutYourReaderPanel class and initialize Window.
        /// Handles the Loaded event of the AboutYourReaderPanel control.
        /// Handles the Closed event of the AboutYourReaderPanel control.
        /// </summary>
        public AboutYourReaderPanel()
        {
            InitializeComponent();
            // The lambdas discard the event arguments; the handlers take none, so they run the
            // same for every Loaded or Closed raise.
            this.Loaded += (d, e) => AboutYourReaderPanelLoaded();
            this.Closed += (d, e) => AboutYourReaderPanelUnloaded();
        }

        /// <summary>
        /// Handles the AboutYourReader panel Loaded event.
        /// </summary>
        private void AboutYourReaderPanelLoaded()
        {
            try
            {               
                // A forced collection on load; any exception it raises is swallowed so the window
                // still shows.
                GC.Collect();
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Handles the AboutYourReader panel UnLoaded event.
        /// </summary>
        private void AboutYourReaderPanelUnloaded()
        {
            try
            {  
                // Clears the resource dictionaries of the named elements before a forced
                // collection; preVersion is not cleared here.
                m_AboutYourReaderPanelClose.Resources.Clear();
                m_AboutYourReaderPanelBringYourWorldTogether.Resources.Clear();
                m_GlobalLabel_Legal.Resources.Clear();
                WarningInAbout.Resources.Clear();
                GC.Collect();                
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Handles the Init AboutYourReader panel
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Localised strings must load first, because the lines below overwrite the legal text,
            // title, button and text blocks with their own values.
            TrueSuite.TBAUtilities.ProjectGlobal.LoadStrings(this.LayoutRoot);
            string strLeg = "©";
            strLeg += Mui.GetString((int)CommonGlobal.eMuiStringID.eMui_Global_Label_Legal);
            m_GlobalLabel_Legal.Text = strLeg;

            Title = Mui.GetString((int)CommonGlobal.eMuiStringID.eMui_SetupForm_Label_About_Yor_Readers);
            Mui.SetString(m_AboutYourReaderPanelClose, (int)CommonGlobal.eMuiStringID.eMui_GlobalButton_Close);
            Mui.SetString(m_AboutYourReaderPanelBringYourWorldTogether, (int)CommonGlobal.eMuiStringID.eMui_AboutYouReaderPanel_TextBlock_BringYourWolrd_Together);
            Mui.SetString(WarningInAbout, (int)CommonGlobal.eMuiStringID.eMui_AboutYourReader_Panel_TextBlock_WarningMSG);
            //Software version
            StringBuilder sbPreVerTxt = new StringBuilder(50);
            sbPreVerTxt.Append(Mui.GetString((int)CommonGlobal.eMuiStringID.eMui_AboutForm_Label_FingprintReader_Version));
            // The version shown is the file version of the executing assembly, read from its file
            // on disk, not the assembly version.
            Assembly assembly = Assembly.GetExecutingAssembly();
            FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(assembly.Location);
            // FileVersion can be null when the file has no version resource; Append then adds
            // nothing and only the label shows.
            sbPreVerTxt.Append(fileVersion.FileVersion);
            preVersion.Text = sbPreVerTxt.ToString();
        }

        /// <summary>
        /// Handles the OnClick event of the btnCloseAbout control.
        /// </summary>
        private void btnCloseAbout(object sender, EventArgs e)
        {
            this.NavigateToGeneralSetup();
        }
      
        #region Panel Events.
        /// <summary>
        /// Handles the Navigate To General Setup Panel
        /// </summary>       
        public void NavigateToGeneralSetup()
        {
        }

        /// <summary>
        /// Handles the to drag window
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="args">MouseButtonEventArgs agrs</param>
        public void DragWindow(System.Object sender, System.Windows.Input.MouseButtonEventArgs args)
        {
            // DragMove only works while the left button is down, which holds because this is wired
            // to MouseLeftButtonDown in the XAML.
            this.DragMove();
        }

        /// <summary>
        /// Handles the to close window
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="args">RoutedEventArgs agrs</param>
        public void CloseWindow(System.Object sender, RoutedEventArgs args)
        {
            this.Close();
        }
        #endregion
    }
}
