/*
 * Shows one of three animated states (a check mark, a swipe prompt or a try-again prompt) by
 * starting that state's storyboard from the control's resources and removing the other two, so
 * animations from earlier states stop applying. The constructor starts in the swipe state. Loading
 * or unloading the control forces a garbage collection and ignores any exception.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TrueSuite.FPR
{
    /// <summary>
    /// Interaction logic for CircleCheckMark.xaml
    /// </summary>
    public partial class CircleCheckMark : UserControl
    {
        public CircleCheckMark()
        {
            this.InitializeComponent();
            this.Loaded += (d, e) =>
                                {
                                    CircleCheckMarkLoaded();
                                };

            this.Unloaded += (d, e) =>
                                {
                                    CircleCheckMarkUnloaded();
                                };

            ShowUnchecked();
        }

        private void CircleCheckMarkLoaded()
        {
            try
            {
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }

        private void CircleCheckMarkUnloaded()
        {
            try
            {
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Begin is called with isControllable true, which the Remove(this) calls in the other two
        /// methods need in order to clear this storyboard from the control later.
        /// </summary>
        public void ShowChecked()
        {
            ((Storyboard)(Resources["ShowCheckMark"])).Begin(this, true);
            ((Storyboard)(Resources["ShowSwipe"])).Remove(this);
            ((Storyboard)(Resources["ShowTryAgain"])).Remove(this);
        }

        public void ShowUnchecked()
        {
            ((Storyboard)(Resources["ShowSwipe"])).Begin(this, true);
            ((Storyboard)(Resources["ShowCheckMark"])).Remove(this);
            ((Storyboard)(Resources["ShowTryAgain"])).Remove(this);
        }

        public void ShowBadSwipe()
        {
            ((Storyboard)(Resources["ShowTryAgain"])).Begin(this, true);
            ((Storyboard)(Resources["ShowCheckMark"])).Remove(this);
            ((Storyboard)(Resources["ShowSwipe"])).Remove(this);
        }
    }
}
