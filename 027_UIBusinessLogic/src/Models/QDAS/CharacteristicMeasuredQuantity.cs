/*
 * Writes a characteristic's measured quantity type as a K-field holding the enum's integer code.
 */
namespace UI.BusinessLogic.Models.QDAS
{
    public sealed class CharacteristicMeasuredQuantity : CharacteristicKField
    {
        public CharacteristicMeasuredQuantity(int characteristicNo, MeasuredQuantityType measuredQuantity)
        : base(characteristicNo, KField.MeasuredQuantity, $"{(int)measuredQuantity}")
        { }
    }
}
