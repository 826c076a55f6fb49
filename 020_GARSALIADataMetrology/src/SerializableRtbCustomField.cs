/*
 * Holds three strings, the description, key and value, and writes and reads them in that fixed
 * order, so Serialize and the deserializing constructor must change together. Description, Key and
 * Val are views on the public fields, and only Val can be set.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Stores information about an RtbCustomField that is serializable
    /// </summary>
    [GARSALIA.Core.Blur("SerializableRtbCustomField", 0)]
    public class SerializableRtbCustomField : ISerializableRtbCustomField, IBlurSerializable
    {
        #region Blur Serialization

        public string FieldDescription;
        public string FieldKey;
        public string Value;

        public string Description => FieldDescription;
        public string Key => FieldKey;
        public string Val { get => Value; set => Value = value; }

        public void Serialize(BlurSerializer s)
        {
            s.Write(FieldDescription);
            s.Write(FieldKey);
            s.Write(Value);
        }

        protected SerializableRtbCustomField(BlurSerializer s)
        {
            FieldDescription = s.ReadString();
            FieldKey = s.ReadString();
            Value = s.ReadString();
        }

        #endregion

        public SerializableRtbCustomField(string fieldDescription, string key, string savedValue)
        {
            FieldDescription = fieldDescription;
            FieldKey = key;
            // Assigning through Val stores into the same Value field that Serialize writes.
            Val = savedValue;
        }
    }
}
