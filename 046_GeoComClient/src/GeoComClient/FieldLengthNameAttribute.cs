namespace GeoComClient
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    internal class FieldLengthNameAttribute : System.Attribute
    {
        /// <summary>
        /// Never set in this class, so it stays null.
        /// </summary>
        public string LengthFieldName { get; private set; }
    }
}
