using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles
{
   
   /// <summary>
   /// Builds the editable view of a fixed-stop colour bar: the fixed rows and the colour bar rows
   /// are each spread evenly over the bar.
   /// </summary>
   public class EditFixedColorizerDialogInstructionSet : IColorBarInstructionSet, IEditColorizerDialogInstructionSet
   {
      private readonly ColorBarInstructionSetWithFixedStops _fixedInstructionSet;
      private readonly double _desiredMinimumControlHeight;
      private readonly double _desiredMinimumInstructionRowHeight;

      public List<IColorBarStopInstruction> Instructions { get; }

      public List<IFixedStopInstructionViewModel> FixedInstructions { get; }
      public EditFixedColorizerDialogInstructionSet(ColorBarInstructionSetWithFixedStops fixedInstructionSet, double desiredMinimumControlHeight, double desiredMinimumInstructionRowHeight)
      {
         _fixedInstructionSet = fixedInstructionSet;
         _desiredMinimumControlHeight = desiredMinimumControlHeight;
         _desiredMinimumInstructionRowHeight = desiredMinimumInstructionRowHeight;
         FixedInstructions = fixedInstructionSet.CreateFixedInstructions();
         {
            // Stops already at zero height keep it; every other fixed row gets an equal share,
            // e.g. four visible stops get 0.25 each. If every stop is at zero, the count is zero
            // and the share becomes positive infinity.
            var visibleFixedStops = FixedInstructions.Where(i => !i.DecimalPercentOfBar.IsZeroWithinTolerance())
                                                     .ToList();     //ignore the zero stop because it will be added when multi stops are dragged
                                                                    //this is necessary for adding stops above/below 0.  With multiple dragged fixed stops, this creates stops at 0.
            double fixedStopsSharedHeight = 1.0 / visibleFixedStops.Count;
            visibleFixedStops.ForEach(f => f.DecimalPercentOfBar = fixedStopsSharedHeight);

            // The same equal split is done on the colour bar instructions, which are counted apart
            // from the fixed rows, so their shares can differ.
            var visibleStops = fixedInstructionSet.Instructions
                                                  .Where(i => !i.DecimalPercentOfBar.IsZeroWithinTolerance())
                                                  .ToList();     //ignore the zero stop because it will be added when multi stops are dragged
            //this is necessary for adding stops above/below 0.  With multiple dragged fixed stops, this creates stops at 0.
            var stopBarHeight = 1.0 / visibleStops.Count;
            Instructions = new List<IColorBarStopInstruction>();
            // Order is kept: each instruction stays where it was, and only the ones with a visible
            // height are swapped for clones.
            foreach (var instruction in fixedInstructionSet.Instructions)
               if (visibleStops.Contains(instruction))
               {
                  //create new instructions so the bar height is different
                  Instructions.Add(instruction.CloneWithNewDecimalPercentOfBar(stopBarHeight));
               }
               else
               {
                  Instructions.Add(instruction);
               }
         }
      }

      /// <summary>
      /// Asks for a height tall enough that the smallest fixed row still reaches the minimum row
      /// height.
      /// </summary>
      public double GetDesiredControlHeight()
      {
         return EditColorizerDialogInstructionSet.GetControlSizeThatAllowsRowsToHaveMinimumHeight(FixedInstructions.Select(f => f.DecimalPercentOfBar).ToList(),
                                                                _desiredMinimumControlHeight,
                                                                _desiredMinimumInstructionRowHeight);
      }

      public double DesiredControlHeight => GetDesiredControlHeight();
   }
}
