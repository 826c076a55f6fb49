/*
 * Carries a characteristic's upper tolerance, already formatted as text, as a
 * CharacteristicHighTol K-field line.
 */
using JetBrains.Annotations;

namespace UI.BusinessLogic.Models.QDAS
{
    public sealed class CharacteristicHighToleranceKFieldValue : CharacteristicKField
    {
        public CharacteristicHighToleranceKFieldValue(int characteristicNo, string value) : base(characteristicNo, KField.CharacteristicHighTol, value)
        { }
    }
}
