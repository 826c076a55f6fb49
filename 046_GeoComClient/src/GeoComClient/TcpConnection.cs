/*
 * Carries raw request and reply bytes over a TCP socket for the base connection type. Open builds
 * a TcpClient only when none exists, applies the receive timeout to it and connects to the stored
 * endpoint. Close tears the client down and drops it, so the next Open starts with a fresh socket.
 * Send drains unread incoming bytes before writing a request, and Receive blocks until the
 * requested byte count arrives or the stream ends.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GeoComClient
{
    public partial class TcpConnection : ConnectionInterface, IDisposable
    {
        /// <summary>
        /// Endpoint that Open connects to; ServerAddress reports its address.
        /// </summary>
        private readonly IPEndPoint localEndpoint;
        /// <summary>
        /// Null until the first Open and again after Close; IsOpen treats null as closed.
        /// </summary>
        private TcpClient tcpClient;
        /// <summary>
        /// Kept separately so a timeout set before Open can be applied when the client is created.
        /// </summary>
        private TimeSpan timeout;

        /// <summary>
        /// Chains to the three-argument constructor with true as the last argument.
        /// </summary>
        public TcpConnection(string serverIpAddress, int portNumber)
            : this(serverIpAddress, portNumber, true)
        {
        }

        public override bool IsOpen
        {
            get
            {
                if (this.tcpClient == null)
                {
                    return false;
                }

                return this.tcpClient.Connected;
            }
        }

        public override string ServerAddress
        {
            get
            {
                return this.localEndpoint.Address.ToString();
            }
        }

        /// <summary>
        /// Returns true when a connection already exists; any connect exception is swallowed and
        /// reported as false.
        /// </summary>
        public override bool Open()
        {
            if (this.tcpClient == null)
            {
                // The receive timeout is copied only here and in the Timeout setter, so a client
                // created here picks up the current value.
                this.tcpClient = new TcpClient();
                this.tcpClient.ReceiveTimeout = (int)this.Timeout.TotalMilliseconds;
            }

            if (this.tcpClient.Connected)
            {
                return this.tcpClient.Connected;
            }

            try
            {
                this.tcpClient.Connect(this.localEndpoint);
            }
            catch (Exception)
            {
                return false;
            }

            return this.tcpClient.Connected;
        }

        /// <summary>
        /// Safe to call repeatedly: after the first call the client is null and the method returns
        /// at once.
        /// </summary>
        public override void Close()
        {
            // if there is no client return
            if (this.tcpClient == null)
            {
                return;
            }

            // if connected close the stream first and give it some time
            if (this.tcpClient.Client.Connected)
            {
                this.tcpClient.GetStream().Close();
                // Short pause after closing the stream, before the socket itself is closed.
                Thread.Sleep(10);
            }

            // then close the client
            this.tcpClient.Close();
            // Dropping the reference makes IsOpen false and forces Open to create a new client.
            this.tcpClient = null;
        }

        public override void Clear()
        {
        }

        public override TimeSpan Timeout
        {
            get
            {
                return this.timeout;
            }

            set
            {
                this.timeout = value;
                // Only a connected client is updated; otherwise the stored value waits for the
                // next client created by Open.
                if (this.IsOpen)
                {
                    this.tcpClient.ReceiveTimeout = (int)this.timeout.TotalMilliseconds;
                }
            }
        }

        /// <summary>
        /// Silently sends nothing when the connection is not open.
        /// </summary>
        protected override void Send(byte[] bytesToSend)
        {
            NetworkStream stream;

            if (!this.IsOpen)
            {
                return;
            }

            stream = this.tcpClient.GetStream();

            // this is a primitive e.g. flush on the incoming stream
            byte[] buf;
            buf = new byte[1024];
            // Discards bytes still waiting from earlier exchanges so the next Receive reads only
            // the reply to this request; with 1500 stale bytes the loop runs twice.
            while (stream.DataAvailable)
            {
                stream.Read(buf, 0, buf.Length);
            }

            stream.Write(bytesToSend, 0, bytesToSend.Length);
        }

        protected override byte ReceiveSingleByte()
        {
            var retVal = (byte)this.tcpClient.GetStream().ReadByte();

            return retVal;
        }

        /// <summary>
        /// Returns null when not open; otherwise the buffer always has the requested length.
        /// </summary>
        protected override byte[] Receive(int length)
        {
            int bytesRead = 0;
            NetworkStream stream;
            byte[] buf;

            if (!this.IsOpen)
            {
                return null;
            }

            bytesRead = 0;
            stream = this.tcpClient.GetStream();
            buf = new byte[length];

            // read exact bytes
            while (bytesRead < length)
            {
                int read = stream.Read(buf, bytesRead, length - bytesRead);
                // A zero return means the peer closed the stream, so the loop stops instead of
                // spinning; e.g. asking for 10 bytes when 6 arrive leaves the last 4 as zero.
                if (read <= 0)
                {
                    break;
                }

                bytesRead += read;
            }

            return buf;
        }

        /// <summary>
        /// Disposing only closes the connection, using the same teardown as Close.
        /// </summary>
        public virtual void Dispose()
        {
            this.Close();
        }
    }
}
