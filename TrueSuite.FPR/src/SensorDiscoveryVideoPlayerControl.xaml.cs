/*
 * Shows the sensor discovery tutorial as a video in myMediaElement or as the still image myImage.
 * It switches between them when the control's visibility changes, when the button is clicked or
 * when playback ends. m_bVideoPlaying records whether Play has been called since the last Stop.
 * When it is set, the video is stopped and its Source reassigned before it plays again. Video is
 * used only when CheckMediaPlay10 passes; otherwise the image stays. Unloading stops
 * SensorDiscovery and forces a garbage collection.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using NLog;

using TrueSuite.AUTH;
using TrueSuite.TBAUtilities;
using System.Windows;

namespace TrueSuite.FPR
{
    public partial class SensorDiscoveryVideoPlayerControl : UserControl
    {
        /// <summary>
        /// This is null when setup fails, and every use checks for null first.
        /// </summary>
        private Logger m_objLogger;

        /// <summary>
        /// Set to true after Play and to false after Stop or when the media ends.
        /// </summary>
        private bool m_bVideoPlaying = false;
        public SensorDiscoveryVideoPlayerControl()
        {
            InitializeComponent();
            m_bVideoPlaying = false;

            try
            {
                // Logger creation and string loading share one try block, so a failure in
                // GetString also leaves the logger null.
                m_objLogger = LogManager.GetLogger("TrueSuite.FPR.log");

                m_SwipeTutorial.Content = Mui.GetString(412); // This is a quick tutorial of our Redesigned Fingerprint Reader
            }
            catch (Exception)
            {
                m_objLogger = null;
            }
            Unloaded += delegate
            {
                SensorDiscovery.Stop();
                SensorDiscovery.Resources.Clear();
                GC.Collect();
            };
        }

        /// <summary>
        /// 1) load language
        /// </summary>		
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ProjectGlobal.LoadStrings(LayoutRoot);
        }

        /// <summary>
        /// 1) Check if User Enrolled or Not
        /// </summary>
        /// <returns></returns>
        private Boolean IsUserEnrolled()
        {
            // Gets the session user's GUID and file-safe ID by reference, then asks InitialSetup
            // for that user's enrolled fingerprints. Only the returned count decides the result.
            InitialSetup objInitialSetup = new InitialSetup();
            int[] arrFPs;
            int nCount = 0;
            CLoginUserUtilities objUtilities = new CLoginUserUtilities();
            string strGUID = "";
            string strFileSafeUserID = "";

            objUtilities.GetSessionUser(ref strGUID, ref strFileSafeUserID);

            objInitialSetup.IsEnrolledUser(strGUID, strFileSafeUserID, out arrFPs, out nCount);
            // Any count above zero means enrolled. Zero or a negative count returns false.
            if (nCount > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Check if window media player version >= 10.0 or not
        /// </summary>
        /// <returns></returns>
        public Boolean CheckMediaPlay10()
        {
            // An OS major version of 6 or higher passes without reading the registry; for example,
            // 6.1 returns true.
            if (Environment.OSVersion.Version.Major >= 6)
                return true;

            Int32 iSeparator;

            try
            {
                String playerVersion;
                // If either key is missing, OpenSubKey returns null and the next call throws. The
                // catch then falls through to return true.
                using (Microsoft.Win32.RegistryKey softwareKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software"))
                using (Microsoft.Win32.RegistryKey playerKey = softwareKey.OpenSubKey("Microsoft\\MediaPlayer\\PlayerUpgrade"))
                    playerVersion = (String)playerKey.GetValue("PlayerVersion");
                if (playerVersion != null)
                {
                    iSeparator = 0;
                    // A comma at index 1 or later takes the digits before it, so "12,0,1" gives
                    // 12, which passes. With no comma, the dot is used, so "9.0.0" gives 9, which
                    // fails. If there is no dot either, IndexOf returns -1, Substring throws, and
                    // the result is true.
                    iSeparator = playerVersion.IndexOf(',');
                    if (iSeparator  <= 0 || iSeparator > playerVersion.Length-1)
                    {
                        iSeparator = playerVersion.IndexOf('.');

                        if (iSeparator == 0 || iSeparator > playerVersion.Length-1)
                            return false;

                        string str = playerVersion.Substring(0, iSeparator);
                        if (Convert.ToInt32(str) > 9)
                            return true;
                        else
                            return false;
                    }
                    String strVersion = playerVersion.Substring(0, iSeparator);
                    if (Convert.ToInt32(strVersion) > 9)
                        return true;
                    else
                        return false;
                }

                // The key exists but has no PlayerVersion value.
                return false;
            }
            catch (Exception)
            {
            };

            // Any exception in the registry read or number parsing reaches this line, so the check
            // passes.
            return true;
        }

        /// <summary>
        /// Sensor Discovery and Swipe Verify label's visibility changed (reason: first login and swipe unsuccessfully)
        /// </summary>
        private void StackPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (CheckMediaPlay10())
            {
                if (m_objLogger != null)
                    m_objLogger.Trace(this.Visibility.ToString());

                // Video plays only while this control is visible and
                // FindSensorControl.m_bInFirstPage equals 1.
                if (this.IsVisible && FindSensorControl.m_bInFirstPage == 1)
                {
                    try
                    {
                        // If earlier playback was never stopped, it is stopped and its Source
                        // reassigned so playback starts again from the beginning.
                        if (m_bVideoPlaying)
                        {
                            myMediaElement.Stop();
                            myMediaElement.Resources.Clear();

                            myMediaElement.Source = new System.Uri(@"Media\SensorDiscovery.wmv", UriKind.Relative);
                            m_bVideoPlaying = false;
                        }

                        myImage.Visibility = System.Windows.Visibility.Hidden;
                        myMediaElement.Visibility = System.Windows.Visibility.Visible;
                        myMediaElement.Play();
                        m_bVideoPlaying = true;
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    try
                    {
                        // Playback is stopped only when the video, not the image, is showing and
                        // still marked as playing.
                        if (myImage.Visibility != System.Windows.Visibility.Visible)
                        {
                            if (m_bVideoPlaying)
                            {
                                myMediaElement.Stop();
                                myMediaElement.Resources.Clear();

                                m_bVideoPlaying = false;
                            }
                        }

                        myImage.Visibility = System.Windows.Visibility.Visible;
                        myMediaElement.Visibility = System.Windows.Visibility.Hidden;
                    }
                    catch(Exception)
                    {
                    }

                    GC.Collect();
                }
            }
            else
            {
                // When the player check fails, the still image is always shown and the video stays
                // hidden.
                myImage.Visibility = System.Windows.Visibility.Visible;
                myMediaElement.Visibility = System.Windows.Visibility.Hidden;

                myMediaElement.Resources.Clear();
            }
        }

        /// <summary>
        /// This is for client, which media player &lt; 10.0
        /// </summary>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (CheckMediaPlay10())
                {
                    if (m_bVideoPlaying)
                    {
                        myMediaElement.Stop();
                        myMediaElement.Resources.Clear();
                        myMediaElement.Source = new System.Uri(@"Media\SensorDiscovery.wmv", UriKind.Relative);

                        m_bVideoPlaying = false;
                    }

                    myMediaElement.Visibility = System.Windows.Visibility.Visible;
                    // This blocks the UI thread for 1000 ms between showing the video and hiding
                    // the image.
                    System.Threading.Thread.Sleep(1000);
                    myImage.Visibility = System.Windows.Visibility.Hidden;
                    myMediaElement.Play();
                    m_bVideoPlaying = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Ended Video Playing
        /// </summary>
        private void myMediaElement_MediaEnded(object sender, System.Windows.RoutedEventArgs e)
        {
            // After the media ends, the image returns and the flag is cleared, so the next Play
            // needs no Source reset.
            myMediaElement.Visibility = System.Windows.Visibility.Hidden;

            myMediaElement.Stop();
            myMediaElement.Resources.Clear();
            myImage.Visibility = System.Windows.Visibility.Visible;

            m_bVideoPlaying = false;
        }
	}
}
