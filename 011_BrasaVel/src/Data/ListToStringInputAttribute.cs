/*
 * Joins the string form of a list-valued command property into one text with ListSeparator, a
 * comma by default. It fixes the destination type to string and reuses
 * ConvertListValueToStringList. A null list, an empty list, or one with no convertible elements
 * therefore gives null rather than an empty string.
 */
using System.Linq;

namespace BrasaVel.Data
{
	public class ListToStringInputAttribute : ListInputAttribute
	{
		public ListToStringInputAttribute(string description, System.Type listType, string validationMessage = null, int ordinalPosition = 0, bool isRequired = false, string defaultValue = "", string mappedArgument = null, int filterArgIndex = -1, bool hideFromUI = false, string constructor = "",
            int inputOrder = 0, bool required = false) : 
			base(description, listType, typeof(string), validationMessage, ordinalPosition + inputOrder, isRequired || required, defaultValue, mappedArgument, filterArgIndex, hideFromUI, constructor)
        {
            ListType = listType;
        }
        public string ListSeparator { get; set; } = ",";

        public override object ConvertCommandValue<T>(T commandValue, string propKey, global::UI.Interfaces.Commands.Base.ICommandBase cmd)
        {
            if (commandValue != null)
            {
                var stringListResults = ConvertListValueToStringList(commandValue);
                if (stringListResults != null && stringListResults.Count > 0)
                    return string.Join(ListSeparator, stringListResults);
            }

            return null;
        }
    }
}
