/*
 * A fixed-stop row holding the editable stop value and an optional remove command. Its bar share
 * can be set, so a container can resize it. Its tick always sits at the bottom of the row.
 */
using System.Windows.Input;
using GARSALIA.Core.Annotations;
using UI.BusinessLogic.Commands.Colorizer.FixedColorStops;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles
{
   public class FixedStopInstructionViewModel : IFixedStopInstructionViewModel
   {
      public FixedStopInstructionViewModel(double decimalPercentOfBar,
                                           IDoubleDisplayValue stopValue, 
                                           ICommand removeStop)
      {
         RemoveStop = removeStop;
         StopValue = stopValue;
         DecimalPercentOfBar = decimalPercentOfBar;
      }

      /// <summary>
      /// Null when the stop cannot be removed, for example an end stop.
      /// </summary>
      [CanBeNull]
      public ICommand RemoveStop { get; }
      public IDoubleDisplayValue StopValue { get; }
      public double DecimalPercentOfBar { get; set; }
      public TickMarkVerticalAlignment VerticalAlignment => TickMarkVerticalAlignment.Bottom;
   }
}
