/*
 * Builds the two rows shown while one fixed stop is edited. The first is a value row with an
 * editable, bounded number and an optional remove command. The second, optional row offers adding
 * a stop below. The settings decide whether a stop can be added and supply the value limits.
 * Removal is offered only for a stop whose color is neither null nor an end-stop color. When the
 * add row exists, the stop's bar share is split equally between the two rows.
 */
using System;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using Prism.Commands;
using UI.BusinessLogic.Commands.Colorizer.FixedColorStops;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles
{
   
   public class EditFixedStopViewModel
   {
      public FixedStopInstructionViewModel FixedStopInstruction { get; init; }

      [CanBeNull]
      public IFixedStopInstructionViewModel AddNewStopInstruction { get; init; }

      public static EditFixedStopViewModel Create(IFacade facade, IColorBarStopInstruction c, FixedColorizerSettings settings)
      {
         // Throws if the instruction has no working stop, because every later step needs one.
         var workingColorStop = c.WorkingColorStop ?? throw new InvalidOperationException();
         var addStopBelow = AddStopBelow.Empty;
         // The out limits are assigned whatever the result is, and they bound the edited value
         // even when no stop can be added.
         if (settings.CanCreateStopBelow(workingColorStop, out _, out var maxStopValueAllowed, out var minStopValueAllowed))
         {
            addStopBelow = new AddStopBelowInformation(facade, settings, workingColorStop);
         }

         var removeStop = RemoveStop.Empty;
         // Matches only a non-null stop color that is not an EndStopColor.
         if (c.WorkingColorStop?.StopColor is not EndStopColor and not null)
         {
            removeStop = new RemoveStopInformation(new RemoveFixedStopCommand(facade, settings, workingColorStop));
         }

         // The as-casts give null for the Empty values, which leaves the matching command null.
         var addBelow = addStopBelow as AddStopBelowInformation;
         var addStopCommand = addBelow != null
                                 ? new DelegateCommand(() =>
                                 {
                                    addBelow.GetCommand().Run();
                                 })
                                 : null;
         var removeInfo = removeStop as RemoveStopInformation;
         var removeStopCommand = removeInfo != null
                                    ? new DelegateCommand(() =>
                                    {
                                       removeInfo.GetCommand().Run();
                                    })
                                    : null;
         var editValue = CreateEditWorkingColorStopValue(facade, workingColorStop, maxStopValueAllowed, minStopValueAllowed, settings);

         IFixedStopInstructionViewModel addNewStopInstruction = null;
         var decimalPercentOfBar = c.DecimalPercentOfBar;

         // Empty is null, so this test is true only when a stop can be added. A share of 0.4
         // becomes 0.2 for each row.
         if (addStopBelow != null)
         {
            decimalPercentOfBar /= 2.0;
            addNewStopInstruction = new AddNewStopInstructionViewModel(decimalPercentOfBar, addStopCommand);
         }

         var fixedStopInstruction = new FixedStopInstructionViewModel(decimalPercentOfBar, editValue, removeStopCommand);

         return new EditFixedStopViewModel()
         {
            FixedStopInstruction = fixedStopInstruction,
            AddNewStopInstruction = addNewStopInstruction
         };
      }


      /// <summary>
      /// The displayed value is read from the given stop. On change, the command targets the stop
      /// in the current settings that ValueStopColorComparer matches. First throws if no stop
      /// matches.
      /// </summary>
      private static LengthValue CreateEditWorkingColorStopValue(IFacade facade, WorkingColorStop copyOfStop, double? stopValueUpperConstraint, double? stopValueLowerConstraint, FixedColorizerSettings settings)
      {
         var editValue = new LengthValue(() => facade, () => null) { DataSource = () => copyOfStop.Value };
         editValue.CommandWhenChanged = (newVal) =>
         {
            return new ModifyFixedColorValueCommand(facade, settings.FixedStopsAscendingColorStops.First(stop => WorkingColorStop.ValueStopColorComparer.Equals(stop, copyOfStop)),
                                                    newVal);
         };
         // A limit is applied only when the settings supplied one.
         if (stopValueUpperConstraint.HasValue)
            editValue.MaxValue = stopValueUpperConstraint.Value;
            
         if (stopValueLowerConstraint.HasValue)
            editValue.MinValue = stopValueLowerConstraint.Value;

         // Returns the first limit message produced, or null when the value passes both checks.
         editValue.ValidChange = (val) =>
         {
            if (editValue.IsGreaterThanOrEqualToMax(val, out var validMsg) ||
                editValue.IsLessThanOrEqualToMax(val, out validMsg))
               return validMsg;
            return null;
         };
         return editValue;
      }
   }
}
