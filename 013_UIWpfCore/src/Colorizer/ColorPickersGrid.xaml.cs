/*
 * Stacks one above-and-below color picker per colorized stop instruction in a single column, each
 * in its own star row weighted by the instruction's share of the bar. Update rebuilds everything,
 * and other instruction types are skipped and get no row.
 */
using System.Linq;
using System.Windows.Controls;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles;
using UI.Interfaces.Data;

namespace UI.WpfCore.Colorizer
{
    public partial class ColorPickersGrid
    {
        private readonly int _pickerColumnIndex;

        /// <summary>
        /// The markup's columns are replaced by one star column, so _pickerColumnIndex is 0.
        /// </summary>
        public ColorPickersGrid()
        {
            InitializeComponent();
            ColumnDefinitions.Clear();
            ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star), 
                Name = "Pad1"
            });

            _pickerColumnIndex = ColumnDefinitions.Count - 1;
        }

        private void ClearPickers()
        {
            Children.Clear();
            RowDefinitions.Clear();
        }

        public void Update(List<IColorBarStopInstruction> instructionVms)
        {
            ClearPickers();
            instructionVms.OfType<ColorizedStopInstructionViewModel>().ForEach(AddPicker);
        }

        private void AddPicker(ColorizedStopInstructionViewModel instructionVm)
        {
            var picker = new AboveAndBelowColorPicker
            {
                DataContext = instructionVm,
            };

            Children.Add(picker);
            // After the add, Children.Count - 1 equals the number of rows that already exist, so
            // each picker takes the row added just below.
            SetRow(picker, Children.Count - 1);
            SetColumn(picker, _pickerColumnIndex);
            var decimalPercentOfBar = instructionVm.DecimalPercentOfBar;
            RowDefinitions.Add(new RowDefinition
            {
                Height = new System.Windows.GridLength(decimalPercentOfBar, System.Windows.GridUnitType.Star)
            });
        }

    }
}
