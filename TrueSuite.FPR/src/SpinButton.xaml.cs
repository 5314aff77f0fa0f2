/*
 * A numeric up-down control built on WPF dependency properties Value, Minimum, Maximum and Step,
 * with defaults 0, 0, 10 and 1. A change to Value writes it into the text box and raises a
 * bubbling ValueChanged routed event, and a change to either bound pulls Value back into range.
 * The up and down handlers move by Step and clamp at the bounds. Typed text is parsed and clamped,
 * or reset to Minimum when it does not parse.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TrueSuite.FPR
{
    public partial class SpinButton : UserControl
    {
        public SpinButton()
        {
            InitializeComponent();
            // On load, the text is refreshed from the current Value, because the property callback
            // runs only on a change and would never show the default.
            Loaded += (d, e) => SpinButton_Loaded();
            Unloaded += (d, e) => SpinButton_Unloaded();
        }

        private void SpinButton_Loaded()
        {
            try
            {
                GC.Collect();
                OnValueChanged(this.Value, this.Value);
            }
            catch (Exception)
            {
            }
        }

        private void SpinButton_Unloaded()
        {
            try
            {
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }
        
        #region value

        public static readonly DependencyProperty ValueProperty =
                  DependencyProperty.Register("Value", typeof(double),
                  typeof(SpinButton), new FrameworkPropertyMetadata((double)0,
                      new PropertyChangedCallback(valueChanged)));

        /// <summary>The current value in the range</summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Runs only when Value actually changes: it first updates the text through the virtual
        /// overload, then raises ValueChanged with the old and new values.
        /// </summary>
        private static void valueChanged(DependencyObject d,
        DependencyPropertyChangedEventArgs e)
        {
            ((SpinButton)d).OnValueChanged((double)e.OldValue,
                                           (double)e.NewValue);
            RoutedPropertyChangedEventArgs<double> ena = new RoutedPropertyChangedEventArgs<double>((double)e.OldValue,
                                                                                (double)e.NewValue,
                                                                                SpinButton.ValueChangedEvent);
            ((SpinButton)d).OnValueChanged(ena);
        }
        #endregion

        #region maximum

        public static readonly DependencyProperty MaximumProperty =
                   DependencyProperty.Register("Maximum", typeof(double),
                   typeof(SpinButton), new FrameworkPropertyMetadata((double)10,
                       new PropertyChangedCallback(rangeChanged)));

        /// <summary>The end of the range</summary>
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }
        #endregion

        #region minimum

        public static readonly DependencyProperty MinimumProperty =
                   DependencyProperty.Register("Minimum", typeof(double),
                   typeof(SpinButton), new FrameworkPropertyMetadata((double)0,
                       new PropertyChangedCallback(rangeChanged)));

        /// <summary>The beginning of the range</summary>
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        private static void rangeChanged(DependencyObject d,
        DependencyPropertyChangedEventArgs e)
        {
            ((SpinButton)d).OnRangeChanged();
        }
        #endregion

        #region step

        public static readonly DependencyProperty StepProperty =
                   DependencyProperty.Register("Step", typeof(double),
                   typeof(SpinButton), new FrameworkPropertyMetadata((double)1));

        /// <summary>The size of a step in the range</summary>
        public double Step
        {
            get { return (double)GetValue(StepProperty); }
            set { SetValue(StepProperty, value); }
        }
        #endregion


        public static readonly RoutedEvent ValueChangedEvent =
            EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<double>), 
            typeof(SpinButton));

        /// <summary>Trigger an event when the value changes</summary>
        public event RoutedPropertyChangedEventHandler<double> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        // event triggers
        protected virtual void OnValueChanged(double old, double gnu)
        {
            // Uses current-culture formatting; the caret goes to the end so further typing
            // appends.
            number.Text = gnu.ToString();
            number.CaretIndex = number.Text.Length;
        }

        private void OnValueChanged(RoutedPropertyChangedEventArgs<double> e)
        {
            RaiseEvent(e);
        }

        /// <summary>
        /// Minimum is checked first. When Minimum exceeds Maximum, Value becomes Minimum and the
        /// return skips the Maximum check. Example: Value 5, Minimum 8, Maximum 6 gives 8.
        /// </summary>
        protected virtual void OnRangeChanged()
        {
           // make sure the data still fits the range
            if (Value < Minimum)
            {
                Value = Minimum;
                return;
            }

            if (Value > Maximum)
            {
                Value = Maximum;
            }
        }

        // event handlers for internal controls
        private void cmdUpClick(object sender, RoutedEventArgs e)
        {
            // Example: Value 9.5, Step 1, Maximum 10 gives 10 rather than 10.5.
            double newVal = Value + Step;

            if (newVal > Maximum)
            {
                newVal = Maximum;
            }

            Value = newVal;
        }

        private void cmdDownClick(object sender, RoutedEventArgs e)
        {
            // Example: Value 0.5, Step 1, Minimum 0 gives 0 rather than -0.5.
            double newVal = Value - Step;

            if (newVal < Minimum)
            {
                newVal = Minimum;
            }

            Value = newVal;
        }

        /// <summary>Put the value in the text box, select it and put caret at end of input</summary>
        /// <param name="textBox">The text box to handle</param>
        /// <param name="val">The value to put in the text box</param>
        private void forceText(TextBox textBox, double val)
        {
            textBox.Text = val.ToString();
            textBox.Select(0, textBox.Text.Length);
            textBox.CaretIndex = textBox.Text.Length;
        }

        private void textChangedCB(object sender, RoutedEventArgs e)
        {
            TextBox tb = (TextBox)sender;

            try
            {
                // Parsing uses the current culture; empty or non-numeric text throws and falls to
                // the catch.
                double tbVal = double.Parse(tb.Text);

                // Out-of-range text is overwritten with the bound without changing Value, while
                // in-range text becomes Value. The Maximum clamp applies only when the range is
                // not inverted. Example, range 0 to 10: 15 shows 10, -3 shows 0, and abc shows 0.
                if (tbVal > Maximum && Maximum >= Minimum)
                {
                    forceText(tb,Maximum);
                }
                else if (tbVal < Minimum)
                {
                    forceText(tb, Minimum);
                }
                else
                {
                    Value = tbVal;
                }
            }
            catch
            {
                forceText(tb, Minimum);
            }
        }
    }
}
