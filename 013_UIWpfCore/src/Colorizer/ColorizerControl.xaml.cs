/*
 * Hosts the color bar (ColorBox), the per-stop color pickers and the fixed-stop editor, and
 * redraws them whenever the instruction set or the editing flag changes. The set's type chooses
 * between a normal bar and an invalid overlay. The editing flag decides whether the pickers are
 * refreshed and whether clicking the bar edits colors.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles;
using UI.Interfaces.Data;

namespace UI.WpfCore.Colorizer
{
    public partial class ColorizerControl
    {
        /// <summary>
        /// Both properties share UpdateStopsNeeded, so changing either one rebuilds the display.
        /// </summary>
        public static readonly DependencyProperty ColorBarBuildInstructionProperty = DependencyProperty.Register(
            nameof(ColorBarInstructionSet), typeof (IColorBarInstructionSet), typeof (ColorizerControl),
            new PropertyMetadata(null, UpdateStopsNeeded));

        public static readonly DependencyProperty EnableEditingControlsProperty = DependencyProperty.Register(
            nameof(EnableEditingControls), typeof (bool), typeof (ColorizerControl),
            new PropertyMetadata(false, UpdateStopsNeeded));

        public ColorizerControl()
        {
            InitializeComponent();
        }

        public IColorBarInstructionSet ColorBarInstructionSet
        {
            get { return (IColorBarInstructionSet) GetValue(ColorBarBuildInstructionProperty); }
            set { SetValue(ColorBarBuildInstructionProperty, value); }
        }

        public bool EnableEditingControls
        {
            get { return (bool) GetValue(EnableEditingControlsProperty); }
            set { SetValue(EnableEditingControlsProperty, value); }
        }
        private static void UpdateStopsNeeded(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ColorizerControl)?.UpdateStops();
        }

        /// <summary>
        /// A null set leaves the current display untouched. Only when editing a fixed set are tick
        /// labels hidden and click-to-edit enabled. Ticks come first so the background spans their
        /// rows, and the invalid overlay comes last because it clears everything drawn before it.
        /// </summary>
        private void UpdateStops()
        {
            var set = ColorBarInstructionSet;
            if (set == null)
                return;

            var instructions = set.Instructions;
            var showFixedStops = set is EditFixedColorizerDialogInstructionSet;
            var showRangeValues = !EnableEditingControls || !showFixedStops;

            ColorBox.CreateTickLabels = showRangeValues;
            ColorBox.CreateGridTicks(instructions);
            bool enableMouseClickRangeEdit = EnableEditingControls && showFixedStops;
            ColorBox.SetBackgroundColor(
                instructions
                    .OfType<ColorizedStopInstructionViewModel>()
                    .ToList(),
                enableMouseClickRangeEdit);

            if (set is InvalidColorBarInstructionSet)
                ColorBox.SetupInvalidColorBar();
            else if (EnableEditingControls)
            {
                ColorPickers.Update(instructions);
                FixedStops.Update(set);
            }
        }
    }
}
