using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Framework;
using System.Collections.Generic;
using System.ComponentModel;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Features
{
    /// <summary>
    /// Kept for existing scripts. It runs IN_CreateColorizerCustomStop once for each owner.
    /// </summary>
    [Category("Features")]
    [ExposeToScripting(Description = "Set the stop type for a given colorizer")]
    [Deprecated(DeprecationReason.NotesWrong, "08/03/2023", replacementCommand: nameof(IN_CreateColorizerCustomStop))]
    public class IN_SetColorizerStop : ScriptingCommand
    {
        public IN_SetColorizerStop()
        {
        }

        public IN_SetColorizerStop(List<string> colorizedItems, string stopType, double newValue)
        {
            this.ColorizedItems = colorizedItems;
            Type = stopType;
            NewValue = newValue;
        }

        /// <summary>
        /// The colorizer owner(s)
        /// </summary>
        [ListInput("Colorizer owner(s).", typeof(string), typeof(Toy), null, 0, true)]
        public List<string> ColorizedItems { get; set; }

        /// <summary>
        /// Stop type
        /// </summary>
        [Input("The stop type.", 1, true, FilterArgIndex = 0)]
        public string Type { get; set; }

        /// <summary>
        /// The value of the color stop
        /// </summary>
        [Input("The value of the stop.", 2, true)]
        public double NewValue { get; set; }

        protected override async System.Threading.Tasks.Task RunTask()
        {
            // Every listed owner must parse as a Toy before any stop is added.
            InputValidator.Parse<Toy>(() => ColorizedItems, out var toyWithColorizedOutputs);

            //Add color stops for each colorizer owner
            foreach (var item in toyWithColorizedOutputs)
            {
                // The comparison is case-sensitive. Any Type other than "HighLimit" or "LowLimit"
                // adds no stop and raises no error.
                if (Type == "HighLimit")
                {
                    //Runs the custom stop command to add a stop for HighLimit
                    await RunScriptCmdSync(new IN_CreateColorizerCustomStop(item.GetPath(), NewValue, -0.001));
                }

                if (Type == "LowLimit")
                {
                    //Runs the custom stop command to add a stop for LowLimit
                    await RunScriptCmdSync(new IN_CreateColorizerCustomStop(item.GetPath(), 0.001, NewValue));
                }
            }
        }

        /// <summary>
        /// Helper to provide auto complete vaules to the script author
        /// </summary>
        /// <param name="facade">The facade</param>
        /// <param name="propertyName">The property name</param>
        [UI.BusinessLogic.Scripting.AutoComplete]
        public static UI.BusinessLogic.Scripting.AutoCompleteItems Helper(UI.Interfaces.Data.IFacade facade, string propertyName)
        {
            // Only Type has suggestions; every other property gets null.
            if (propertyName == nameof(Type))
            {
                var autoCompleteItem = new AutoCompleteItem(typeof(string))
            {
                new ValueDetail{ Value = "HighLimit", Description = "Custom setting for High Limit" },
                new ValueDetail{ Value = "LowLimit", Description = "Custom setting for Low Limit" },
            };

                return new AutoCompleteItems { autoCompleteItem };
            }

            return null;
        }
    }
}
