/*
 * Plays an enrollment tutorial video in a MediaElement, or shows a still image instead when the
 * Media Player version check fails or the session user is already enrolled. The visibility handler
 * and the play, pause, resume and stop handlers first call CheckMediaPlay10. m_bVideoPlaying
 * records that Play was started, so a restart first stops the element, clears its resources and
 * resets its Source. When the video ends, the image comes back and the flag is cleared. Exceptions
 * in the handlers are caught and ignored.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using System.Text;
using TrueSuite.AUTH;
using TrueSuite.TBAUtilities;
using System.Drawing.Imaging;
using NLog;

namespace TrueSuite.FPR
{
    /// <summary>
    /// Interaction logic for VideoPlayerControlInEnroll.xaml
    /// </summary>
    public partial class VideoPlayerControlInEnroll : UserControl
    {
        /// <summary>
        /// Set true after Play and false on stop, media end or restart; the public VideoPlaying
        /// property reads and writes it with no other effect.
        /// </summary>
        bool m_bVideoPlaying = false;
        public bool VideoPlaying
        {
            get { return m_bVideoPlaying; }
            set { m_bVideoPlaying = value; }
        }

        public VideoPlayerControlInEnroll()
        {
            this.InitializeComponent();
            // The tutorial label text is loaded from Mui by string id.
            m_SwipeTutorial.Content = Mui.GetString(412);
            m_bVideoPlaying = false;

            this.Unloaded += delegate
            {
                GC.Collect();
            };

        }
        /// <summary>
        /// Reads the session user and asks InitialSetup whether that user is enrolled; returns true
        /// only when the returned count is above zero.
        /// </summary>
        private bool IsUserEnrolled()
        {
            InitialSetup user = new InitialSetup();

            int[] careerId;
            int count = 0;
            TrueSuite.TBAUtilities.CLoginUserUtilities loginUser = new TBAUtilities.CLoginUserUtilities();
            string strDomain = "", strLoginName = "";
            loginUser.GetSessionUser(ref strDomain, ref strLoginName);
            user.IsEnrolledUser(strDomain, strLoginName, out careerId, out count);

            if (count > 0)
            {
                return true;
            }

            return false;
        }
        public bool CheckMediaPlay10()
        {
            if (Environment.OSVersion.Version.Major < 6)//XP environment: check the installed Windows Media Player version.
            {
                try
                {
                    string strTheVersionMedia;
                    using (RegistryKey softKey = Registry.LocalMachine.OpenSubKey("Software"))
                    using (RegistryKey playerKey = softKey.OpenSubKey("Microsoft\\MediaPlayer\\PlayerUpgrade"))
                        strTheVersionMedia = (string)playerKey.GetValue("PlayerVersion");

                    if (strTheVersionMedia != null)
                    {
                        int iNeedPos = 0;

                        // IndexOf returns -1 when there is no comma, which also falls back to
                        // looking for a dot.
                        iNeedPos = strTheVersionMedia.IndexOf(',');
                        if ((iNeedPos <= 0) || (iNeedPos > strTheVersionMedia.Length - 1))
                        {
                            iNeedPos = strTheVersionMedia.IndexOf('.');
                            // If there is no dot either, IndexOf returns -1, which passes this
                            // test; Substring(0, -1) then throws, and the outer catch returns
                            // true.
                            if ((iNeedPos == 0) || (iNeedPos > strTheVersionMedia.Length - 1))
                            {
                                return false;
                            }
                            else
                            {
                                string strTheCheckSubStrMedia = strTheVersionMedia.Substring(0, iNeedPos);
                                // Convert.ToInt32 throws on a non-numeric prefix, which the outer
                                // catch also turns into true.
                                if (Convert.ToInt32(strTheCheckSubStrMedia) > 9)
                                    return true;
                                else
                                    return false;
                            }
                        }
                        else
                        {
                            string strTheCheckSubStrMedia = strTheVersionMedia.Substring(0, iNeedPos);
                            if (Convert.ToInt32(strTheCheckSubStrMedia) > 9)
                                return true;
                            else
                                return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return true;
                }
            }

            return true;
        }


        /// <summary>
        /// The video plays here only when the version check passes, the user is not enrolled and
        /// IsVisible is true. Enrolled users get the still image, but only when the Visibility
        /// property is Visible, which is a different test from IsVisible. A failed version check
        /// always shows the image.
        /// </summary>
        private void StackPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (CheckMediaPlay10())
            {
                if (!IsUserEnrolled())
                {
                    if (this.IsVisible)
                    {
                        try
                        {
                            if (m_bVideoPlaying)
                            {
                                // A video that was already started is stopped, cleared and given
                                // its Source again, so the next Play starts from the beginning.
                                myMediaElement.Stop();
                                myMediaElement.Resources.Clear();
                                myMediaElement.Source = new Uri("Media\\enrollment.wmv", UriKind.Relative);
                                m_bVideoPlaying = false;
                            }

                            // Wait here for 1000ms, otherwise the screen shows a mess.
                            myMediaElement.Visibility = System.Windows.Visibility.Visible;
                            // The sleep runs on the UI thread, so input and rendering stop for the
                            // whole second.
                            Thread.Sleep(1000);

                            myImage.Visibility = Visibility.Hidden;
                            myMediaElement.Play();
                            m_bVideoPlaying = true;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else
                {
                    if (this.Visibility == System.Windows.Visibility.Visible)
                    {
                        myImage.Visibility = Visibility.Visible;
                        myMediaElement.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
            else
            {
                myImage.Visibility = Visibility.Visible;
                myMediaElement.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Clearing the flag here means the next play skips the Source reset, since Stop has
        /// already rewound the element.
        /// </summary>
        private void Element_MediaEnded(object sender, RoutedEventArgs e)
        {
            myMediaElement.Visibility = System.Windows.Visibility.Hidden;

            myMediaElement.Stop();
            myMediaElement.Resources.Clear();

            myImage.Visibility = Visibility.Visible;
            m_bVideoPlaying = false;
        }

        /// <summary>
        /// Uses the same restart-and-play steps as the visibility handler, but without the
        /// enrollment check.
        /// </summary>
        private void PlayButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (CheckMediaPlay10())
                {
                    if (m_bVideoPlaying)
                    {
                        myMediaElement.Stop();
                        myMediaElement.Resources.Clear();
                        myMediaElement.Source = new Uri("Media\\enrollment.wmv", UriKind.Relative);
                        m_bVideoPlaying = false;
                    }

                    // Wait here for 1000ms, otherwise the screen shows a mess.
                    myMediaElement.Visibility = System.Windows.Visibility.Visible;
                    Thread.Sleep(1000);

                    myImage.Visibility = Visibility.Hidden;
                    myMediaElement.Play();
                    m_bVideoPlaying = true;
                }
            }
            catch (Exception)
            {
            }
        }

        private void PauseButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (CheckMediaPlay10())
                {
                    // Pause leaves m_bVideoPlaying true, so a later Play button or Button_Click
                    // restarts from the beginning rather than continuing.
                    myMediaElement.Pause();
                }
            }
            catch (Exception)
            {
            }
        }

        private void ResumeButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (CheckMediaPlay10())
                {
                    // Calls Play without any reset, so playback continues from where it was
                    // paused.
                    myMediaElement.Play();
                }
            }
            catch (Exception)
            {
            }
        }

        private void StopButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (CheckMediaPlay10())
                {
                    // Stop rewinds the element and clears the flag, so a later play skips the
                    // Source reset.
                    myMediaElement.Stop();
                    m_bVideoPlaying = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Uses the same steps as PlayButton_MouseDown, for a click instead of a mouse-down.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CheckMediaPlay10())
                {

                    if (m_bVideoPlaying)
                    {
                        myMediaElement.Stop();
                        myMediaElement.Resources.Clear();
                        myMediaElement.Source = new Uri("Media\\enrollment.wmv", UriKind.Relative);
                        m_bVideoPlaying = false;
                    }

                    // Wait here for 1000ms, otherwise the screen shows a mess.
                    myMediaElement.Visibility = System.Windows.Visibility.Visible;
                    Thread.Sleep(1000);

                    myImage.Visibility = Visibility.Hidden;
                    myMediaElement.Play();
                    m_bVideoPlaying = true;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
