/*
 * Carries GeoCom traffic over an IRapiInstance: Open connects with fixed ASCII credentials and
 * starts a background task that reads one byte at a time into a shared concurrent queue. Send
 * writes a 4-byte length prefix ahead of each payload. The receive methods spin in
 * TimeConstrainedCall until the queue holds enough bytes or Timeout passes, then dequeue. The open
 * flag is shared by the reader loop, the task continuation and Close, so clearing it is what stops
 * reading.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GeoComClient
{
    public sealed class RapiConnection : ConnectionInterface, IDisposable
    {
        
        private readonly bool debug = false;
        /// <summary>
        /// Filled only by InputStreamReader and drained by ReceiveSingleByte and Receive.
        /// </summary>
        private readonly ConcurrentQueue <byte> receiveQueue = new ConcurrentQueue <byte>();
        private readonly IRapiInstance rapiInstance;
        /// <summary>
        /// Read by the background reader on every loop pass, so Close's write to it also ends that
        /// loop.
        /// </summary>
        private bool open;
        private CancellationTokenSource cancellationTokenSource;
        private TimeSpan timeout;

        public RapiConnection(IRapiInstance rapiInstance, bool binaryEncoding = true)
            : base(binaryEncoding)
        {
            this.rapiInstance = rapiInstance;
        }

        public override bool IsOpen
        {
            
            get { return open; }
        }

        public override string ServerAddress
        {
            get { return "127.0.0.1:10000"; }
        }

        public override TimeSpan Timeout
        {
            get { return this.timeout; }
            set { this.timeout = value; }
        }

        public override bool Open()
        {
            this.Logger.Info("RAPI open called.");
            if (!this.IsOpen)
            {
                byte[] username = Encoding.ASCII.GetBytes("RAPI_USERNAME");
                byte[] password = Encoding.ASCII.GetBytes("RAPI_PASSWORD");
                this.Logger.Info("Connecting to RAPI instance");
                // Open only connects when not already open, so calling it twice leaves the first
                // reader task running.
                this.open = this.rapiInstance.Connect(username, password);
                if (this.open)
                {
                    this.Logger.Info("SetConnectionEvent()");
                    if (this.cancellationTokenSource != null)
                    {
                        this.cancellationTokenSource.Dispose();
                    }
                    this.cancellationTokenSource = new CancellationTokenSource();
                    // Captured so the continuation can tell whether a later Open has replaced this
                    // source since the task started.
                    var tokenSource = this.cancellationTokenSource;
                    var task = Task.Factory.StartNew(this.InputStreamReader, this.cancellationTokenSource.Token);
                    task.ContinueWith(
                        (result) =>
                        {
                            // Only the task of the current connection may mark it closed; an older
                            // task finishing after a reconnect leaves the new connection open.
                            if (this.cancellationTokenSource == tokenSource)
                            {
                                this.open = false;
                            }
                            if (result.Exception != null)
                            {
                                // Returning true for every inner exception marks the fault as
                                // handled, so it is logged rather than rethrown.
                                result.Exception.Handle(
                                    e =>
                                    {
                                        this.Logger.Error("RAPI Task faulted");
                                        this.Logger.Error(result.Exception);
                                        return true;
                                    });
                            }
                            this.Logger.Info(string.Format("Task finished. Faulted: {0}", result.IsFaulted));
                        });
                }
                else
                {
                    this.Logger.Error("Failed to connect to RAPI instance");
                }
            }
            this.Logger.Info(string.Format("Returning result of RAPI open: {0}", this.open));
            return this.open;
        }

        public override void Close()
        {
            this.Logger.Info("RAPI Close");
            // Cleared before cancelling and disconnecting, so the reader loop stops once its
            // current ReadByte call returns.
            this.open = false;
            if (this.cancellationTokenSource != null)
            {
                this.Logger.Info("Cancelling cancellation token");
                this.cancellationTokenSource.Cancel();
            }
            else
            {
                this.Logger.Info("Couldn't cancel because cancellation token is null");
            }
            this.rapiInstance.Disconnect();
            this.Logger.Info("disconnected rapi instance");
        }

        public override void Clear()
        {
        }

        protected override void Send(byte[] bytesToSend)
        {
            if (!open)
            {
                this.Logger.Info("Connection to RAPI not open, not sending");
                return;
            }
            var bytes = new byte[bytesToSend.Length + 5];
            if (debug)
            {
                bytes = new byte[1028];
            }
            // BitConverter gives 4 bytes in machine byte order; for a 10-byte payload, bytes 0 to
            // 3 hold the count 10 and the payload starts at index 4.
            var length = BitConverter.GetBytes(bytesToSend.Length);
            length.CopyTo(bytes, 0);
            Array.Copy(bytesToSend, 0, bytes, length.Length, bytesToSend.Length);
            this.rapiInstance.Write(bytes, bytes.Length);
        }

        protected override byte ReceiveSingleByte()
        {
            // Returns either when a byte is queued or once Timeout has passed, so the count is
            // checked again below.
            TimeConstrainedCall(() => this.AllBytesReceived(1));

            if (receiveQueue.Count < 1)
            {
                this.Logger.Info("Received timeout while waiting for single byte");
                throw new TimeoutException();
            }
            byte b;
            receiveQueue.TryDequeue(out b);
            return b;
        }

        protected override byte[] Receive(int length)
        {
            if (!IsOpen)
            {
                // A closed connection gives null rather than throwing, so callers must check for
                // it.
                return null;
            }
            var bytes = new byte[length];
            if (!open)
            {
                this.Logger.Info("Connection to RAPI not open, not receiving");
                return null;
            }
            TimeConstrainedCall(() => this.AllBytesReceived(length));
            // A queue still short of length after the wait means a timeout, and nothing is
            // dequeued.
            if (receiveQueue.Count < length)
            {
                throw new TimeoutException();
            }
            // With length 3 and 5 bytes queued, the first 3 are removed in arrival order and 2
            // remain for the next call.
            for (var i = 0; i < length; i++)
            {
                byte data;
                receiveQueue.TryDequeue(out data);
                bytes[i] = data;
            }
            return bytes;
        }

        public void Dispose()
        {
            try
            {
                this.Close();
            }
            catch (Exception e)
            {
                this.Logger.Error("Caught exception while cleaning up RapiConnection instance.");
                this.Logger.Error(e);
            }
            this.rapiInstance.Dispose();
        }

        /// <summary>
        /// Polls the condition without sleeping, checking it at least once; it returns silently on
        /// timeout, so callers must test the result themselves.
        /// </summary>
        public void TimeConstrainedCall(Func<bool> action)
        {
            var conditionMet = false;
            var timeout = false;
            var watch = new Stopwatch();
            watch.Start();
            while (!conditionMet && !timeout)
            {
                conditionMet = action();
                // Compared against the Timeout property at each pass, so a zero timeout still runs
                // until at least one millisecond has passed.
                if (watch.ElapsedMilliseconds > this.Timeout.TotalMilliseconds)
                {
                    timeout = true;
                    this.Logger.Info("Reached timeout period while waiting for data");
                }
            }
        }

        public bool AllBytesReceived(int requestedbBytes)
        {
            return this.receiveQueue.Count >= requestedbBytes;
        }

        /// <summary>
        /// Runs on the task started by Open; the order of bytes in the queue follows the order of
        /// reads.
        /// </summary>
        public void InputStreamReader()
        {
            byte b;
            this.Logger.Info("InputStreamReader");
            while (this.open)
            {
                // Reset before each read so a byte left unchanged by ReadByte is queued as zero.
                b = 0;
                this.rapiInstance.ReadByte(ref b);
                this.receiveQueue.Enqueue(b);
            }
            this.Logger.Info(string.Format("InputStreamReader ending. IsOpen was {0}", this.open));
        }
    }
}
