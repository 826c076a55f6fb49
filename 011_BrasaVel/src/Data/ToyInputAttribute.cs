/*
 * Turns a Toy-valued command property into the toy's path for scripting. ConvertCommandValue
 * ignores the value passed in and builds a getter for the property named propKey on the command.
 * Parse compiles and runs that getter. A null toy gives null, and so does the building data node's
 * own toy, so the root is never written as a path. Parse is public and static, so any toy getter
 * can be passed to it.
 */
using BrasaVel.Actions.Base;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Data.Framework;
using System.Linq.Expressions;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;

namespace BrasaVel.Data
{
    [global::System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ToyInputAttribute : InputAttributeWithValidation
    {
        /// <summary>
        /// valueType is another name for toyType; requiredChildType belongs to bucket inputs and is not used by a toy input.
        /// </summary>
        public ToyInputAttribute(string description, System.Type toyType = null, string validationMessage = null, int ordinalPosition = 0, bool isRequired = false, string defaultValue = "", string mappedArgument = null, int filterArgIndex = -1, bool hideFromUI = false, string constructor = "",
            System.Type valueType = null, int order = 0, int position = 0, bool optional = true, bool mustNotBeNullOrEmpty = false, string defaultvalue = null, bool excludeFromValidation = false, System.Type requiredChildType = null) : 
			base(description, validationMessage, ordinalPosition + order + position, isRequired || mustNotBeNullOrEmpty || !optional, defaultvalue ?? defaultValue, mappedArgument, filterArgIndex, hideFromUI, constructor)
        {
            ValidationType = toyType ?? valueType;
            // This is set after the base call because the validation base constructor does not
            // pass excludeFromValidation through.
            ExcludeFromValidation = excludeFromValidation;
        }
        public System.Type ValidationType { get; set; }

        public override object ConvertCommandValue<T>(T commandValue, string propKey, ICommandBase cmd)
        {
            // Expression.Property throws ArgumentException when the command's type has no property
            // named propKey.
            var getToy = Expression.Lambda<System.Func<Toy>>(Expression.Property(Expression.Constant(cmd), propKey));
            return Parse(getToy, cmd.Facade);
        }

        public static string Parse(Expression<System.Func<Toy>> getMember, IFacade facade)
        {
            // The expression is compiled again on every call.
            var memberValue = getMember.Compile()();
            if (memberValue == null)
                return null;

            if (memberValue.Equals(RootToy(facade)))
                return null;

            return memberValue.GetPath();
        }

        private static Toy RootToy(IFacade facade)
        {
            if (facade == null)
                return null;

            // The root here is the data node's toy itself, whereas the cubby input compares
            // against that toy's first holder.
            return facade.Building.DataNode.GetToy();
        }
    }
}
