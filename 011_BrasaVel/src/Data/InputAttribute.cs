using BrasaVel.Actions.Base;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Import;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using GARSALIA.Core;

namespace BrasaVel.Data
{
	[global::System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class InputAttribute : System.Attribute
    {
        /// <summary>
        /// category is another name for order; required, optional: false and the default* names are other names for isRequired and defaultValue.
        /// </summary>
        public InputAttribute(string description, int order = +0, bool isRequired = false, string defaultValue = "", string mappedArgument = null, int filterArgIndex = -1, bool hideFromUI = false, string constructor = "", bool excludeFromValidation = false,
            int category = 0, bool required = false, bool optional = true, string defaultBlankValue = null, string defaultArg = null, string defaultInput = null, string defaultStateLiterals = null, bool isSwitch = false)
        {
            // A null description is stored as an empty string so consumers never see null.
            Description = description ?? "";
            OrdinalPosition = order + category;
            IsRequired = isRequired || required || !optional;
            DefaultValue = defaultBlankValue ?? defaultArg ?? defaultInput ?? defaultStateLiterals ?? defaultValue;
            IsSwitch = isSwitch;
            MappedArgument = mappedArgument;
            FilterArgIndex = filterArgIndex;
            HideFromUI = hideFromUI;
            Constructor = constructor;
            ExcludeFromValidation = excludeFromValidation;
        }

        /// <summary>
        /// Whether the input is required, then its default value of any type (stored as its text).
        /// </summary>
        public InputAttribute(string description, bool isRequired, object defaultValue = null, string mappedArgument = null, bool excludeFromValidation = false)
            : this(description, 0, isRequired, defaultValue?.ToString() ?? "", mappedArgument, excludeFromValidation: excludeFromValidation)
        {
        }

        public string Description { get; set; }
        public int OrdinalPosition { get; set; }
        public bool IsRequired { get; set; }
        public string DefaultValue { get; set; }
        public string MappedArgument { get; set; }
        public int FilterArgIndex { get; set; }
        public bool HideFromUI { get; set; }
        public string Constructor { get; set; }
        public bool ExcludeFromValidation { get; set; }
        /// <summary>Same as <see cref="DefaultValue"/>.</summary>
        public string Default { get => DefaultValue; set => DefaultValue = value; }
        /// <summary>Same as <see cref="OrdinalPosition"/>.</summary>
        public int Index { get => OrdinalPosition; set => OrdinalPosition = value; }
        /// <summary>The input is a flag that is given or left out, not a value.</summary>
        public bool IsSwitch { get; set; }

        // this is used to get the values from the command object that was created, and condition them in
	    // a way that the converter object will be able to use.
        public virtual object ConvertCommandValue<T>(T commandValue, string propKey, ICommandBase cmd)
        {
            // Throws NullReferenceException when commandValue is null; derived types that accept
            // nulls override this.
            return commandValue.ToString();
	    }


        /// <summary>
        /// Finds the toy a command produced: by reflection for toy-result commands, or from the
        /// first created cubby. Returns null for any other command.
        /// </summary>
        protected Toy GetNewToy(ICommandBase cmd)
        {
            if (cmd is ICommandWithToyResult)
            {
                // The property is looked up by name, so renaming NewToy on a command breaks this
                // at run time rather than at compile time.
                var newToyProp = cmd.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy).FirstOrDefault(p => p.Name.Equals("NewToy"));
                if (newToyProp == null)
                    throw new ScriptCommandException("'NewToy' property no longer found on command!");

                return (Toy)(newToyProp.GetValue(cmd));
            }

            if (cmd is CommandWithCubbyResultsBase commandWithCubbyResults)
                return commandWithCubbyResults.FirstNewCubbyCreated.GetToy();

            return null;
        }
    }
}
