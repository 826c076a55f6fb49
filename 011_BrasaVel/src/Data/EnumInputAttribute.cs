/*
 * Turns an enum-valued command property into its script text. ConvertCommandValue asks
 * ReflectionHelper for the auto-complete entries of ScriptCommandType and propKey. In each entry
 * group it looks first for a detail whose Value equals the enum member's name, then for one whose
 * Source equals the enum value. The first match's Value is returned. With no results or no match,
 * it falls back to the member name.
 */
using BrasaVel.Actions.Base;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Commands.Base;
using System;
using System.Linq;

namespace BrasaVel.Data
{
    [global::System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class EnumInputAttribute : InputAttribute
    {
        /// <summary>
        /// All four position arguments are summed. isRequired or required makes the input required,
        /// and defaultArg wins over defaultValue when both are given.
        /// </summary>
        public EnumInputAttribute(string description, System.Type enumType, int ordinalPosition = +0, bool isRequired = false, string defaultValue = null, string mappedArgument = null, int filterArgIndex = -1, bool hideFromUI = false, string constructor = "",
            int inputOrder = 0, int position = 0, int order = 0, bool required = false, string defaultArg = null) : 
            base(description, ordinalPosition + inputOrder + position + order, isRequired || required, defaultArg ?? defaultValue, mappedArgument, filterArgIndex, hideFromUI, constructor)
        {
            EnumType = enumType;
        }

        public System.Type EnumType { get; set; }
        public System.Type ScriptCommandType { get; set; } // used to resolve the AutoComplete values for an property that is a 'CommandScriptArg'

        public override object ConvertCommandValue<T>(T commandValue, string propKey, ICommandBase cmd)
        {
            var autoCompleteResults = ReflectionHelper.GetAutoCompleteResults(cmd.Facade, ScriptCommandType, propKey, null);
            if (autoCompleteResults != null)
            {
                object selectedResult = null;
                foreach (var result in autoCompleteResults)
                {
                    // First try to resolve by value
                    selectedResult = result.FirstOrDefault(detail => ((string)detail.Value).Equals(Enum.GetName(EnumType, commandValue)));
                    if (selectedResult != null)
                        return (string)((ValueDetail)selectedResult).Value;

                    // Then try to resolve by Source
                    selectedResult = result.FirstOrDefault(detail => ((Enum)detail.Source).Equals(commandValue));
                    if (selectedResult != null)
                        return (string)((ValueDetail)selectedResult).Value;
                }
            }
            
            // Enum.GetName returns null when the value is not a defined member of EnumType.
            return Enum.GetName(EnumType, commandValue);
        }
    }
}
