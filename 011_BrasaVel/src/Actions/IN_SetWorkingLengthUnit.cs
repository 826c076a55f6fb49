/*
 * Sets the working length unit through SetWorkingLengthUnitCommand, with the unit held as text for
 * scripts. The text is parsed into UnitOfLength.UnitType when the command is built and turned back
 * with ToString when a command is recorded, while autocomplete offers the ordered length units.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using UI.Navigation.ViewModels.Dialog;

namespace BrasaVel.Actions
{
    [ExposeToScripting(Description = "Set Working Length Unit.")]
    public class IN_SetWorkingLengthUnit : ScriptingCommandWithFacade<SetWorkingLengthUnitCommand>
    {
        public IN_SetWorkingLengthUnit() { }

        public IN_SetWorkingLengthUnit(string lengthUnit)
        {
            WorkingLengthUnit = lengthUnit;
        }

        [Input("The scripting length unit.")]
        public string WorkingLengthUnit { get; set; }

        protected override void OnSetThisFromCommand(SetWorkingLengthUnitCommand cmd)
        {
            WorkingLengthUnit = cmd.NewUnit.ToString();
        }

        protected override SetWorkingLengthUnitCommand OnGetCommandFromThis()
        {
            // Enum.TryParse with no ignoreCase argument is case-sensitive, and it also accepts
            // numeric strings. Text that does not parse fails the action, and the message quotes
            // the text.
            if (!Enum.TryParse(WorkingLengthUnit, out UnitOfLength.UnitType unitType))
            {
                throw new ScriptCommandException($"Length unit \"{WorkingLengthUnit}\" is invalid.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            return new SetWorkingLengthUnitCommand(CurrentFacade, unitType);
        }

        [AutoComplete]
        public static AutoCompleteItems Helper(IFacade currentWorkspace, string propertyName)
        {
            if (propertyName == nameof(WorkingLengthUnit))
            {
                AutoCompleteItem words = new AutoCompleteItem(typeof(string));
                // Each option's value is the enum name, and its description is that name split at
                // title-case boundaries and joined with spaces.
                words.AddRange(UnitsOptionsViewModel.GetOrderedLengthUnits.Select(item => new ValueDetail { Value = item.ToString(), Description = string.Join(" ", item.ToString().SplitTitleCase()) }));

                return new AutoCompleteItems { words };
            }
            // Properties other than WorkingLengthUnit get no suggestions.
            return null;
        }
    }
}
