/*
 * Input attribute for vector properties, with VectorType defaulting to NVector. For NVector and
 * UnitVector, ConvertCommandValue returns the command value unchanged instead of the base's text.
 * Any other VectorType gives null.
 */
namespace BrasaVel.Data
{
    [global::System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class VectorInputAttribute : InputAttribute
    {
        public VectorInputAttribute(string description, VectorType vectorType = VectorType.NVector, int ordinalPosition = 0, bool isRequired = false, string defaultValue = "", string mappedArgument = null, int filterArgIndex = -1, bool hideFromUI = false, string constructor = "") : 
			base(description, ordinalPosition, isRequired, defaultValue, mappedArgument, filterArgIndex, hideFromUI, constructor, false)
        {
            VectorType = vectorType;
        }

        public VectorType VectorType { get; set; }

        public override object ConvertCommandValue<T>(T commandValue, string propKey, global::UI.Interfaces.Commands.Base.ICommandBase cmd)
        {
            if (VectorType == VectorType.NVector)
                return commandValue;

            if (VectorType == VectorType.UnitVector)
                return commandValue;

            return null;
        }
    }
}
