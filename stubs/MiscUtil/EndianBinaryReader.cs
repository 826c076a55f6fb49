// Stand-in for MiscUtil.IO.EndianBinaryReader of the MiscUtil library.
using MiscUtil.Conversion;

namespace MiscUtil.IO
{
    /// <summary>
    /// Reads primitive values from a stream in the byte order of the given converter.
    /// </summary>
    public class EndianBinaryReader : IDisposable
    {
        private readonly byte[] _buffer = new byte[16];
        private Stream _stream;

        /// <summary>
        /// Unlike MiscUtil's reader, this one takes no encoding, has no character or string reads
        /// such as ReadChar or ReadString, and does not reject a stream that cannot read when it is
        /// constructed.
        /// </summary>
        public EndianBinaryReader(EndianBitConverter bitConverter, Stream stream)
        {
            BitConverter = bitConverter ?? throw new ArgumentNullException(nameof(bitConverter));
            _stream = stream ?? throw new ArgumentNullException(nameof(stream));
        }

        public EndianBitConverter BitConverter { get; }

        public Stream BaseStream => _stream;

        public byte ReadByte() => Fill(1)[0];
        public sbyte ReadSByte() => unchecked((sbyte)Fill(1)[0]);
        public bool ReadBoolean() => BitConverter.ToBoolean(Fill(1), 0);
        public short ReadInt16() => BitConverter.ToInt16(Fill(2), 0);
        public int ReadInt32() => BitConverter.ToInt32(Fill(4), 0);
        public long ReadInt64() => BitConverter.ToInt64(Fill(8), 0);
        public ushort ReadUInt16() => BitConverter.ToUInt16(Fill(2), 0);
        public uint ReadUInt32() => BitConverter.ToUInt32(Fill(4), 0);
        public ulong ReadUInt64() => BitConverter.ToUInt64(Fill(8), 0);
        public float ReadSingle() => BitConverter.ToSingle(Fill(4), 0);
        public double ReadDouble() => BitConverter.ToDouble(Fill(8), 0);
        public decimal ReadDecimal() => BitConverter.ToDecimal(Fill(16), 0);

        /// <summary>
        /// Reads exactly <paramref name="count"/> bytes into the scratch buffer; throws at end of stream.
        /// </summary>
        private byte[] Fill(int count)
        {
            if (_stream == null)
                throw new ObjectDisposedException(nameof(EndianBinaryReader));
            _stream.ReadExactly(_buffer, 0, count);
            return _buffer;
        }

        public void Close() => Dispose();

        public void Dispose()
        {
            _stream?.Dispose();
            _stream = null;
        }
    }
}
