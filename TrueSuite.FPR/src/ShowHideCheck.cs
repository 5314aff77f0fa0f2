/*
 * Pairs two Visibility values for the checked and unchecked states, starting with checked Hidden
 * and unchecked Visible; GetCheckVisibility returns this same instance, not a copy.
 */
using System.Windows;

namespace TrueSuite.FPR
{
    // Added for Restrict User
    public class ShowHideCheck
    {
        private Visibility unChecked;
        public Visibility unCheckedVisibility
        {
            get
            {
                return unChecked;
            }
            set
            {
                unChecked = value;
            }
        }

        private Visibility Checked;
        public Visibility CheckedVisibility
        {
            get
            {
                return Checked;
            }
            set
            {
                Checked = value;
            }
        }

        public ShowHideCheck()
        {
            // Hidden keeps the element's layout space, unlike Collapsed.
            Checked = Visibility.Hidden;
            unChecked = Visibility.Visible;
        }

        public ShowHideCheck GetCheckVisibility()
        {
            return this;
        }
    }
}
