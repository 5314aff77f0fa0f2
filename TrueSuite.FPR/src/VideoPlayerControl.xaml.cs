/*
 * Tutorial video panel that swaps between a play-button overlay (myImage) and a MediaElement. The
 * element's LoadedBehavior is Manual, so playback happens only through the Play and Stop calls
 * here. m_bVideoPlaying records whether Play has run since the last stop, and the handlers check
 * it before restarting. The video plays automatically when the panel becomes visible while
 * FindSensorControl.m_bInFirstPage is 2; the button restarts it, and MediaEnded brings the overlay
 * back. Visibility changes and clicks first consult CheckMediaPlay10.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

//logging
using NLog;
using System.Resources;


namespace TrueSuite.FPR
{
    /// <summary>
    /// Interaction logic for VideoPlayerControl.xaml
    /// </summary>
	public partial class VideoPlayerControl : System.Windows.Controls.UserControl
	{
        private NLog.Logger m_objLogger = null;
        private bool m_bVideoPlaying;
		public VideoPlayerControl()
		{
			// Required to initialize variables
			InitializeComponent();
            m_bVideoPlaying = false;

            try
            {
                // A failure in either call leaves the logger null, so later tracing is skipped
                // even if the logger itself was obtained.
                m_objLogger = NLog.LogManager.GetLogger("TrueSuite.FPR.log");
                m_SwipeTutorial.Content = TrueSuite.TBAUtilities.Mui.GetString(412);
            }
            catch(Exception)
            {
                m_objLogger = null;
            }

            this.Unloaded += (d, e) =>
            {
                GC.Collect();
            };
		}
        //---------------------------------
        private bool IsUserEnrolled()
        {
            // Reads the session user and password, then asks InitialSetup for that user's fingers;
            // the user counts as enrolled when iNumRows is above zero.
            InitialSetup oInitalObj = new InitialSetup();
            int[] FingerList;
            int iNumRows;
            TrueSuite.TBAUtilities.CLoginUserUtilities oLogin = new TrueSuite.TBAUtilities.CLoginUserUtilities();
            string saUser = "";
            string saPwd = "";
            oLogin.GetSessionUser(ref saUser, ref saPwd);
            oInitalObj.IsEnrolledUser(saUser, saPwd, out FingerList, out iNumRows);
            if (iNumRows > 0)
                return true;

            return false;
        }
        //---------------------------------
        public bool CheckMediaPlay10()
        {
            //if OS < Windows 
            if (Environment.OSVersion.Version.Major < 6)
            {
                // Same test as App.CheckMediaPlay10: true on Vista or later, on a major version
                // above 9, or on any exception; false on a missing value, an unparsable separator
                // or a version of 9 or lower.
                try
                {
                    RegistryKey oReg = Registry.LocalMachine;
                    string sversion;
                    using (RegistryKey oSoftKey = oReg.OpenSubKey("Software"))
                    using (RegistryKey oSubKey = oSoftKey.OpenSubKey(@"Microsoft\MediaPlayer\PlayerUpgrade"))
                        sversion = (string)oSubKey.GetValue("PlayerVersion");
                    if (sversion != null)
                    {

                        int iSeparator = 0;
                        iSeparator = sversion.IndexOf(',');
                        if ((iSeparator <= 0) || (iSeparator > sversion.Length - 1))
                        {
                            iSeparator = sversion.IndexOf('.');
                            if ((iSeparator <= 0) || (iSeparator > sversion.Length - 1))
                                return false;

                            string sMajor1 = sversion.Substring(0, iSeparator);
                            if (Convert.ToInt32(sMajor1) > 9)
                                return true;
                            else
                                return false;
                        }

                        string sMajor = sversion.Substring(0, iSeparator);
                        if (Convert.ToInt32(sMajor) > 9)
                            return true;
                        else
                            return false;
                    }
                    else
                        return false;
                }
                catch (Exception)
                { }
            }

            return true;
        }

        //---------------------------------
        private void StackPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the media check fails, the overlay is shown and the element hidden, so the
            // video cannot be played from here.
            if (CheckMediaPlay10() == true)
            {
                if(m_objLogger != null)
                    m_objLogger.Trace(Visibility.ToString());

                if (this.IsVisible == true)
                {
                    // If the video is already playing it is stopped and its Source reassigned to
                    // the same file, so that playback starts again from the beginning.
                    if (FindSensorControl.m_bInFirstPage == 2)
                    {
                        try
                        {
                            if (m_bVideoPlaying == true)
                            {
                                myMediaElement.Stop();
                                myMediaElement.Resources.Clear();
                                myMediaElement.Source = new Uri(@"Media\enrollment.wmv", UriKind.Relative);
                                m_bVideoPlaying = false;
                            }

                            myImage.Visibility = Visibility.Hidden;
                            myMediaElement.Visibility = Visibility.Visible;
                            myMediaElement.Play();
                            m_bVideoPlaying = true;
                        }
                        catch (Exception)
                        { }

                    }
                    else
                    {
                        try
                        {
                            // Leaving the autoplay page, or becoming hidden, stops a running video
                            // only when the overlay is not showing. Here the overlay is then
                            // shown and the element hidden.
                            if (myImage.Visibility != Visibility.Visible)
                            {
                                if (m_bVideoPlaying == true)
                                {
                                    myMediaElement.Stop();
                                    myMediaElement.Resources.Clear();
                                    m_bVideoPlaying = false;
                                }
                            }
                            myImage.Visibility = Visibility.Visible;
                            myMediaElement.Visibility = Visibility.Hidden;
                        }
                        catch (Exception)
                        { }
                        GC.Collect();
                    }
                }
                else
                {
                    try
                    {
                        if (myImage.Visibility != Visibility.Visible)
                        {
                            if (m_bVideoPlaying == true)
                            {
                                myMediaElement.Stop();
                                myMediaElement.Resources.Clear();
                                m_bVideoPlaying = false;
                            }
                        }
                        myImage.Visibility = Visibility.Hidden;
                        myMediaElement.Visibility = Visibility.Visible;
                    }
                    catch (Exception)
                    { }
                    GC.Collect();
                }
            }
            else
            {
                myImage.Visibility = Visibility.Visible;
                myMediaElement.Visibility = Visibility.Hidden;
                myMediaElement.Resources.Clear();
            }

        }
        //---------------------------------
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CheckMediaPlay10() == true)
                {
                    if (m_bVideoPlaying == true)
                    {
                        myMediaElement.Stop();
                        myMediaElement.Resources.Clear();
                    
                        // Reassigning Source after Stop reloads the file so that Play starts from
                        // the start.
                        myMediaElement.Source = new Uri(@"Media\enrollment.wmv", UriKind.Relative);
                        m_bVideoPlaying = false;
                    }

                    myMediaElement.Visibility = Visibility.Visible;
                    // Blocks the UI thread for one second; no input or rendering is processed
                    // until it returns.
                    Thread.Sleep(1000);
                
                    myImage.Visibility = Visibility.Hidden;
                    myMediaElement.Play();
                    m_bVideoPlaying = true;
                }
            }
            catch (Exception)
            { }
        }
        //---------------------------------
        private void myMediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Resetting m_bVideoPlaying here means the next click plays directly instead of taking
            // the stop-and-reload path.
            myMediaElement.Visibility = Visibility.Hidden;
            myMediaElement.Stop();
            myMediaElement.Resources.Clear();

            myImage.Visibility = Visibility.Visible;
            m_bVideoPlaying = false;
        }
	}
}
