/*
 * Carries a characteristic's lower tolerance, already formatted as text, as a CharacteristicLowTol
 * K-field line.
 */
using JetBrains.Annotations;

namespace UI.BusinessLogic.Models.QDAS
{
    public sealed class CharacteristicLowToleranceKFieldValue : CharacteristicKField
    {
        public CharacteristicLowToleranceKFieldValue(int characteristicNo, string value) : base(characteristicNo, KField.CharacteristicLowTol, value)
        { }
    }
}
