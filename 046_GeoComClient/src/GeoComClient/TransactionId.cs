namespace GeoComClient
{
    internal class TransactionId : ITransactionId
    {
        public byte Id { get; private set; }

        /// <summary>
        /// Replies always get 0 and leave Id unchanged; other packets cycle 1..7, so after 7 the
        /// next is 1.
        /// </summary>
        public byte IncrementId(PacketType packetType)
        {
            if (packetType == PacketType.Reply)
            {
                return 0;
            }

            // The transaction ID goes from 1-7, 0 is for spontanous messages (replies)
            Id = (byte) ((Id%7) + 1);
            return Id;
        }

        public void SetId(byte id)
        {
            Id = id;
        }
    }
}
