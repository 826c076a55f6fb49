/*
 * Holds a one-byte transaction id that can be set directly or advanced per packet type.
 */
namespace GeoComClient {
    interface ITransactionId {
        byte Id { get; }
        byte IncrementId(PacketType packetType);
        void SetId(byte id);
    }
}
