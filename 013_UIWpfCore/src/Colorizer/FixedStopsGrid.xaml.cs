using System.Windows.Controls;
using UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles;
using UI.Interfaces.Data;

namespace UI.WpfCore.Colorizer;

/// <summary>
/// Interaction logic for FixedStopsGrid.xaml
/// </summary>
public partial class FixedStopsGrid : System.Windows.Controls.Grid
{
	private readonly int _stopValuesGrid;

	public FixedStopsGrid()
	{
		InitializeComponent();

		ColumnDefinitions.Clear();
		ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition
		{
			Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star),
			Name = "Pad1"
		});
		// Index of the only column, the star-sized pad. Stop controls are placed in it, so they
		// fill the grid's width.
		_stopValuesGrid = ColumnDefinitions.Count - 1;
	}

	private void ClearTextBoxes()
	{
		Children.Clear();
		RowDefinitions.Clear();
	}

	public void Update(IColorBarInstructionSet instructionSet)
	{
		// The grid is emptied before the type check, so an instruction set that is not a fixed one
		// leaves it with no rows and no controls.
		ClearTextBoxes();

		if (instructionSet is not EditFixedColorizerDialogInstructionSet fixedInstructions)
		{
			return;
		}

		foreach (var instructionVm in fixedInstructions.FixedInstructions)
		{
			AddFixedStopControl(instructionVm);
		}
	}

	/// <summary>
	///	Method that adds the given stop number (vertically, as rows).
	///	Color bar is 0-100% length, and each stop row is sized to equal this percentage
	///	so that the colors above and below each "tick" are correct.
	///	Regardless of values of the stops.
	///	Example: stop 1 is 0.1234%, stop 2 is 0.1235% - this would be set to those colors
	///	for the values given for each.  A linear interpolation gradient colorizer would not be able to make
	/// that sort of distinction for the same values - it would interpolate between stop 1 and 2
	///	by percentage, whereas this colorizer instruction set forces the values of those stops
	///	through a series of gradient stops that matches the bar.
	///	This does mean that the end result of a scan for something with values between stop 1
	///	and stop 2 can have colors that do not directly match anything in the data.
	/// </summary>
	/// <param name="instructionVm"></param>
	private void AddFixedStopControl(IFixedStopInstructionViewModel instructionVm)
	{
		// The alignment is inverted: a Top tick puts the control at the bottom of its row, and any
		// other value puts it at the top.
		var verticalAlignment = instructionVm.VerticalAlignment ==
		                        TickMarkVerticalAlignment.Top
			? System.Windows.VerticalAlignment.Bottom
			: System.Windows.VerticalAlignment.Top;

		if (instructionVm is FixedStopInstructionViewModel)
		{
			var stopValue = new StopValueControl
			{
				DataContext = instructionVm,
				VerticalAlignment = verticalAlignment,
				Margin = new System.Windows.Thickness(5, -10, 0, -10)
			};
			Children.Add(stopValue);

			// The row index is the count after adding, so each control gets its own row. This
			// holds only because Update clears Children and RowDefinitions together.
			SetRow(stopValue, Children.Count - 1);
			SetColumn(stopValue, _stopValuesGrid);
			// The star weight is the stop's share of the bar. For example, shares 0.25 and 0.75
			// split the height 1:3. A share of 0 gives a row of zero height.
			RowDefinitions.Add(new System.Windows.Controls.RowDefinition
			{
				Height =
					new System.Windows.GridLength(instructionVm.DecimalPercentOfBar,
						System.Windows.GridUnitType
							.Star)
			});
		}

		// Any other instruction type adds neither a control nor a row.
		if (instructionVm is AddNewStopInstructionViewModel)
		{
			var addStopControl = new AddNewStopControl
			{
				DataContext = instructionVm,
				VerticalAlignment = verticalAlignment,
				Margin = new System.Windows.Thickness(5, -10, 0, -10)
			};
			Children.Add(addStopControl);
			SetRow(addStopControl, Children.Count - 1);
			SetColumn(addStopControl, _stopValuesGrid);
			RowDefinitions.Add(new System.Windows.Controls.RowDefinition
			{
				Height =
					new System.Windows.GridLength(instructionVm.DecimalPercentOfBar,
						System.Windows.GridUnitType
							.Star)
			});
		}
	}
}
