namespace GeoComClient {
    /// <summary>
    /// IConnectionInterface
    /// Provides basic interface for hardware connection (no rapi connection!)
    /// </summary>
    public interface IConnectionInterface {
        /// <summary>
        /// Gets if the Connection is open.
        /// </summary>
        bool IsOpen { get; }
        /// <summary>
        /// Gets if binary encoding of arguments is allowed.
        /// </summary>
        bool IsBinaryEncoding { get; }
        /// <summary>
        /// Gets the Servers IP address.
        /// </summary>
        string ServerAddress { get; }
        /// <summary>
        /// Gets/Sets the Timeout.
        /// </summary>
        System.TimeSpan Timeout { get; set; }
        /// <summary>
        /// Opens Connection.
        /// </summary>
        /// <returns></returns>
        bool Open();
        /// <summary>
        /// Closes Connection.
        /// </summary>
        void Close();
        /// <summary>
        /// Clear Message buffers.
        /// </summary>
        void Clear();
        /// <summary>
        /// Sends a command.
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        int SendCommand(string command);
        /// <summary>
        /// Receives a command result.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        int ReceiveResult(out string result);
    }
}
