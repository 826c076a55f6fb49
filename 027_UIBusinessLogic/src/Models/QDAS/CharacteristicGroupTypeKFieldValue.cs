/*
 * Writes a positional-tolerance group type as a characteristic K-field whose value is the enum's
 * integer code, not its name.
 */
using JetBrains.Annotations;

namespace UI.BusinessLogic.Models.QDAS
{
    public sealed class CharacteristicGroupTypeKFieldValue : CharacteristicKField
    {
        public CharacteristicGroupTypeKFieldValue(int characteristicNo, GroupTypePositionalTolerance groupTypePositionalTolerance) : base(characteristicNo, KField.GroupTypePositionalTolerance, $"{(int)groupTypePositionalTolerance}")
        { }
    }
}
