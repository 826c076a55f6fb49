using System.Linq;
using NLog;
using System;
using System.IO.Ports;

namespace GeoComClient {
  /// <summary>
  /// RS232 connection uses the serial port for communication with the device. At Open the port
  /// becomes reserved and the device can be accessed. At Close the port will be freed again.
  /// </summary>
  public partial class RS232Connection : ConnectionInterface {
    /// <summary>
    /// The data needed for reading and writing of serial port informations.
    /// </summary>
    private SerialPort serialPort = null;

    #region Public et override
    /// <summary>
    /// Is the Serial Port open to communicate?.
    /// </summary>
    public override bool IsOpen {
      get {
        if (serialPort == null) return false;
        return serialPort.IsOpen;
      }
    }

    /// <summary>
    /// Gets the address of the opened connection to the device.
    /// </summary>
    public override string ServerAddress {
      get {
        if (serialPort == null) return "";
        return serialPort.PortName;
      }
    }
    /// <summary>
    /// Initialize the connection to the device via a serial connection. In order to act, 
    /// the port has to be opened. 
    /// </summary>
    public RS232Connection(int comPort, int baudRate) : this(comPort, baudRate, true) {
    }

    /// <summary>
    /// Open the connection to the device, which allows communications between instrument and client.
    /// This opens the serial port. As soon as this port becomes open,
    /// no other application (including the instance of this class) can work
    /// with this port. When the device is switched off, the port became opened anyway but cannot be
    /// used before the device is switched on and the correct port has been 
    /// reserved and opened by calling this Open method. 
    /// </summary>
    public override bool Open() {
      // Without a serial port there is nothing to open, so false is returned instead of throwing.
      if (serialPort == null) return false;
      if (serialPort.IsOpen == false) {
        try {
          serialPort.Open();
        } catch (Exception) {
          return false;
        }
      }
      return serialPort.IsOpen;
    }

    /// <summary>
    /// Close connection to the instrument and free the serial port.
    /// </summary>
    public override void Close() {
      if ((serialPort != null) && (serialPort.IsOpen)) {
        serialPort.Close();
      }
    }

    /// <summary>
    /// Clear the input and output buffers
    /// </summary>
    public override void Clear() {
      serialPort.DiscardInBuffer();
      serialPort.DiscardOutBuffer();
    }

    /// <summary>
    /// Timeout property for reading data from a device via COM-port.
    /// </summary>
    public override TimeSpan Timeout {
      get {
        // SerialPort uses -1 for an infinite timeout, which this turns into a negative TimeSpan.
        return TimeSpan.FromMilliseconds(serialPort.ReadTimeout);
      }
      set {
        // While the port is closed a new timeout is silently ignored, so set it after Open.
        if (!IsOpen) return;
        serialPort.ReadTimeout = (int)value.TotalMilliseconds;
      }
    }

    /// <summary>
    /// Send bytes to the device using the communication interface opened with the Open method.
    /// </summary>
    /// <param name="bytesToSend">The bytes to send</param>
    protected override void Send(byte[] bytesToSend) {
      if (IsOpen) {
        // Any unread reply from an earlier command is discarded before writing, so the next
        // Receive only sees the answer to this command.
        Clear();
        serialPort.Write(bytesToSend, 0, bytesToSend.Length);
      }
    }

    /// <summary>
    /// Receive a single byte. This can be used when accepting characters in a terminal emulation
    /// or when reading control characters.
    /// </summary>
    protected override byte ReceiveSingleByte() {
      return (byte)serialPort.ReadByte();
    }

    /// <summary>
    /// Receive bytes from device. Stop receiving when the requested number of bytes has arrived
    /// or nothing more is available.
    /// </summary>
    /// <param name="length">Number of bytes to receive before returning.</param>
    protected override byte[] Receive(int length) {
      byte[] buffer = null;
      if (IsOpen == false) return buffer; // return if connection is not open

      buffer = new byte[length]; // reserve memory for buffer
      // A single byte is read directly, so it waits up to the read timeout instead of returning
      // when nothing has arrived yet.
      if (length == 1) {
        buffer[0] = (byte)serialPort.ReadByte();
        return buffer;
      }

      int nRead = 0;
      int r = 3; // number of tries on timeout
      // The loop leaves early once the input buffer is empty, so the returned array can hold fewer
      // than length real bytes; the remaining entries stay zero and the caller cannot tell them
      // from received data.
      while (nRead < length) { // stop reading until requested number of bytes read
        if (nRead > 0 && serialPort.BytesToRead == 0) {
          // nothing more received
          break;
        }
        // something has been received already
        int nCurrentRead = 0;
        try {
          nCurrentRead = serialPort.Read(buffer, nRead, length - nRead);
        } catch (TimeoutException ex) {
          // only throw further if no more repetition
          if (--r == 0) {
            throw ex;
          }
          // repeat request
          continue;
        }
        // A zero count ends the loop, which otherwise could not advance.
        if (nCurrentRead <= 0) break;
        nRead += nCurrentRead;
      }
      return buffer;
    }

    /// <summary>
    /// Close connection and free resources.
    /// </summary>
    public virtual void Dispose() {
      if (serialPort != null) {
        Close();
        // Dropping the reference makes later IsOpen calls return false and Open return false.
        serialPort = null;
      }
    }
    #endregion

  }
}
