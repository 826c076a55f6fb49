/*
 * Turns a Cubby-valued command property into the path of that cubby's toy for script output.
 * ConvertCommandValue ignores the value passed in and rereads the property named propKey from the
 * command through a compiled expression. A null cubby gives null, and so does the facade's root
 * holder, so only non-root cubbies produce a path.
 */
using BrasaVel.Actions.Base;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Data.Framework;
using System.Linq.Expressions;
using GARSALIA.Core;

namespace BrasaVel.Data
{
	[global::System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class CubbyInputAttribute : InputAttributeWithValidation
    {
        /// <summary>
        /// The input is required when isRequired is true or optional is false. The first non-null
        /// of defaultBlankValue, defaultArg, defaultStateLiterals and defaultValue becomes the
        /// default, so defaultArg "A" with defaultValue "" gives "A".
        /// </summary>
        public CubbyInputAttribute(string description, string validationMessage = null, int ordinalPosition = 0, bool isRequired = false, string defaultValue = "", string mappedArgument = null, int filterArgIndex = -1, bool hideFromUI = false, string constructor = "",
            int order = 0, bool optional = true, string defaultBlankValue = null, string defaultArg = null, string defaultStateLiterals = null) : 
			base(description, validationMessage, ordinalPosition + order, isRequired || !optional, defaultBlankValue ?? defaultArg ?? defaultStateLiterals ?? defaultValue, mappedArgument, filterArgIndex, hideFromUI, constructor) { }

        public override object ConvertCommandValue<T>(T commandValue, string propKey, ICommandBase cmd)
        {
            // Expression.Property throws ArgumentException when the command's type has no property
            // named propKey.
            var getMember = Expression.Lambda<System.Func<Cubby>>(Expression.Property(Expression.Constant(cmd), propKey));
            Parse(getMember, out Cubby parsedCubby);
            if (parsedCubby == null)
                return null;

            // The root holder is reported as null, the same as no cubby at all.
            if (parsedCubby.Equals(RootCubby(cmd.Facade)))
                return null;

            return parsedCubby.GetToy().GetPath();
        }

        private void Parse(Expression<System.Func<Cubby>> getMember, out Cubby parsedCubby)
        {
            var memberValue = getMember.Compile()();
            parsedCubby = memberValue;
        }

        private Cubby RootCubby(IFacade facade)
        {
            // With no facade there is no root to compare against.
            if (facade == null)
                return null;

            // The root here is the first holder of the building data node's toy, not the toy
            // itself.
            return facade.Building.DataNode.GetToy().GetFirstHolderOfMe();
        }
    }
}
