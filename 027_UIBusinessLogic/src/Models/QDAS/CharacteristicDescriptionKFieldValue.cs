/*
 * Wraps a characteristic's description text as a CharacteristicDescription K-field line for the
 * given characteristic number.
 */
using JetBrains.Annotations;

namespace UI.BusinessLogic.Models.QDAS
{
    public sealed class CharacteristicDescriptionKFieldValue : CharacteristicKField
    {
        public CharacteristicDescriptionKFieldValue(int characteristicNo, string value) : base(characteristicNo, KField.CharacteristicDescription, value)
        { }
    }
}
