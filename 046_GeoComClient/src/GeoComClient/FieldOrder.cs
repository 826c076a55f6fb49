/*
 * Field attribute exposing an integer order number, settable only from within.
 */
namespace GeoComClient
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    internal class FieldOrder : System.Attribute
    {
        public int OrderNumber { get; private set; }
    }
}
