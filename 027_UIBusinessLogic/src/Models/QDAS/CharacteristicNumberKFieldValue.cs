/*
 * Carries a characteristic's number text as a CharacteristicNumber K-field line for one
 * characteristic number.
 */
using JetBrains.Annotations;

namespace UI.BusinessLogic.Models.QDAS
{
    public sealed class CharacteristicNumberKFieldValue : CharacteristicKField
    {
        public CharacteristicNumberKFieldValue(int characteristicNo, string value) : base(characteristicNo, KField.CharacteristicNumber, value)
        { }
    }
}
