namespace GeoComClient {
    /// <summary>
    /// IRapiInstance
    /// Generic RAPI instance with the specific interface.
    /// This interface must be fullfilled by all RAPI sub-classes.
    /// </summary>
    public interface IRapiInstance {
        /// <summary>
        /// Connect.
        /// </summary>
        /// <param name="dllName"></param>
        /// <param name="functionName"></param>
        /// <returns></returns>
        bool Connect(byte[] dllName, byte[] functionName);
        /// <summary>
        /// Disconnect
        /// </summary>
        void Disconnect();
        /// <summary>
        /// Write
        /// </summary>
        /// <param name="rapiMessage"></param>
        /// <param name="length"></param>
        void Write(byte[] rapiMessage, int length);
        /// <summary>
        /// ReadByte
        /// </summary>
        /// <param name="readByte"></param>
        void ReadByte(ref byte readByte);
        /// <summary>
        /// Dispose
        /// </summary>
        void Dispose();
    }
}
