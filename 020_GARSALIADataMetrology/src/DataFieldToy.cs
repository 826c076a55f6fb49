/*
 * Wraps one SerializableRtbCustomField and exposes its description, key and value, with only the
 * value writable. The toy's Name is taken from the description when it is built, and the field
 * object is stored whole through the Blur serializer.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;


namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Defines a Toy that stores the custom string for a report custom field to be attached to a
    /// measurable.
    /// </summary>
    [Blur("DataFieldToy", 0)]
    public class DataFieldToy : MetrologyBuildingToy
    {
        private SerializableRtbCustomField _info;

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            // The cast to object selects the whole-object write, which matches the ReadObject call
            // in the deserializing constructor.
            s.Write((object)_info);
        }

        protected DataFieldToy(BlurSerializer s) : base(s)
        {
            // If the saved object is null, _info stays null and every property below then throws
            // on access.
            _info = (SerializableRtbCustomField)s.ReadObject();
        }

        public string Description
        {
            get { return _info.Description; }
        }

        public string FieldTypeName
        {
            get { return _info.Key; }
        }

        public string Value
        {
            get { return _info.Value; }
            set { _info.Value = value; }
        }

        public ISerializableRtbCustomField Info
        {
            get { return _info; }
        }

        public DataFieldToy(string fieldDescription, string key, string savedValue)
        {
            _info = new SerializableRtbCustomField(fieldDescription, key, savedValue);
            Name = Info.Description;
        }
        /// <summary>
        /// The three strings are copied into a new field object, so later edits to the passed
        /// instance do not reach this toy.
        /// </summary>
        public DataFieldToy(SerializableRtbCustomField rtbCustomField) :
            this(rtbCustomField.FieldDescription, rtbCustomField.Key, rtbCustomField.Value)
        {
        }
    }
}
