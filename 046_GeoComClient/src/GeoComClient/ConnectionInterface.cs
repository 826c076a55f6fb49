/*
 * Base class for connections: subclasses supply opening, closing and raw byte sending and
 * receiving, and this class turns each RPC into a request and reply through one EncoderDecoder
 * whose encoding mode is fixed in the constructor. Each RpcCall overload encodes and sends, then
 * reads a reply one byte at a time and decodes it into a result code and an optional value.
 * Transport failures are logged and returned as code 6 when sending fails or 7 when receiving
 * fails. SendCommand and ReceiveResult split a raw text command into separate send and receive
 * steps, so a caller must pair them in that order.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using Logger;

#pragma warning disable 1591

namespace GeoComClient
{
    public abstract class ConnectionInterface : IConnectionInterface
    {
        private const int CommError = 6;
        private const int CommProtocolError = 7;

        private readonly EncoderDecoder encoderDecoder;
        private readonly ILogger logger;

        public abstract bool Open();
        public abstract void Close();
        public abstract void Clear();
        public abstract TimeSpan Timeout { get; set; }
        public abstract bool IsOpen { get; }
        public abstract string ServerAddress { get; }

        protected abstract void Send(byte[] bytesToSend);
        protected abstract byte ReceiveSingleByte();
        protected abstract byte[] Receive(int length);

        internal ILogger Logger
        {
            get { return logger; }
        }

        /// <summary>
        /// binaryEncoding selects the EncoderDecoder mode for the life of the instance, and
        /// IsBinaryEncoding reports it back.
        /// </summary>
        protected ConnectionInterface(bool binaryEncoding)
        {
            logger = new GeoComLogger();

            encoderDecoder = new EncoderDecoder(binaryEncoding);
        }

        internal int RpcCall<T, TS>(RpcId rpcId, T inArg, out TS outArg)
        {
            // The out argument gets a default value first, so callers still have one when a
            // failure code is returned.
            outArg = TypeConverterHelper.InitializeOutArgs<TS>();

            byte[] buffer;
            try
            {
                buffer = encoderDecoder.Encode(rpcId, inArg);
                Send(buffer);
            }
            catch (Exception e)
            {
                logger.Error(e);
                return CommError;
            }

            ReturnCode<TS> returnCode;
            try
            {
                // The reply is read by handing ReceiveSingleByte to the decoder, which pulls bytes
                // from the transport through it.
                var receivedBytes = encoderDecoder.ReceiveResult(ReceiveSingleByte);
                returnCode = encoderDecoder.Decode<TS>(receivedBytes);
            }
            catch (Exception e)
            {
                logger.Error(e);
                return CommProtocolError;
            }
            // On success the returned code comes from the decoded reply, so it reflects the
            // device's answer and not just transport success.
            outArg = returnCode.Value;
            return returnCode.Result;
        }

        internal int RpcCall<T>(RpcId rpcId, out T outArgument)
        {
            outArgument = TypeConverterHelper.InitializeOutArgs<T>();

            byte[] buffer;
            try
            {
                buffer = encoderDecoder.Encode(rpcId);
                Send(buffer);
            }
            catch (Exception e)
            {
                logger.Error(e);
                return CommError;
            }

            ReturnCode<T> returnCode;
            try
            {
                var receivedBytes = encoderDecoder.ReceiveResult(ReceiveSingleByte);
                returnCode = encoderDecoder.Decode<T>(receivedBytes);
            }
            catch (Exception e)
            {
                // A receive failure wrapping a SocketException on an open connection triggers
                // Close then Open, so the next call starts on a fresh link. The current call still
                // returns 7.
                if (e.InnerException is SocketException && IsOpen)
                {
                    Close();
                    Open();
                }
                logger.Error(e);
                return CommProtocolError;
            }
            outArgument = returnCode.Value;
            return returnCode.Result;
        }

        /// <summary>
        /// Sends an argument and expects no output value. Decode without a type parameter yields
        /// only the result code.
        /// </summary>
        internal int RpcCall<T>(RpcId rpcId, T inArgument)
        {
            byte[] buffer;
            try
            {
                buffer = encoderDecoder.Encode(rpcId, inArgument);
                Send(buffer);
            }
            catch (Exception e)
            {
                logger.Error(e);
                return CommError;
            }

            try
            {
                var receivedBytes = encoderDecoder.ReceiveResult(ReceiveSingleByte);
                return encoderDecoder.Decode(receivedBytes);
            }
            catch (Exception e)
            {
                if (e.InnerException is SocketException && IsOpen)
                {
                    Close();
                    Open();
                }
                logger.Error(e);
                return CommProtocolError;
            }
        }

        /// <summary>
        /// This form takes no input argument and returns no output value.
        /// </summary>
        internal int RpcCall(RpcId rpcId)
        {
            byte[] buffer;
            try
            {
                buffer = encoderDecoder.Encode(rpcId);
                Send(buffer);
            }
            catch (Exception e)
            {
                logger.Error(e);
                return CommError;
            }

            try
            {
                var receivedBytes = encoderDecoder.ReceiveResult(ReceiveSingleByte);
                return encoderDecoder.Decode(receivedBytes);
            }
            catch (Exception e)
            {
                if (e.InnerException is SocketException && IsOpen)
                {
                    Close();
                    Open();
                }
                logger.Error(e);
                return CommProtocolError;
            }
        }

        /// <summary>
        /// Only sends: the reply stays unread until ReceiveResult is called, and 0 means the send
        /// succeeded.
        /// </summary>
        public int SendCommand(string command)
        {
            try
            {
                var buffer = encoderDecoder.Encode(command);
                Send(buffer);
            }
            catch (Exception e)
            {
                logger.Error(e);
                return CommError;
            }
            return 0;
        }

        /// <summary>
        /// Any receive or decode failure returns 6 and leaves result empty.
        /// </summary>
        public int ReceiveResult(out string result)
        {
            result = string.Empty;
            try
            {
                var receivedBytes = encoderDecoder.ReceiveResult(ReceiveSingleByte);
                result = encoderDecoder.DecodeCustomCommand(receivedBytes);
            }
            catch (Exception e)
            {
                logger.Error(e);
                return CommError;
            }
            return 0;
        }

        public bool IsBinaryEncoding
        {
            get { return encoderDecoder.IsBinaryEncoding; }
        }
    }
}
