namespace GeoComClient {
    /// <summary>
    /// IEncoderDecoder
    /// </summary>
    interface IEncoderDecoder {
        /// <summary>
        /// DecodeArguments
        /// </summary>
        /// <typeparam name="TS"></typeparam>
        /// <param name="toDecode"></param>
        /// <returns></returns>
        ReturnCode<TS> DecodeArguments<TS>(byte[] toDecode);
        /// <summary>
        /// EncodeArguments
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="argumentToEncode"></param>
        /// <returns></returns>
        byte[] EncodeArguments<T>(T argumentToEncode);
        /// <summary>
        /// DecodeHeader
        /// </summary>
        /// <param name="header"></param>
        /// <param name="headerLength"></param>
        /// <param name="packetType"></param>
        /// <returns></returns>
        ReturnCode<int> DecodeHeader(byte[] header, ref int headerLength, PacketType packetType);
        /// <summary>
        /// EncodeHeader
        /// </summary>
        /// <param name="geoComFunctionId"></param>
        /// <param name="argumentBuffer"></param>
        /// <returns></returns>
        byte[] EncodeHeader(RpcId geoComFunctionId, byte[] argumentBuffer);
    }
}
