namespace GeoComClient
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    internal class FieldLengthNameAttribute : System.Attribute
    {
        /// <summary>
        /// Name of the field that holds the array's valid length.
        /// </summary>
        public string LengthFieldName { get; private set; }

        public FieldLengthNameAttribute(string lengthFieldName)
        {
            LengthFieldName = lengthFieldName;
        }
    }
}
