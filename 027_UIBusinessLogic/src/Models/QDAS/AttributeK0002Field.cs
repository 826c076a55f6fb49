/*
 * Builds the per-characteristic attribute K-field, whose written value is the integer code of an
 * AttributeValue member. The three static factories only fix that code for a given characteristic
 * number.
 */
namespace UI.BusinessLogic.Models.QDAS
{
    public sealed class AttributeK0002Field : CharacteristicKField
    {
        public enum AttributeValue{
            Valid = 0,
            NonMeasuredValues = 255,
            Invalid = 129
        }
        /// <summary>
        /// The enum is cast to int before ToString, so the line carries the number rather than the
        /// name; for example, Invalid gives "129".
        /// </summary>
        public AttributeK0002Field(int characteristicNo, AttributeValue attributeValue) : base(characteristicNo, KField.Attribute, ((int)attributeValue).ToString())
        { }
        public static AttributeK0002Field CreateValid(int characteristicNo) => new AttributeK0002Field(characteristicNo, AttributeValue.Valid);
        public static AttributeK0002Field CreateNonMeasured(int characteristicNo) => new AttributeK0002Field(characteristicNo, AttributeValue.NonMeasuredValues);
        public static AttributeK0002Field CreateInvalid(int characteristicNo) => new AttributeK0002Field(characteristicNo, AttributeValue.Invalid);
    }
}
