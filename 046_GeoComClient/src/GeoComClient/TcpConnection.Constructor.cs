using System.Net;

namespace GeoComClient
{
    public partial class TcpConnection
    {
        /// <summary>
        /// Connection to the instrument at the given address and port; Open connects.
        /// </summary>
        public TcpConnection(string serverIpAddress, int portNumber, bool binaryEncoding)
            : base(binaryEncoding)
        {
            this.localEndpoint = new IPEndPoint(IPAddress.Parse(serverIpAddress), portNumber);
        }
    }
}
