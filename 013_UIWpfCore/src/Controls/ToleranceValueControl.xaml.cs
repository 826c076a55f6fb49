/*
 * Shows a tolerance label in the ToleranceString text element, built by
 * ToleranceDeviationLabelFactory from the high and low tolerance objects, their Use flags and
 * AllowLowTolerance. When HighTolerance or LowTolerance gets a new object, the control binds a
 * private text property to that object's BindableText. Edits to that text then fire the text
 * property's callback and rebuild the label. Every other property change also rebuilds through
 * Update, which does nothing until both tolerance objects are set.
 */
using System.Windows;
using System.Windows.Controls;
using UI.Interfaces;
using UI.BusinessLogic.Helpers;

namespace UI.WpfCore.Controls
{
    public partial class ToleranceValueControl : UserControl
    {
        /// <summary>
        /// Assigning a new object rebinds HighToleranceBindableText to its BindableText and
        /// rebuilds the label at once.
        /// </summary>
        public static readonly DependencyProperty HighToleranceProperty = DependencyProperty.Register("HighTolerance", typeof(IDoubleDisplayValue), typeof(ToleranceValueControl), new PropertyMetadata(null, delegate (DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UpdateAndObserveChanges(d, e, HighToleranceBindableTextProperty);
        }));

        /// <summary>
        /// Filled by the binding made in UpdateAndObserveChanges; its change callback is what lets
        /// later edits to the tolerance object's text reach Update.
        /// </summary>
        private static readonly DependencyProperty HighToleranceBindableTextProperty = DependencyProperty.Register("HighToleranceBindableText", typeof(string), typeof(ToleranceValueControl), new PropertyMetadata(null, Update));

        private static readonly DependencyProperty LowToleranceBindableTextProperty = DependencyProperty.Register("LowToleranceBindableText", typeof(string), typeof(ToleranceValueControl), new PropertyMetadata(null, Update));

        /// <summary>
        /// Same flow as HighTolerance, feeding LowToleranceBindableText instead.
        /// </summary>
        public static readonly DependencyProperty LowToleranceProperty = DependencyProperty.Register("LowTolerance", typeof(IDoubleDisplayValue), typeof(ToleranceValueControl), new PropertyMetadata(null, delegate (DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UpdateAndObserveChanges(d, e, LowToleranceBindableTextProperty);
        }));

        /// <summary>
        /// Defaults to false; the flag is passed unchanged to the label factory.
        /// </summary>
        public static readonly DependencyProperty UseHighProperty = DependencyProperty.Register("UseHigh", typeof(bool), typeof(ToleranceValueControl), new PropertyMetadata(false, Update));

        public static readonly DependencyProperty UseLowProperty = DependencyProperty.Register("UseLow", typeof(bool), typeof(ToleranceValueControl), new PropertyMetadata(false, Update));

        /// <summary>
        /// Defaults to true, unlike the two Use flags.
        /// </summary>
        public static readonly DependencyProperty AllowLowToleranceProperty = DependencyProperty.Register("AllowLowTolerance", typeof(bool), typeof(ToleranceValueControl), new PropertyMetadata(true, Update));

        public IDoubleDisplayValue HighTolerance
        {
            get
            {
                return (IDoubleDisplayValue)GetValue(HighToleranceProperty);
            }
            set
            {
                SetValue(HighToleranceProperty, value);
            }
        }

        public IDoubleDisplayValue LowTolerance
        {
            get
            {
                return (IDoubleDisplayValue)GetValue(LowToleranceProperty);
            }
            set
            {
                SetValue(LowToleranceProperty, value);
            }
        }

        public string HighToleranceBindableText
        {
            get
            {
                return (string)GetValue(HighToleranceBindableTextProperty);
            }
            set
            {
                SetValue(HighToleranceBindableTextProperty, value);
            }
        }

        public string LowToleranceBindableText
        {
            get
            {
                return (string)GetValue(LowToleranceBindableTextProperty);
            }
            set
            {
                SetValue(LowToleranceBindableTextProperty, value);
            }
        }

        public bool UseHigh
        {
            get
            {
                return (bool)GetValue(UseHighProperty);
            }
            set
            {
                SetValue(UseHighProperty, value);
            }
        }

        public bool UseLow
        {
            get
            {
                return (bool)GetValue(UseLowProperty);
            }
            set
            {
                SetValue(UseLowProperty, value);
            }
        }

        public bool AllowLowTolerance
        {
            get
            {
                return (bool)GetValue(AllowLowToleranceProperty);
            }
            set
            {
                SetValue(AllowLowToleranceProperty, value);
            }
        }

        public ToleranceValueControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared change callback: reads every input fresh from the control, so the order in which
        /// properties are set does not matter once both tolerance objects exist.
        /// </summary>
        private static void Update(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            ToleranceValueControl toleranceValueControl = (ToleranceValueControl)depObj;
            bool useHigh = toleranceValueControl.UseHigh;
            IDoubleDisplayValue highTolerance = toleranceValueControl.HighTolerance;
            bool useLow = toleranceValueControl.UseLow;
            IDoubleDisplayValue lowTolerance = toleranceValueControl.LowTolerance;
            // Both objects are dereferenced below, so the previous label text is kept until both
            // exist, whatever the Use flags say. For example, setting UseHigh to true before
            // LowTolerance is assigned leaves the text unchanged.
            if (highTolerance == null || lowTolerance == null)
            {
                return;
            }

            // Both sides' values and texts are always passed; the Use flags and AllowLowTolerance
            // go along for the factory to interpret.
            toleranceValueControl.ToleranceString.Text = ToleranceDeviationLabelFactory.CreateToleranceLabel(useHigh, highTolerance.BuildingValue, highTolerance.BindableText, useLow, lowTolerance.BuildingValue, lowTolerance.BindableText, toleranceValueControl.AllowLowTolerance);
        }

        /// <summary>
        /// depProp is the private text property that pairs with the tolerance property that
        /// changed.
        /// </summary>
        private static void UpdateAndObserveChanges(DependencyObject depObj, DependencyPropertyChangedEventArgs e, DependencyProperty depProp)
        {
            ((ToleranceValueControl)depObj).SetBinding(depProp, new System.Windows.Data.Binding
            {
                Source = e.NewValue,
                Path = new PropertyPath("BindableText")
            });
            // Rebuilds directly because a new object whose BindableText equals the old text would
            // not change the bound property, and so would not fire its callback.
            Update(depObj, e);
        }
    }
}
