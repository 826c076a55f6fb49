/*
 * Sets one ConstructionMethod on a list of Construction features through
 * SetConstructionMethodCommand. The feature names and the method name are both parsed by
 * InputValidator. The method name is an enum name, so the command receives the cast
 * ConstructionMethod value. A static autocomplete source supplies the enum type for the method
 * property.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;

namespace BrasaVel.Actions.Features
{
    [Category("Features")]
    [ExposeToScripting(Description = "Set construction method for a feature.")]
    public class IN_SetConstructionMethod : ScriptingCommandWithFacade<SetConstructionMethodCommand>
    {
        /// <summary>
        /// The value is stored as an enum name string and parsed only when the command is built.
        /// The default is the name of Auto.
        /// </summary>
        [EnumInput("New construction method for the feature.", typeof(ConstructionMethod), 1, true, null,
            MappedArgument = nameof(SetConstructionMethodCommand.NewMethod))]
        public string NewConstructionMethod { get; set; } = nameof(ConstructionMethod.Auto);

        public IN_SetConstructionMethod()
        {
        }

        /// <summary>
        /// Both arguments are stored unchecked. Invalid names surface only when
        /// OnGetCommandFromThis parses them.
        /// </summary>
        public IN_SetConstructionMethod(List<string> features, string newConstructionMethod)
        {
            this.Features = features;
            this.NewConstructionMethod = newConstructionMethod;
        }

        /// <summary>
        /// List of features on which to set "Construction Method"
        /// </summary>
        [ListInput("List of features on which Construction Method will be set", typeof(string), typeof(Construction), null, 0, true, MappedArgument = "Constructions")]
        public List<string> Features { get; set; }

        protected override SetConstructionMethodCommand OnGetCommandFromThis()
        {
            // Each name must resolve to a Construction, matching the ListInput type.
            InputValidator.Parse<Construction>(() => Features, out var features);
            InputValidator.Parse<ConstructionMethod>(() => NewConstructionMethod, out var enu);

            // The parsed enum value is cast because Parse outputs it untyped.
            return new SetConstructionMethodCommand(
                CurrentFacade, features, (ConstructionMethod)enu);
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
            // Only NewConstructionMethod has an enum autocomplete source.
            if (propertyName == nameof(NewConstructionMethod))
            {
                // Returns the enum type with a fixed two-entry list.
                return (typeof(ConstructionMethod), new List<string> { "UNUSED", "UNUSED2" });
            }

            // Other properties get a pair of nulls.
            return (null, null);
        }
    }
}
