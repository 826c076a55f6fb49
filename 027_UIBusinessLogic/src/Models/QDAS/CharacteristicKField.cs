/*
 * Base for K-fields tied to a characteristic number, which it renders as key/number, a space, then
 * the value; for example, key K2001 with characteristic 3 and value 5 gives "K2001/3 5". Validity
 * also requires a non-blank value. The shared comparer orders fields by characteristic number,
 * with null first, and KValuesOrganizer uses it to sort characteristic values and serial numbers.
 */
using System.Collections.Generic;

namespace UI.BusinessLogic.Models.QDAS
{
    public abstract class CharacteristicKField : KFieldValue<string>
    {
        private readonly int _characteristicNo;

        protected CharacteristicKField(int characteristicNo, KField kField, string value) : base(kField, value)
        {
            _characteristicNo = characteristicNo;
        }

        public override string KString => $"{KKey}/{_characteristicNo} {Value}";

        public override bool IsValid => !string.IsNullOrWhiteSpace(Value) && base.IsValid;

        public static IComparer<CharacteristicKField> CharacteristicNumComparer { get; } = new CharacteristicNumRelationalComparer();

        private sealed class CharacteristicNumRelationalComparer : IComparer<CharacteristicKField>
        {
            public int Compare(CharacteristicKField x, CharacteristicKField y)
            {
                if (ReferenceEquals(x, y)) return 0;
                if (ReferenceEquals(null, y)) return 1;
                if (ReferenceEquals(null, x)) return -1;
                return x._characteristicNo.CompareTo(y._characteristicNo);
            }
        }
    }
}
