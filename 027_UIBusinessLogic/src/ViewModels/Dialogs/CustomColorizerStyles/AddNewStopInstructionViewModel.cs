/*
 * Describes the "add a stop below" row in the fixed-stop editor. It holds the row's share of the
 * bar, which the caller can change, and the command to run. Its tick mark always sits at the
 * bottom of the row. The command may be null when no stop can be added.
 */
using System.Windows.Input;
using UI.BusinessLogic.Commands.Colorizer.FixedColorStops;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles
{
   public class AddNewStopInstructionViewModel : IFixedStopInstructionViewModel
   {
      public AddNewStopInstructionViewModel(double decimalPercentOfBar,
                                            ICommand addStopBelow)
      {
         DecimalPercentOfBar = decimalPercentOfBar;
         AddStopBelow = addStopBelow;
      }

      public double DecimalPercentOfBar { get; set; }
      public TickMarkVerticalAlignment VerticalAlignment => TickMarkVerticalAlignment.Bottom;
      public ICommand AddStopBelow { get; }
   }
}
