using System;
using System.Linq;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Commands.Base;
using UI.Settings;
using UI.Settings.Base;

namespace BrasaVel.Data
{
    /// <summary>
    /// Marks a property on a <see cref="ScriptCommand"/> as a script-able input that is an enumeration.
    /// </summary>
    public class ViewModelEnumInputAttribute : ViewModelInputAttribute
    {
        #region Properties

        /// <summary>
        /// Gets or sets the type of the enumerator.
        /// </summary>
        public Type EnumType { get; set; }

        /// <summary>
        /// Gets or sets the type of the script command.
        /// </summary>
        public Type ScriptCommandType { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs the InputAttribute.
        /// </summary>
        /// <param name="description">The description.</param>
        /// <param name="viewModelType">The view model type.</param>
        /// <param name="enumType">The enumerator type.</param>
        /// <param name="validationMessage">The validation message.</param>
        /// <param name="ordinalPosition">The order the input appears in.</param>
        /// <param name="isRequired">Determines if the user must input or select a value for this input.</param>
        /// <param name="defaultValue">The default value for this input.</param>
        /// <param name="mappedArgument">Overrides the argument name this input will map to.</param>
		/// <param name="filterArgIndex">The argument this property can be filtered by.</param>
		/// <param name="hideFromUI">Hide the argument from the UI.</param>
		/// <param name="constructor">The constructor for the Command Associated with the ScriptCommandViewModel.</param>
		public ViewModelEnumInputAttribute(string description, Type viewModelType, Type enumType,
                string validationMessage = null, int ordinalPosition = 0, bool isRequired = false,
                string defaultValue = "", string mappedArgument = null, int filterArgIndex = -1,
                bool hideFromUI = false, string constructor = "")
            : base(description, viewModelType, validationMessage, ordinalPosition, isRequired, defaultValue, mappedArgument, filterArgIndex, hideFromUI, constructor)
        {
            this.EnumType = enumType;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Convert the command value to an Integrated Users Script value.
        /// </summary>
        /// <param name="commandValue">The command value.</param>
        /// <param name="propKey">The name of the property.</param>
        /// <param name="cmd">The Command being evaluated.</param>
        /// <returns>A converted command value to be evaluated by a script.
        /// Returns <i>null</i> if handling of this type of command is not defined.</returns>
        public override object ConvertCommandValue<T>(T commandValue, string propKey, ICommandBase cmd)
        {
            // Script values must not depend on the user's language, so the culture is switched to
            // "en" while autocomplete names are built.
            var currentCulture = OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture;
            OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture = "en";
            try
            {
                // ScriptCommandType has no constructor parameter and stays null unless set through
                // the property.
                AutoCompleteItems autoCompleteResults = ReflectionHelper.GetAutoCompleteResults(cmd.Facade, ScriptCommandType, propKey, null);

                #region Validate with AutoComplete Items

                if (autoCompleteResults != null)
                {
                    foreach (AutoCompleteItem detailList in autoCompleteResults)
                    {
                        // First looks for an entry whose value text equals the enum member name.
                        object value = detailList.FirstOrDefault(detail => detail.Value.Equals(Enum.GetName(EnumType, commandValue)));

                        if (value != null)
                            return (string)((ValueDetail)value).Value;

                        // Falls back to matching the raw enum value, for entries whose text
                        // differs from the member name.
                        value = detailList.FirstOrDefault(detail => detail.Source.Equals(commandValue));

                        if (value != null)
                            return (string)((ValueDetail)value).Value;
                    }
                }

                #endregion

                // Without a matching autocomplete entry, the plain member name is returned;
                // Enum.GetName returns null for a value that is not defined.
                var rstr = Enum.GetName(EnumType, commandValue);
                return (rstr);
            }
            finally
            {
                // Restored in finally so an exception during lookup never leaves the global
                // culture set to "en".
                OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture = currentCulture;
            }
        }

        #endregion
    }
}
