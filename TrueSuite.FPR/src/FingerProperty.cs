/*
 * Registers an int attached property, EnrollStatus, which FingerControl sets on list elements from
 * FPR.EnrollmentStatus values; its change callback does nothing.
 */
using System.Windows;

namespace TrueSuite.FPR
{
    public class FingerProperty
    {
        public static readonly DependencyProperty EnrollStatusProperty =
            DependencyProperty.RegisterAttached("EnrollStatus", typeof(int), typeof(FingerProperty),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnEnrollStatusChanged)));

        public static void SetEnrollStatus(DependencyObject element, int value)
        {
            element.SetValue(EnrollStatusProperty, value);
        }
        public static int GetEnrollStatus(DependencyObject element)
        {

            // An int dependency property with no default given reads as 0 where never set, so this
            // cast does not fail on unset elements.
            return (int)element.GetValue(EnrollStatusProperty);
        }
        public static void OnEnrollStatusChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        { }  
        
    }
}
