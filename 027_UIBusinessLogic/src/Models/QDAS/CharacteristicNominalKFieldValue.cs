/*
 * Carries a characteristic's nominal value, already formatted as text, as a CharacteristicNominal
 * K-field line.
 */
using JetBrains.Annotations;

namespace UI.BusinessLogic.Models.QDAS
{
    public sealed class CharacteristicNominalKFieldValue : CharacteristicKField
    {
        public CharacteristicNominalKFieldValue(int characteristicNo, string value) : base(characteristicNo, KField.CharacteristicNominal, value)
        { }
    }
}
