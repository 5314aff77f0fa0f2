#region Using Directives

using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data;
using System.Threading;
using System.Windows.Media;
using System.Windows.Threading;
using System.Text;
using System.Resources;
using System.Windows.Markup;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Interop;
using System.Windows.Automation;
using System.Windows.Media.Animation;
using System.Drawing;
using Microsoft.Win32;
using NLog;

using TrueSuite.OAE.Domain;
using TrueSuite.TBAUtilities;
using TrueSuite.Wpf.Controls;
#endregion


namespace TrueSuite.FPR
{
    /// <summary>
    /// Summary description for EnrollmentPanel.
    /// </summary>
    public partial class EnrollmentPanel : UserControl, IEnrollmentView
    {

        /// <summary>
        /// Declared for dispatcher invocation of panel updates.
        /// </summary>
        private delegate void ShowPanelDelegate(Border panel);
        private delegate void ShowPanelFinish( int finger);

        // UI tracking
        private GUIStatus         m_guiStatusHandler; 
        /// <summary>
        /// Number of the finger being enrolled, 1..10 from right thumb to left little, with 0
        /// meaning none. ShowFingerImage sets it. Success for that finger and any failure set it
        /// back to 0.
        /// </summary>
        private int m_EnrolledFinger;
        /// <summary>
        /// Decides what the select-finger/cancel button does: it either cancels a running
        /// enrollment or resets to finger selection.
        /// </summary>
        private BTSTATUS m_BtStatus;
        private System.Timers.Timer timerSuccessEnrl;
        private Dispatcher m_dispatcher;
        public ApplicationShell shell = null;
        private string m_strUserName = "";
        private string m_strDomainName = "";
        Logger m_objLogger;
        private MouseEventHandler m_Finger1Enter, m_Finger2Enter, m_Finger3Enter, m_Finger4Enter, m_Finger5Enter, m_Finger6Enter, m_Finger7Enter, m_Finger8Enter, m_Finger9Enter, m_Finger10Enter;
        private MouseEventHandler m_Finger1Leave, m_Finger2Leave, m_Finger3Leave, m_Finger4Leave, m_Finger5Leave, m_Finger6Leave, m_Finger7Leave, m_Finger8Leave, m_Finger9Leave, m_Finger10Leave;

        /// <summary>
        /// Text to show again when the pointer leaves a finger on the hand. Each mouse-over handler
        /// saves it, and each mouse-leave handler writes it back.
        /// </summary>
        public string strUserFeedback;
        /// <summary>
        /// Each flag is true while the pointer is over that finger. It makes sure the feedback text
        /// is saved only once per hover.
        /// </summary>
        public bool b_Finger1Mouseover;
        public bool b_Finger2Mouseover;
        public bool b_Finger3Mouseover;
        public bool b_Finger4Mouseover;
        public bool b_Finger5Mouseover;
        public bool b_Finger6Mouseover;
        public bool b_Finger7Mouseover;
        public bool b_Finger8Mouseover;
        public bool b_Finger9Mouseover;
        public bool b_Finger10Mouseover;

        System.Windows.Window m_ParentWindow = null;
        public System.Windows.Window ParentWindow
        {
            set { this.m_ParentWindow = value; }
            get { return this.m_ParentWindow; }
        }

        /// <summary>
        /// Constructs the enrollment panel.
        /// </summary>
        public EnrollmentPanel()
        {
            strUserFeedback = string.Empty;

            InitializeComponent();

            try
            {
                // The session user and domain are read once here.
                // RemoveNoEnrolledFingerQLData2QLIcon depends on them later.
                CLoginUserUtilities objUser;
                objUser = new CLoginUserUtilities();
                objUser.GetSessionUser(ref m_strUserName, ref m_strDomainName);

                m_objLogger = LogManager.GetLogger("TrueSuite.FPR.log");
            }
            catch
            {
            }


            // This runs in addition to Window_Loaded, which the XAML wires to the same event. The
            // strings are set there and the hand handlers are hooked here.
            this.Loaded += delegate(object d, RoutedEventArgs e) { EnrollmentPanelLoaded(); };
            this.Unloaded += delegate(object d, RoutedEventArgs e) { EnrollmentPanelUnloaded(); };
            // Focus is set after InitializeComponent because the named button does not exist
            // before that.
            m_EnrollmentPanelSelectFinger.Focus();
            
            // The dispatcher is captured on the thread that builds the control, so later UI work
            // can be sent back to it.
            m_dispatcher = Dispatcher.CurrentDispatcher;
           
          
            m_BtStatus = BTSTATUS.BtStatus_SelectFinger;

            // Continue starts enabled only for a user who is already enrolled. ShowGoBtn enables
            // it after a new enrollment.
            if (ApplicationController.Current.EnrolledUser)
            {
                btnContinue.IsEnabled = true;
            }
            else
            {
                btnContinue.IsEnabled = false;
            }
        }

     
      

        /// <summary>
        /// Returns the panel to its idle state: step marks and labels hidden and unchecked, the
        /// default hint shown, and no finger in progress.
        /// </summary>
        public void ResetFeedText()
        {
            this.checkMark1.ShowUnchecked();
            this.checkMark2.ShowUnchecked();
            this.checkMark3.ShowUnchecked();
            this.checkMark1.Visibility = Visibility.Collapsed;
            this.checkMark2.Visibility = Visibility.Collapsed;
            this.checkMark3.Visibility = Visibility.Collapsed;
            this.m_Label1.Visibility = Visibility.Collapsed;
            this.m_Label2.Visibility = Visibility.Collapsed;
            this.m_Label3.Visibility = Visibility.Collapsed;
            strUserFeedback = string.Empty;
            Mui.SetString(txtUserFeedback, 361);
            //"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
            m_EnrolledFinger = 0;
        }

        /// <summary>
        /// Called when this control is loaded. Reset the display for the first swipe.
        /// </summary>
        public void EnrollmentPanelLoaded()
        {

            try
            {
                // Resetting comes first so the hover handlers hooked below start from the default
                // text and from no finger in progress.
                this.ResetFeedText();
                GC.Collect();
                this.Hand.Finger1.MouseEnter += m_Finger1Enter = delegate(object d, MouseEventArgs e) { this.Finger1MouseOver(); };
                this.Hand.Finger2.MouseEnter += m_Finger2Enter = delegate(object d, MouseEventArgs e) { this.Finger2MouseOver(); };
                this.Hand.Finger3.MouseEnter += m_Finger3Enter = delegate(object d, MouseEventArgs e) { this.Finger3MouseOver(); };
                this.Hand.Finger4.MouseEnter += m_Finger4Enter = delegate(object d, MouseEventArgs e) { this.Finger4MouseOver(); };
                this.Hand.Finger5.MouseEnter += m_Finger5Enter = delegate(object d, MouseEventArgs e) { this.Finger5MouseOver(); };
                this.Hand.Finger6.MouseEnter += m_Finger6Enter = delegate(object d, MouseEventArgs e) { this.Finger6MouseOver(); };
                this.Hand.Finger7.MouseEnter += m_Finger7Enter = delegate(object d, MouseEventArgs e) { this.Finger7MouseOver(); };
                this.Hand.Finger8.MouseEnter += m_Finger8Enter = delegate(object d, MouseEventArgs e) { this.Finger8MouseOver(); };
                this.Hand.Finger9.MouseEnter += m_Finger9Enter = delegate(object d, MouseEventArgs e) { this.Finger9MouseOver(); };
                this.Hand.Finger10.MouseEnter += m_Finger10Enter = delegate(object d, MouseEventArgs e) { this.Finger10MouseOver(); };
                this.Hand.Finger1.MouseLeave += m_Finger1Leave = delegate(object d, MouseEventArgs e) { this.Finger1MouseLeave(); };
                this.Hand.Finger2.MouseLeave += m_Finger2Leave = delegate(object d, MouseEventArgs e) { this.Finger2MouseLeave(); };
                this.Hand.Finger3.MouseLeave += m_Finger3Leave = delegate(object d, MouseEventArgs e) { this.Finger3MouseLeave(); };
                this.Hand.Finger4.MouseLeave += m_Finger4Leave = delegate(object d, MouseEventArgs e) { this.Finger4MouseLeave(); };
                this.Hand.Finger5.MouseLeave += m_Finger5Leave = delegate(object d, MouseEventArgs e) { this.Finger5MouseLeave(); };
                this.Hand.Finger6.MouseLeave += m_Finger6Leave = delegate(object d, MouseEventArgs e) { this.Finger6MouseLeave(); };
                this.Hand.Finger7.MouseLeave += m_Finger7Leave = delegate(object d, MouseEventArgs e) { this.Finger7MouseLeave(); };
                this.Hand.Finger8.MouseLeave += m_Finger8Leave = delegate(object d, MouseEventArgs e) { this.Finger8MouseLeave(); };
                this.Hand.Finger9.MouseLeave += m_Finger9Leave = delegate(object d, MouseEventArgs e) { this.Finger9MouseLeave(); };
                this.Hand.Finger10.MouseLeave += m_Finger10Leave = delegate(object d, MouseEventArgs e) { this.Finger10MouseLeave(); };

                // Sets the tooltip to match the toggle's state on load, before any Checked or
                // Unchecked event has fired.
                this.setToggleText();

                // This runs on every load, so quick-launch data is pruned again each time the
                // panel appears.
                this.RemoveNoEnrolledFingerQLData2QLIcon();
            }
            catch ( Exception ex)
            {
                
            }
        }
        /// <summary>
        /// Uses tooltip string 163 while the video toggle is checked and 646 otherwise.
        /// </summary>
        private void setToggleText()
        {
            if ((togglePrefs.IsChecked == true) && (togglePrefs.IsChecked == true))
            {
                togglePrefs.ToolTip = Mui.GetString(163);
            }
            else
            {
                togglePrefs.ToolTip = Mui.GetString(646);
            }
        }



        /// <summary>
        /// True only when all ten fingers on the hand are marked enrolled.
        /// </summary>
        private bool IsAllFingerEnrolled()
        {
            if ((this.Hand.Finger1.FingerEnroll == true) && (this.Hand.Finger2.FingerEnroll == true) && (this.Hand.Finger3.FingerEnroll == true) && (this.Hand.Finger4.FingerEnroll == true)
                 && (this.Hand.Finger5.FingerEnroll == true) && (this.Hand.Finger6.FingerEnroll == true)
                 && (this.Hand.Finger7.FingerEnroll == true) && (this.Hand.Finger8.FingerEnroll == true) && (this.Hand.Finger9.FingerEnroll == true) && (this.Hand.Finger10.FingerEnroll == true)
                 )
            {
                return true;
            }

            return false;
        }

        public void Finger1MouseOver()
        {
            // When every finger is enrolled, only the restore text is set and the hint stays as it
            // is. The leave handler then shows string 605.
            if (IsAllFingerEnrolled() == true)
            {
                strUserFeedback = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!"
                b_Finger1Mouseover = true;
                return;
            }

            // The text to restore is chosen only on the first enter of a hover. Repeated enter
            // events while already hovering must not overwrite it with hover text.
            if (b_Finger1Mouseover == false)
            {
                // After a failure, leaving the finger goes back to the default hint instead of the
                // failure text.
                if (txtUserFeedback.Text == Mui.GetString(186))
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
                else if (strUserFeedback != Mui.GetString(605))
                {
                    // While a finger is in progress (1..10) and the restore text is not 202,
                    // leaving goes back to 418. Otherwise the current text is kept.
                    if (strUserFeedback != Mui.GetString(202) && m_EnrolledFinger > 0
                        && m_EnrolledFinger <= 10)//"Great job! Now pass the same finger back across the scanner once more for verification."
                    {
                        strUserFeedback = Mui.GetString(418);//"Pass any finger for verification."
                    }
                    else
                    {
                        strUserFeedback = txtUserFeedback.Text;
                    }
                }

                else /// unenrolled finger is underlined again.
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
            }
            // The flag is set before the checks below so that the leave handler restores the text
            // saved above.
            b_Finger1Mouseover = true;
            // An enrolled finger always shows 605 while hovered.
            if (Hand.Finger1.FingerEnroll == true)
            {
                this.txtUserFeedback.Text = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                return;
            }
            else if (txtUserFeedback.Text != Mui.GetString(418) || m_EnrolledFinger != 1)
            {
                this.txtUserFeedback.Text = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                return;
            }
           
            
        }
        public void Finger2MouseOver()
        {
            if (IsAllFingerEnrolled() == true)
            {
                strUserFeedback = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                b_Finger2Mouseover = true;
                return;
            }

            if (b_Finger2Mouseover == false)
            {
                if (txtUserFeedback.Text == Mui.GetString(186))
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
                else if (strUserFeedback != Mui.GetString(605))
                {
                    if (strUserFeedback != Mui.GetString(202) && m_EnrolledFinger > 0
                        && m_EnrolledFinger <= 10)//"Great job! Now pass the same finger back across the scanner once more for verification."
                    {
                        strUserFeedback = Mui.GetString(418);//"Pass any finger for verification."
                    }
                    else
                    {
                        strUserFeedback = txtUserFeedback.Text;
                    }
                }

                else /// unenrolled finger is underlined again.
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
            }
            b_Finger2Mouseover = true;
            if (Hand.Finger2.FingerEnroll == true)
            {
                this.txtUserFeedback.Text = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                return;
            }
            else if (txtUserFeedback.Text != Mui.GetString(418) || m_EnrolledFinger != 2)
            {
                this.txtUserFeedback.Text = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                return;
            }
            
        }
        public void Finger3MouseOver()
        {
            if (IsAllFingerEnrolled() == true)
            {
                strUserFeedback = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                b_Finger3Mouseover = true;
                return;
            }

            if (b_Finger3Mouseover == false)
            {
                if (txtUserFeedback.Text == Mui.GetString(186))
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
                else if (strUserFeedback != Mui.GetString(605))
                {
                    // For this finger, the text on screen is saved as the restore text whenever
                    // the restore text is not 605.
                    strUserFeedback = txtUserFeedback.Text;
                }

                else if (strUserFeedback != Mui.GetString(605))
                {
                    if (strUserFeedback != Mui.GetString(202) && m_EnrolledFinger > 0
                        && m_EnrolledFinger <= 10)//"Great job! Now pass the same finger back across the scanner once more for verification."
                    {
                        strUserFeedback = Mui.GetString(418);//"Pass any finger for verification."
                    }
                    else
                    {
                        strUserFeedback = txtUserFeedback.Text;
                    }
                }

                else /// unenrolled finger is underlined again.
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
            }
            b_Finger3Mouseover = true;
            if (Hand.Finger3.FingerEnroll == true)
            {
                this.txtUserFeedback.Text = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                return;
            }
            else if (txtUserFeedback.Text != Mui.GetString(418) || m_EnrolledFinger != 3)
            {
                this.txtUserFeedback.Text = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                return;
            }
           

        }
        public void Finger4MouseOver()
        {
            if (IsAllFingerEnrolled() == true)
            {
                strUserFeedback = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                b_Finger4Mouseover = true;
                return;
            }

            if (b_Finger4Mouseover == false)
            {
                if (txtUserFeedback.Text == Mui.GetString(186))
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
                else if (strUserFeedback != Mui.GetString(605))
                {
                    if (strUserFeedback != Mui.GetString(202) && m_EnrolledFinger > 0
                        && m_EnrolledFinger <= 10)//"Great job! Now pass the same finger back across the scanner once more for verification."
                    {
                        strUserFeedback = Mui.GetString(418);//"Pass any finger for verification."
                    }
                    else
                    {
                        strUserFeedback = txtUserFeedback.Text;
                    }
                }

                else /// unenrolled finger is underlined again.
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
            }
            b_Finger4Mouseover = true;
            if (Hand.Finger4.FingerEnroll == true)
            {
                this.txtUserFeedback.Text = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                return;
            }
            else if (txtUserFeedback.Text != Mui.GetString(418) || m_EnrolledFinger != 4)
            {
                this.txtUserFeedback.Text = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                return;
            }
          

        }
        public void Finger5MouseOver()
        {
            if (IsAllFingerEnrolled() == true)
            {
                strUserFeedback = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                b_Finger5Mouseover = true;
                return;
            }

            if (b_Finger5Mouseover == false)
            {
                if (txtUserFeedback.Text == Mui.GetString(186))
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
                else if (strUserFeedback != Mui.GetString(605))
                {
                    if (strUserFeedback != Mui.GetString(202) && m_EnrolledFinger > 0
                        && m_EnrolledFinger <= 10)//"Great job! Now pass the same finger back across the scanner once more for verification."
                    {
                        strUserFeedback = Mui.GetString(418);//"Pass any finger for verification."
                    }
                    else
                    {
                        strUserFeedback = txtUserFeedback.Text;
                    }
                }

                else /// unenrolled finger is underlined again.
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
            }
            b_Finger5Mouseover = true;
            if (Hand.Finger5.FingerEnroll == true)
            {
                this.txtUserFeedback.Text = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                return;
            }
            else if (txtUserFeedback.Text != Mui.GetString(418) || m_EnrolledFinger != 5)
            {
                this.txtUserFeedback.Text = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                return;
            }
           
        }
        public void Finger6MouseOver()
        {
            if (IsAllFingerEnrolled() == true)
            {
                strUserFeedback = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                b_Finger6Mouseover = true;
                return;
            }

            if (b_Finger6Mouseover == false)
            {
                if (txtUserFeedback.Text == Mui.GetString(186))
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
                else if (strUserFeedback != Mui.GetString(605))
                {
                    if (strUserFeedback != Mui.GetString(202) && m_EnrolledFinger > 0
                        && m_EnrolledFinger <= 10)//"Great job! Now pass the same finger back across the scanner once more for verification."
                    {
                        strUserFeedback = Mui.GetString(418);//"Pass any finger for verification."
                    }
                    else
                    {
                        strUserFeedback = txtUserFeedback.Text;
                    }
                }

                else /// unenrolled finger is underlined again.
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
            }
            b_Finger6Mouseover = true;
            if (Hand.Finger6.FingerEnroll == true)
            {
                this.txtUserFeedback.Text = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                return;
            }
            else if (txtUserFeedback.Text != Mui.GetString(418) || m_EnrolledFinger != 6)
            {
                this.txtUserFeedback.Text = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                return;
            }
            
        }
        public void Finger7MouseOver()
        {
            if (IsAllFingerEnrolled() == true)
            {
                strUserFeedback = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                b_Finger7Mouseover = true;
                return;
            }

            if (b_Finger7Mouseover == false)
            {
                if (txtUserFeedback.Text == Mui.GetString(186))
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
                else if (strUserFeedback != Mui.GetString(605))
                {
                    if (strUserFeedback != Mui.GetString(202) && m_EnrolledFinger > 0
                        && m_EnrolledFinger <= 10)//"Great job! Now pass the same finger back across the scanner once more for verification."
                    {
                        strUserFeedback = Mui.GetString(418);//"Pass any finger for verification."
                    }
                    else
                    {
                        strUserFeedback = txtUserFeedback.Text;
                    }
                }

                else /// unenrolled finger is underlined again.
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
            }
            b_Finger7Mouseover = true;
            if (Hand.Finger7.FingerEnroll == true)
            {
                this.txtUserFeedback.Text = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                return;
            }
            else if (txtUserFeedback.Text != Mui.GetString(418) || m_EnrolledFinger != 7)
            {
                this.txtUserFeedback.Text = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                return;
            }
          
        }

        public void Finger8MouseOver()
        {
            if (IsAllFingerEnrolled() == true)
            {
                strUserFeedback = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                b_Finger8Mouseover = true;
                return;
            }

            if (b_Finger8Mouseover == false)
            {
                if (txtUserFeedback.Text == Mui.GetString(186))
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
                else if (strUserFeedback != Mui.GetString(605))
                {
                    if (strUserFeedback != Mui.GetString(202) && m_EnrolledFinger > 0
                        && m_EnrolledFinger <= 10)//"Great job! Now pass the same finger back across the scanner once more for verification."
                    {
                        strUserFeedback = Mui.GetString(418);//"Pass any finger for verification."
                    }
                    else
                    {
                        strUserFeedback = txtUserFeedback.Text;
                    }
                }

                else /// unenrolled finger is underlined again.
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
            }
            b_Finger8Mouseover = true;
            if (Hand.Finger8.FingerEnroll == true)
            {
                this.txtUserFeedback.Text = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                return;
            }
            else if (txtUserFeedback.Text != Mui.GetString(418) || m_EnrolledFinger != 8)
            {
                this.txtUserFeedback.Text = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                return;
            }
           

        }
        public void Finger9MouseOver()
        {
            if (IsAllFingerEnrolled() == true)
            {
                strUserFeedback = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                b_Finger9Mouseover = true;
                return;
            }

            if (b_Finger9Mouseover == false)
            {
                if (txtUserFeedback.Text == Mui.GetString(186))
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
                else if (strUserFeedback != Mui.GetString(605))
                {
                    if (strUserFeedback != Mui.GetString(202) && m_EnrolledFinger > 0
                        && m_EnrolledFinger <= 10)//"Great job! Now pass the same finger back across the scanner once more for verification."
                    {
                        strUserFeedback = Mui.GetString(418);//"Pass any finger for verification."
                    }
                    else
                    {
                        strUserFeedback = txtUserFeedback.Text;
                    }
                }

                else /// unenrolled finger is underlined again.
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
            }
            b_Finger9Mouseover = true;
            if (Hand.Finger9.FingerEnroll == true)
            {
                this.txtUserFeedback.Text = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                return;
            }
            else if (txtUserFeedback.Text != Mui.GetString(418) || m_EnrolledFinger != 9)
            {
                this.txtUserFeedback.Text = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                return;
            }
           

        }

        public void Finger10MouseOver()
        {
            if (IsAllFingerEnrolled() == true)
            {
                strUserFeedback = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                b_Finger10Mouseover = true;
                return;
            }

            if (b_Finger10Mouseover == false)
            {
                if (txtUserFeedback.Text == Mui.GetString(186))
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
                else if (strUserFeedback != Mui.GetString(605))
                {
                    if (strUserFeedback != Mui.GetString(202) && m_EnrolledFinger > 0
                        && m_EnrolledFinger <= 10)//"Great job! Now pass the same finger back across the scanner once more for verification."
                    {
                        strUserFeedback = Mui.GetString(418);//"Pass any finger for verification."
                    }
                    else
                    {
                        strUserFeedback = txtUserFeedback.Text;
                    }
                }

                else /// unenrolled finger is underlined again.
                {
                    strUserFeedback = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                }
            }
            b_Finger10Mouseover = true;
            if (Hand.Finger10.FingerEnroll == true)
            {
                this.txtUserFeedback.Text = Mui.GetString(605);//"This finger has already been enrolled! Please select another finger!";
                return;
            }
            else if (txtUserFeedback.Text != Mui.GetString(418) || m_EnrolledFinger != 10)
            {
                this.txtUserFeedback.Text = Mui.GetString(361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
                return;
            }
        
        }

        public void Finger1MouseLeave()
        {
            // The text is restored only if the matching enter handler ran. A leave without an
            // enter leaves the text unchanged.
            if (b_Finger1Mouseover == true) 
            {
                    txtUserFeedback.Text = strUserFeedback;
            }

            b_Finger1Mouseover = false;
        }
        public void Finger2MouseLeave()
        {
            if (b_Finger2Mouseover == true) 
            {
                    txtUserFeedback.Text = strUserFeedback;
            }

            b_Finger2Mouseover = false;
        }
        public void Finger3MouseLeave()
        {
            if (b_Finger3Mouseover == true) 
            {
                    txtUserFeedback.Text = strUserFeedback;
            }

            b_Finger3Mouseover = false;
        }
        public void Finger4MouseLeave()
        {
            if (b_Finger4Mouseover == true) 
            {
                    txtUserFeedback.Text = strUserFeedback;
            }

            b_Finger4Mouseover = false;
        }
        public void Finger5MouseLeave()
        {
            if (b_Finger5Mouseover == true) 
            {
                    txtUserFeedback.Text = strUserFeedback;
            }

            b_Finger5Mouseover = false;
        }
        public void Finger6MouseLeave()
        {

            if (b_Finger6Mouseover == true) 
            {
                    txtUserFeedback.Text = strUserFeedback;
            }

            b_Finger6Mouseover = false;
        }
        public void Finger7MouseLeave()
        {
            if (b_Finger7Mouseover == true) 
            {
                    txtUserFeedback.Text = strUserFeedback;
            }

            b_Finger7Mouseover = false;
        }

        public void Finger8MouseLeave()
        {
            if (b_Finger8Mouseover == true)
            {
                txtUserFeedback.Text = strUserFeedback;
            }

            b_Finger8Mouseover = false;
        }

        public void Finger9MouseLeave()
        {
            if (b_Finger9Mouseover == true)
            {
                txtUserFeedback.Text = strUserFeedback;
            }

            b_Finger9Mouseover = false;
        }

        public void Finger10MouseLeave()
        {
            if (b_Finger10Mouseover == true)
            {
                txtUserFeedback.Text = strUserFeedback;
            }

            b_Finger10Mouseover = false;
        }



        /// <summary>
        /// Called when this control is unloaded. Stops the enrollment session in case it is still running.
        /// </summary>
        public void EnrollmentPanelUnloaded()
        {

            try
            {
                // Any enrollment still running is stopped when the panel leaves the tree, before
                // cleanup.
                TrueSuite.FPR.ApplicationController.Current.AbortEnrollment();

                this.Hand.Finger1.MouseEnter -= m_Finger1Enter;
                this.Hand.Finger2.MouseEnter -= m_Finger2Enter;
                this.Hand.Finger3.MouseEnter -= m_Finger3Enter;
                this.Hand.Finger4.MouseEnter -= m_Finger4Enter;
                this.Hand.Finger5.MouseEnter -= m_Finger5Enter;
                this.Hand.Finger6.MouseEnter -= m_Finger6Enter;
                this.Hand.Finger7.MouseEnter -= m_Finger7Enter;
                this.Hand.Finger8.MouseEnter -= m_Finger8Enter;
                this.Hand.Finger9.MouseEnter -= m_Finger9Enter;
                this.Hand.Finger10.MouseEnter -= m_Finger10Enter;
                this.Hand.Finger1.MouseLeave -= m_Finger1Leave;
                this.Hand.Finger2.MouseLeave -= m_Finger2Leave;
                this.Hand.Finger3.MouseLeave -= m_Finger3Leave;
                this.Hand.Finger4.MouseLeave -= m_Finger4Leave;
                this.Hand.Finger5.MouseLeave -= m_Finger5Leave;
                this.Hand.Finger6.MouseLeave -= m_Finger6Leave;
                this.Hand.Finger7.MouseLeave -= m_Finger7Leave;
                this.Hand.Finger8.MouseLeave -= m_Finger8Leave;
                this.Hand.Finger9.MouseLeave -= m_Finger9Leave;
                this.Hand.Finger10.MouseLeave -= m_Finger10Leave;

                GC.Collect();
            }
            catch ( Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Initializes the enrollment panel.
        /// </summary>
        public void SetToInitial()
        {

        }

        /// <summary>
        /// Loads the localized strings into the layout tree, then sets each named text explicitly.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ProjectGlobal.LoadStrings(this.LayoutRoot);

            Mui.SetString(txtUserFeedback, 361);//"Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
            Mui.SetString(txtMsgFailure, 186);
            Mui.SetString(badSwipeMessage, 409);
            Mui.SetString(m_EnrlPanel_ImageCaptured, 242);
            Mui.SetString(txtMsgSuccess, 378);
            Mui.SetString(this.m_EnrollmentPanelSelectFinger, 367);
        }

        /// <summary>
        /// Set the focus on the cancel button.
        /// </summary>
        public void SetFocusOnCancel()
        {
            this.m_EnrollmentPanelSelectFinger.Focus();
        }

        /// <summary>
        /// Only records which finger is being enrolled. Later hover and success checks compare
        /// against this number.
        /// </summary>
        public void ShowFingerImage(int fingerType)
        {
            m_EnrolledFinger = fingerType;
        }

        public void ShowDemoAnimation()
        {
        }

        /// <summary>
        /// The order matters: ResetUserFeedBack sets the button state to SelectFinger, and
        /// SetBtnStatusCancel must run afterwards so that the button cancels the scan in progress.
        /// </summary>
        public void ShowWaitingForFirstSwipe()
        {
            ResetUserFeedBack();

            this.m_Label1.Visibility = Visibility.Visible;
            this.m_Label2.Visibility = Visibility.Visible;
            this.m_Label3.Visibility = Visibility.Visible;
            this.checkMark1.ShowUnchecked();
            this.checkMark2.ShowUnchecked();
            this.checkMark3.ShowUnchecked();

            this.checkMark1.Visibility = Visibility.Visible;
            this.checkMark2.Visibility = Visibility.Visible;
            this.checkMark3.Visibility = Visibility.Visible;

            this.txtUserFeedback.Text = Mui.GetString(418);//"Pass any finger for verification."
            // Saved so that hovering a finger and leaving it brings string 418 back during the
            // scan.
            strUserFeedback = txtUserFeedback.Text;
            SetBtnStatusCancel();
        }

        /// <summary>
        /// Switches the shared button to cancel mode and hides Continue while a scan runs.
        /// </summary>
        private void SetBtnStatusCancel()
        {
            m_BtStatus = BTSTATUS.BtStatus_Cancel;
            m_EnrollmentPanelSelectFinger.Content = Mui.GetString(158);
            btnContinue.Visibility = Visibility.Collapsed;

        }
        public void ResetUserFeedBack()
        {

            this.m_Label1.Visibility = Visibility.Collapsed;
            this.m_Label2.Visibility = Visibility.Collapsed;
            this.m_Label3.Visibility = Visibility.Collapsed;
            this.checkMark1.ShowUnchecked();
            this.checkMark2.ShowUnchecked();
            this.checkMark3.ShowUnchecked();
            this.checkMark1.Visibility = Visibility.Collapsed;
            this.checkMark2.Visibility = Visibility.Collapsed;
            this.checkMark3.Visibility = Visibility.Collapsed;
            this.txtUserFeedback.Text = Mui.GetString(361);


            // After this, clicking the shared button resets the view instead of raising a cancel.
            m_BtStatus = BTSTATUS.BtStatus_SelectFinger;

            this.m_EnrollmentPanelSelectFinger.IsEnabled = true;
            Mui.SetString(this.m_EnrollmentPanelSelectFinger, 503);
        }


        /// <summary>
        /// The first step is done: its label is hidden and its mark is ticked.
        /// </summary>
        public void ShowWaitingForSecondSwipe()
        {
            this.m_Label1.Visibility = Visibility.Collapsed;
            this.checkMark1.ShowChecked();

            this.txtUserFeedback.Text = Mui.GetString(242);//"Image Captured";
        }

        /// <summary>
        /// Fires from a System.Timers timer. It stops itself after the first run, so the hint is
        /// set only once.
        /// </summary>
        private void timer_ElapsedSuccess(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.txtUserFeedback.Text = Mui.GetString(363);//"Pass the same finger across the scanner one more time. Try to hold the finger as flat as possible on the scanner.";
            strUserFeedback = txtUserFeedback.Text;
            timerSuccessEnrl.Stop();
        }
        public void ShowWaitingForThirdSwipe()
        {
            this.m_Label2.Visibility = Visibility.Collapsed;
            this.checkMark2.ShowChecked();
            this.txtUserFeedback.Text = Mui.GetString(242);//"Image Captured";
        }

        /// <summary>
        /// More swipes are needed, so the third mark shows a bad swipe instead of a tick.
        /// </summary>
        public void ShowWaitingForMoreSwipe()
        {
            this.m_Label3.Visibility = Visibility.Collapsed;
            this.checkMark3.ShowBadSwipe();
        }

        public void SetHandFoucus()
        {
            Hand.BtnFinger.Focus();
        }


        /// <summary>
        /// The third mark is ticked and the finger state cleared only when the reported finger is
        /// the one in progress. The hand diagram always marks the reported finger as enrolled.
        /// </summary>
        public void ShowEnrollmentSuccessful(Int32 fingerIndex)
        {
            if (fingerIndex == m_EnrolledFinger)
            {
                this.m_Label3.Visibility = Visibility.Collapsed;
                this.checkMark3.ShowChecked();
               
                m_EnrollmentPanelSelectFinger.IsEnabled = false;
                
                m_EnrolledFinger = 0;
            }
            
          
            Hand.SetFingerEnrolled(fingerIndex);
        }

        /// <summary>
        /// Adds a web shortcut to the finger in progress. m_EnrolledFinger must still hold that
        /// finger when this runs. If it is 0 or outside 1..10, the type falls to FingerTypeNone.
        /// </summary>
        private void SetDefaultIconForOEM()
        {
            TrueSuite.Icons.QLIcon qlIcon = new Icons.QLIcon();

            qlIcon.QLIconLaunchPath = "http://store.oem-shop.example/stores/?s=2";
            qlIcon.QLIconTip = "OEM Online";
            qlIcon.QLIconType = TrueSuite.Icons.eQLIconType.Web;
            qlIcon.QLIconUri = "/TrueSuite.Icons;component/ico/globe.png";

            OAE.Domain.eFingerType iFingerType = OAE.Domain.eFingerType.FingerTypeNone;
            // The mapping is 1..5 for right thumb to right little and 6..10 for left thumb to left
            // little.
            switch (m_EnrolledFinger)
            {
                case 1:
                    iFingerType = OAE.Domain.eFingerType.FingerTypeRightThumb;
                    break;
                case 2:
                    iFingerType = OAE.Domain.eFingerType.FingerTypeRightindex;
                    break;
                case 3:
                    iFingerType = OAE.Domain.eFingerType.FingerTypeRightMiddle;
                    break;
                case 4:
                    iFingerType = OAE.Domain.eFingerType.FingerTypeRightRing;
                    break;
                case 5:
                    iFingerType = OAE.Domain.eFingerType.FingerTypeRightLittle;
                    break;
                case 6:
                    iFingerType = OAE.Domain.eFingerType.FingerTypeLeftThumb;
                    break;
                case 7:
                    iFingerType = OAE.Domain.eFingerType.FingerTypeLeftIndex;
                    break;
                case 8:
                    iFingerType = OAE.Domain.eFingerType.FingerTypeLeftMiddle;
                    break;
                case 9:
                    iFingerType = OAE.Domain.eFingerType.FingerTypeLeftRing;
                    break;
                case 10:
                    iFingerType = OAE.Domain.eFingerType.FingerTypeLeftLittle;
                    break;

                default:
                    iFingerType = OAE.Domain.eFingerType.FingerTypeNone;
                    break;
            }
            TrueSuite.Icons.QLData qlData = TrueSuite.Icons.QuickLaunchModule.GetInstance().ConvertQLIcon2QLData(qlIcon, iFingerType, TrueSuite.Icons.eQLIconDataBaseType.PublicUnManaged);
            TrueSuite.Icons.QuickLaunchModule.GetInstance().AddQLDataForUser(System.Environment.UserName, System.Environment.UserDomainName, qlData);
            
        }

        /// <summary>
        /// When navigation status is set, Continue stays hidden. Otherwise the step marks are
        /// cleared and Continue becomes available.
        /// </summary>
        public void ShowGoBtn()
        {
            if (!ApplicationController.Current.IsNavigationStatus)
            {
                this.checkMark1.ShowUnchecked();
                this.checkMark2.ShowUnchecked();
                this.checkMark3.ShowUnchecked();
                this.checkMark1.Visibility = Visibility.Collapsed;
                this.checkMark2.Visibility = Visibility.Collapsed;
                this.checkMark3.Visibility = Visibility.Collapsed;
                btnContinue.Visibility = Visibility.Visible;
                btnContinue.IsEnabled = true;
            }
            else
            {
                btnContinue.Visibility = Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Returns the panel to finger selection after a failed enrollment and shows string 186,
        /// which the hover handlers treat as the failure state.
        /// </summary>
        public void ShowEnrollmentFailure()
        {
            this.badSwipeMessage.Text = "";
            this.txtUserFeedback.Text = Mui.GetString(186);//"You werent able to enroll :( . Select which finger you would like to use by clicking on the Finger! Then make sure to hold the finger flat and make sure to pass your finger across the scanner twice.";
            strUserFeedback = txtUserFeedback.Text;
            Hand.BtnFinger.Focus();

            btnContinue.IsEnabled = false;

            m_EnrollmentPanelSelectFinger.IsEnabled = true;
            m_EnrollmentPanelSelectFinger.Content = Mui.GetString(151);

            this.m_Label1.Visibility = Visibility.Collapsed;
            this.m_Label2.Visibility = Visibility.Collapsed;
            this.m_Label3.Visibility = Visibility.Collapsed;
            this.checkMark1.ShowUnchecked();
            this.checkMark2.ShowUnchecked();
            this.checkMark3.ShowUnchecked();
            this.checkMark1.Visibility = Visibility.Collapsed;
            this.checkMark2.Visibility = Visibility.Collapsed;
            this.checkMark3.Visibility = Visibility.Collapsed;
            // This must run before m_EnrolledFinger is cleared below, or the hand would be told
            // about finger 0.
            Hand.SetFingerUnEnrolledStatus(m_EnrolledFinger);

            m_EnrolledFinger = 0;
        }

        void btnContinue_Click(object sender, EventArgs e)
        {
            ApplicationController.Current.NavigateToTrueSuiteManager(1);

        }

        /// <summary>
        /// In cancel mode, subscribers are told that the run was cancelled before the view resets.
        /// In select mode, the hand is shown again and the view resets.
        /// </summary>
        void btnCancelSetup_Click(object sender, EventArgs e)
        {

           
            if (m_BtStatus == BTSTATUS.BtStatus_Cancel)
            {
                // The event may have no subscribers, so it is raised only when a handler is
                // attached.
                if (m_guiStatusHandler != null)
                    m_guiStatusHandler(Constants.nGUI_Enum.GUI_Cancelled);
                this.ResetUserFeedBack();
            }
            else if (m_BtStatus == BTSTATUS.BtStatus_SelectFinger) 
            {
                this.Hand.Visibility = System.Windows.Visibility.Visible;
                this.ResetUserFeedBack();
            }
        }

        /// <summary>
        /// Explicit accessors keep the handler list in a private field so that only this class
        /// raises the event.
        /// </summary>
        public event GUIStatus m_guiStatus
        {
            add { m_guiStatusHandler += value; }
            remove { m_guiStatusHandler -= value; }
        }

        void ShowPanel(Border panel)
        {

        }

        public void ShowBadSwipe1()
        {
            this.checkMark1.ShowBadSwipe();
        }
        public void ShowBadSwipe2()
        {
             this.checkMark2.ShowBadSwipe();
        }
        public void ShowBadSwipe3()
        {
            this.checkMark3.ShowBadSwipe();
        }

        /// <summary>
        /// The message is shown now, but the restore text is set to the default hint. Hovering a
        /// finger and leaving it therefore replaces the success message.
        /// </summary>
        public void ShowSuccessPanelMessage(string message)
        {
            this.txtMsgSuccess.Text = message;
            this.txtUserFeedback.Text = message;
            strUserFeedback = Mui.GetString(361);
        }

        /// <summary>
        /// The restore text is left unchanged, so the bad-swipe message lasts only until a finger
        /// is hovered and left.
        /// </summary>
        public void ShowBadSwipeMessage(string message)
        {
            this.badSwipeMessage.Text = message;
            this.txtMsgFailure.Visibility = System.Windows.Visibility.Collapsed;
            this.txtUserFeedback.Text = message;

        }

        /// <summary>
        /// navigation when click cancel
        /// </summary>
        public void NavigateOnCancel()
        {
        }

        /// <summary>
        /// The select-finger button is enabled only while the hand diagram is hidden.
        /// </summary>
        private void OnEnrollPanel_VisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // In navigation mode, Continue is disabled and hidden every time the visibility
            // changes.
            if (ApplicationController.Current.IsNavigationStatus)
            {
                btnContinue.IsEnabled = false;
                btnContinue.Visibility = Visibility.Collapsed;
            }

            if (this.Hand.Visibility == Visibility.Hidden )
            {
                this.m_EnrollmentPanelSelectFinger.IsEnabled = true;
            }
            else
            {
                this.m_EnrollmentPanelSelectFinger.IsEnabled = false;
            }
        }

        /// <summary>
        /// Reports whether the help video may be played. On Windows versions with a major version
        /// below 6, this reads the Media Player version from the registry and requires its leading
        /// number to be above 9. On later versions it always returns true. Any exception, such as a
        /// missing key, a null subkey or a leading part that is not a number, is swallowed and also
        /// ends in true.
        /// </summary>
        public bool CheckMediaPlay10()
        {
            if (Environment.OSVersion.Version.Major < 6)
            {
                try
                {
                    RegistryKey localKey = Registry.LocalMachine;

                    string PlayerVersion;
                    using (RegistryKey softRegKey = localKey.OpenSubKey("Software"))
                    using (RegistryKey playerKey = softRegKey.OpenSubKey("Microsoft\\MediaPlayer\\PlayerUpgrade"))
                    {
                        PlayerVersion = (string)playerKey.GetValue("PlayerVersion");
                    }
                    if (PlayerVersion != null)
                    {
                        int index = 0;
                        // The version is split at the first comma if there is one. For "12,0,7600"
                        // the index is 2, "12" is parsed, and 12 > 9 gives true. For "9,00,00" the
                        // result is false.
                        index = PlayerVersion.IndexOf(',');
                        if (index > 0)
                        {
                            if (index <= PlayerVersion.Length - 1)
                            {
                                string substringVersion = PlayerVersion.Substring(0, index);
                                if (Convert.ToInt32(substringVersion) > 9)
                                    return true;
                            }
                            return false;
                        }
                        else
                        {
                            // With no comma, the split falls back to the first dot. For
                            // "11.0.5721" the index is 2 and the result is true. A string with
                            // neither separator gives -1, so Substring throws and the catch leads
                            // to true.
                            index = PlayerVersion.IndexOf('.');
                            if (index != 0)
                            {
                                if (index <= PlayerVersion.Length - 1)
                                {
                                    string substringVersion = PlayerVersion.Substring(0, index);
                                    if (Convert.ToInt32(substringVersion) > 9)
                                        return true;
                                }
                            }
                            return false;
                        }
                    }
                    // A key that exists but holds no PlayerVersion value counts as too old.
                    return false;
                }
                catch (Exception objEx)
                {
                }
            }
            return true;
        }

        private void togglePrefs_Checked(object sender, RoutedEventArgs e)
        {
            // The arrows and tooltip switch even when the video check fails. Only playback depends
            // on the check.
            if (CheckMediaPlay10())
            {
                // If the video is already playing, it is stopped and its source reloaded so that
                // Play below starts it from the beginning.
                if (m_VideoInEnroll.VideoPlaying == true)
                {
                    m_VideoInEnroll.myMediaElement.Stop();
                    //directly set the source to the initial setup, which will consume more memory.
                    System.Uri source = new System.Uri("Media\\enrollment.wmv", System.UriKind.Relative);
                    m_VideoInEnroll.myMediaElement.Resources.Clear();
                    m_VideoInEnroll.myMediaElement.Source = source;
                    m_VideoInEnroll.VideoPlaying = false;

                }
                m_VideoInEnroll.myImage.Visibility = System.Windows.Visibility.Collapsed;
                m_VideoInEnroll.myMediaElement.Visibility = System.Windows.Visibility.Visible;
                m_VideoInEnroll.myMediaElement.Play();
                m_VideoInEnroll.VideoPlaying = true;
            }
            // Runs after the toggle is checked, so the tooltip reflects the new state.
            setToggleText();
            ArrowClose.Visibility = Visibility.Visible;
            ArrowOpen.Visibility = Visibility.Collapsed;
        }

        private void togglePrefs_Unchecked(object sender, RoutedEventArgs e)
        {
            // Only a playing video is stopped. The still image is shown again in its place.
            if (m_VideoInEnroll.VideoPlaying == true)
            {
                m_VideoInEnroll.myImage.Visibility = System.Windows.Visibility.Visible;
                m_VideoInEnroll.myMediaElement.Stop();
                m_VideoInEnroll.myMediaElement.Resources.Clear();
                m_VideoInEnroll.VideoPlaying = false;

            }
            m_VideoInEnroll.myMediaElement.Visibility = System.Windows.Visibility.Collapsed;
            setToggleText();
            ArrowClose.Visibility = Visibility.Collapsed;
            ArrowOpen.Visibility = Visibility.Visible;

        }

        /// <summary>
        /// Removes quick-launch data from every finger the session user has not enrolled. When the
        /// user has no enrollment at all, it removes data from all ten fingers. Every exception is
        /// swallowed, so a failure here never stops the panel from loading.
        /// </summary>
        private void RemoveNoEnrolledFingerQLData2QLIcon()
        {
            try
            {
                // The logger can be null because the constructor swallows any failure before or
                // while creating it. Every log call here is therefore guarded.
                if (null != m_objLogger)
                {
                    m_objLogger.Trace("Entering RemoveNoEnrolledFingerQLData2QLIcon()");
                }

                InitialSetup initialSetup = new InitialSetup();
                int[] intEnrolledFinger;
                int intEnrolledFingerCount;
                // The user and domain come from the constructor's session lookup, not from
                // Environment. If that lookup failed, they are still the empty strings set at
                // declaration.
                bool isEnrolled = initialSetup.IsEnrolledUser(m_strUserName, m_strDomainName, out intEnrolledFinger, out intEnrolledFingerCount);
                
                if ( null != m_objLogger)
                {
                    m_objLogger.Trace("intEnrolledFingerCount = " + intEnrolledFingerCount.ToString() );
                }


                // Only fingers missing from the enrolled array go in here. A finger listed twice
                // in the array is still removed at most once, because the outer loop walks the
                // fixed list of ten types.
                List<TrueSuite.OAE.Domain.eFingerType> lstRemoveFingerType = new List<TrueSuite.OAE.Domain.eFingerType>();
                List<TrueSuite.OAE.Domain.eFingerType> lstAllFingerType = new List<TrueSuite.OAE.Domain.eFingerType>();
                // This order, right thumb through left little, matches the 1..10 numbering used by
                // the switch in SetDefaultIconForOEM.
                lstAllFingerType.Add(TrueSuite.OAE.Domain.eFingerType.FingerTypeRightThumb);
                lstAllFingerType.Add(TrueSuite.OAE.Domain.eFingerType.FingerTypeRightindex);
                lstAllFingerType.Add(TrueSuite.OAE.Domain.eFingerType.FingerTypeRightMiddle);
                lstAllFingerType.Add(TrueSuite.OAE.Domain.eFingerType.FingerTypeRightRing);
                lstAllFingerType.Add(TrueSuite.OAE.Domain.eFingerType.FingerTypeRightLittle);
                lstAllFingerType.Add(TrueSuite.OAE.Domain.eFingerType.FingerTypeLeftThumb);
                lstAllFingerType.Add(TrueSuite.OAE.Domain.eFingerType.FingerTypeLeftIndex);
                lstAllFingerType.Add(TrueSuite.OAE.Domain.eFingerType.FingerTypeLeftMiddle);
                lstAllFingerType.Add(TrueSuite.OAE.Domain.eFingerType.FingerTypeLeftRing);
                lstAllFingerType.Add(TrueSuite.OAE.Domain.eFingerType.FingerTypeLeftLittle);

                if (isEnrolled == true)
                {                    
                    bool isFound = false;
                    //Find the left finger
                    foreach (TrueSuite.OAE.Domain.eFingerType iFingerType in lstAllFingerType)
                    {
                        // Reset for each finger type. Otherwise one match would mark every later
                        // type as found.
                        isFound = false;
                        // The loop is bounded by the reported count, not by the array length, so
                        // only the first intEnrolledFingerCount entries are checked.
                        for (int i = 0; i < intEnrolledFingerCount; i++)
                        {
                            // The enrolled array holds raw integers, so the enum is cast to int
                            // for the comparison. Both sides must use the same numbering for a
                            // finger to be recognised.
                            if (intEnrolledFinger[i] == (int)iFingerType)
                            {
                                 isFound = true;                               
                            }                           
                        }

                        if (isFound == false)
                        {
                            if (null != m_objLogger)
                            {
                                m_objLogger.Trace("Remove Finger Index: " + iFingerType.ToString());
                            }
                       
                            lstRemoveFingerType.Add(iFingerType);
                       }
                    }
                    TrueSuite.Icons.QuickLaunchModule.GetInstance().RemoveQLData2QLIcon(m_strUserName, m_strDomainName, lstRemoveFingerType);

                }
                else
                {
                    // Not enrolled means no finger may keep quick-launch data, so the full list is
                    // passed.
                    TrueSuite.Icons.QuickLaunchModule.GetInstance().RemoveQLData2QLIcon(m_strUserName, m_strDomainName, lstAllFingerType);
                }
            }
            catch (Exception ex)
            {
                
                
            }


        }

    }
}
