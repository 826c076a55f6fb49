using System.IO.Ports;

namespace GeoComClient {
  public partial class RS232Connection {
    /// <summary>
    /// Serial connection on COM<paramref name="comPort"/> (8N1); Open opens the port.
    /// </summary>
    public RS232Connection(int comPort, int baudRate, bool binaryEncoding) : base(binaryEncoding) {
      serialPort = new SerialPort("COM" + comPort, baudRate, Parity.None, 8, StopBits.One);
    }
  }
}
