/*
 * Shows one finger slot and keeps its enrolled look in step with a Finger record. The FingerEnroll
 * setter stores the flag, shows or hides lbContextMenu and writes the EnrollStatus attached
 * property on lstEnrolledFinger. DeleteFinger asks ApplicationController to remove the finger by
 * its FingerType, and only when that succeeds does it turn the slot back to not enrolled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using TrueSuite.TBAUtilities;

namespace TrueSuite.FPR
{
    /// <summary>
    /// Interaction logic for FingerControl.xaml
    /// </summary>
    public partial class FingerControl : UserControl
    {
      
        public delegate void ClickFingerHandle(int m_FingerType);
        public event ClickFingerHandle ClickFinger;
        /// <summary>
        /// Created in the constructor before InitializeComponent, so FingerType and FingerEnroll
        /// always have a record to forward to.
        /// </summary>
        Finger finger;

        public int FingerType
        {
            get { return finger.FingerID; }
            set { finger.FingerID = value; }
        }
    
        public bool FingerEnroll
        {
            get { return finger.FingerEnroll; }
            set
            {

                finger.FingerEnroll = value;
                // lbContextMenu and lstEnrolledFinger exist only after InitializeComponent, so
                // this setter needs the XAML loaded first. Hidden keeps the menu's layout space,
                // which Collapsed would not.
                if (value)
                {
                    lbContextMenu.Visibility = Visibility.Visible;
                    FingerProperty.SetEnrollStatus(lstEnrolledFinger, (int)FPR.EnrollmentStatus.Enrolled);
                    
                }
                else
                {
                    lbContextMenu.Visibility = Visibility.Hidden;
                    FingerProperty.SetEnrollStatus(lstEnrolledFinger, (int)FPR.EnrollmentStatus.NotEnrolled);
                }                        
               
            }
        }

        public FingerControl()
        {
            finger = new Finger();
            InitializeComponent();
            this.Loaded += (d, e) =>
            {
                FingerControlLoaded();
            };
            this.Unloaded += (d, e) =>
            {
                FingerControlUnloaded();
            };
        }

        private void DeleteFinger(object sender, EventArgs e)
        {         
            // If RemoveFinger returns false, nothing here changes and the slot stays shown as
            // enrolled.
            if (ApplicationController.Current.RemoveFinger(this.FingerType))
            {
                this.Focusable = false;
                this.FingerEnroll = false;
                FingerProperty.SetEnrollStatus(lstEnrolledFinger, (int)FPR.EnrollmentStatus.NotEnrolled);
            }
        }       

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            TBAUtilities.ProjectGlobal.LoadStrings(LayoutRoot);
            Mui.SetString(m_Delete, (int)eResourseStrings.TS_DELETE);
        }

        private void FingerControlLoaded()
        {

            // Forces a full collection each time the control enters or leaves the visual tree, and
            // any exception is dropped.
            try { System.GC.Collect(); }
            catch (Exception) { }
        }

        private void FingerControlUnloaded()
        {
            try { System.GC.Collect(); }
            catch (Exception) { }
        }
    }
}
