namespace GeoComClient {
    /// <summary>
    /// Packet type
    /// </summary>
    internal enum PacketType { // Request or reply
        /// <summary>
        /// Header encoding and transaction ids both branch on this value.
        /// </summary>
        Request, Reply
    }
}
