/*
 * Base for the K-field values here. It stores the field and its value and builds the key by
 * padding the field's integer to at least four digits after "K", so 1 becomes "K0001". Each
 * subclass decides the line layout in KString.
 */
using System.Diagnostics;

namespace UI.BusinessLogic.Models.QDAS
{
    [DebuggerDisplay("{KField.ToString()} | {KString}")]
    public abstract class KFieldValue<TType> : IKFieldValue
    {
        protected KFieldValue(KField kField, TType value)
        {
            KField = kField;
            Value = value;
        }

        public abstract string KString { get; }

        public KField KField { get; }

        public TType Value { get; }

        public virtual bool IsValid => Value != null;

        protected string KKey => KFieldToKKey(KField);

        public override string ToString()
        {
            return KString;
        }

        private static string KFieldToKKey(KField kField)
        {
            return $"K{(int)kField:D4}";
        }
    }
}
