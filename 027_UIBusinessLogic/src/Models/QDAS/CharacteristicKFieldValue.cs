/*
 * Carries a characteristic's measured value text as a CharacteristicValue K-field line for one
 * characteristic number.
 */
using JetBrains.Annotations;

namespace UI.BusinessLogic.Models.QDAS
{
    public sealed class CharacteristicKFieldValue : CharacteristicKField
    {
        public CharacteristicKFieldValue(int characteristicNo, string value) : base(characteristicNo, KField.CharacteristicValue, value)
        { }
    }
}
