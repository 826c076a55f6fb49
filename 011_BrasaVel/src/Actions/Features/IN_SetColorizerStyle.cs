/*
 * Applies a ColorizerStyleType to the StopsScalar colorizer of one toy by building a
 * SetStopColorSettingsCommand_ExposeToScripting. The toy's view model must provide colorization
 * settings. If it does not, or if that colorizer has no settings view model, no command is
 * produced. The command receives the working dynamic colorizer, a
 * ModifyLimitStopSettings_ScriptingSupport for the same toy and child, and the parsed style.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;

namespace BrasaVel.Actions.Features
{
    [Category("Features")]
    [ExposeToScripting(Description = "Set the style for a given colorizer")]
    public class IN_SetColorizerStyle : ScriptingCommandWithFacade<SetStopColorSettingsCommand_ExposeToScripting>
    {

        /// <summary>
        /// The style to implement.
        /// </summary>
        [EnumInput("The name of the style to be applied", typeof(ColorizerStyleType), 1, false, defaultArg: "TolerancedGoNoGo", MappedArgument = "Style")]
        public string NewStyle { get; set; } = System.Enum.GetName(typeof(ColorizerStyleType), ColorizerStyleType.TolerancedGoNoGo);

        public IN_SetColorizerStyle()
        {

        }

        public IN_SetColorizerStyle(string parent, string newStyle)
        {
            Parent = parent;
            if (!string.IsNullOrWhiteSpace(newStyle))
            {
                // A null or blank argument keeps the property default, which is the name of
                // TolerancedGoNoGo.
                NewStyle = newStyle;
            }
        }

        [ToyInput("Colorizer owner(s).", typeof(string), null, 0, true, MappedArgument = "ScriptingSupport.ParentWithColorizationSettings")]
        public string Parent { get; set; }

        protected override SetStopColorSettingsCommand_ExposeToScripting OnGetCommandFromThis()
        {
            InputValidator.Parse<Toy>(() => Parent, out var parent);
            // NewStyle is parsed as an enum name here and cast to ColorizerStyleType below.
            InputValidator.Parse<ColorizerStyleType>(() => NewStyle, out var enu);

            // Only view models implementing IProvideColorizationSettingsViewModel can supply
            // colorizer settings. Any other toy produces no command.
            if (parent.GetViewModel(CurrentFacade) is IProvideColorizationSettingsViewModel colorizableViewmodel)
            {
                // The style is always applied to the StopsScalar child colorizer, never to any
                // other child.
                var colorizerChild = PrescribedChild.StopsScalar;
                var colorizerSettings = colorizableViewmodel.GetColorizerSettingsViewModel(colorizerChild);
                if (colorizerSettings == null)
                {
                    // The toy supports colorization but has no settings for this child, so nothing
                    // is changed.
                    return null;
                }

                var modifyCommand = new ModifyLimitStopSettings_ScriptingSupport(colorizableViewmodel.Toy, colorizerChild);

                return new SetStopColorSettingsCommand_ExposeToScripting(CurrentFacade, colorizerSettings.WorkingColorizer.DynamicColorizer, modifyCommand, (ColorizerStyleType)enu);
            }

            return null;
        }

        /// <summary>
        /// Populates autocomplete list.
        /// </summary>
        /// <param name="facade">The Model UI facade.</param>
        /// <param name="propertyName">Property to autocomplete.</param>
        [UI.BusinessLogic.Scripting.AutoCompleteEnum]
        public static (System.Type type, List<string> values) AutoCompleteSource(IFacade facade,
            string propertyName)
        {
            //Return the list
            if (propertyName == nameof(NewStyle))
            {
                // For NewStyle, the enum type is returned together with the names Custom and None.
                return (typeof(ColorizerStyleType), new List<string> { nameof(ColorizerStyleType.Custom), nameof(ColorizerStyleType.None) });
            }

            // Any other property gets no enum autocomplete.
            return (null, null);
        }
    }
}
