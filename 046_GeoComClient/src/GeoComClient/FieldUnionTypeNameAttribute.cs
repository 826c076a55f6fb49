using System;

namespace GeoComClient
{
    /// <summary>
    /// Indicate to the transceiver which type should be used when streaming this variable.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal class FieldUnionTypeNameAttribute : System.Attribute
    {
    }
}
