// Stand-in for MiscUtil.IO.EndianBinaryWriter of the MiscUtil library.
using System.Text;
using MiscUtil.Conversion;

namespace MiscUtil.IO
{
    /// <summary>
    /// Writes primitive values to a stream in the byte order of the given converter; chars go through the encoding.
    /// </summary>
    public class EndianBinaryWriter : IDisposable
    {
        private readonly byte[] _buffer = new byte[16];
        private readonly char[] _charBuffer = new char[1];
        private Stream _stream;

        public EndianBinaryWriter(EndianBitConverter bitConverter, Stream stream)
            : this(bitConverter, stream, Encoding.UTF8)
        {
        }

        public EndianBinaryWriter(EndianBitConverter bitConverter, Stream stream, Encoding encoding)
        {
            BitConverter = bitConverter ?? throw new ArgumentNullException(nameof(bitConverter));
            _stream = stream ?? throw new ArgumentNullException(nameof(stream));
            Encoding = encoding ?? throw new ArgumentNullException(nameof(encoding));
            if (!stream.CanWrite)
                throw new ArgumentException("Stream isn't writable", nameof(stream));
        }

        public EndianBitConverter BitConverter { get; }

        public Encoding Encoding { get; }

        /// <summary>
        /// After Dispose this stub gives null, whereas MiscUtil keeps returning the disposed
        /// stream.
        /// </summary>
        public Stream BaseStream => _stream;

        public void Write(bool value) => Write((byte)(value ? 1 : 0));
        public void Write(byte value) { _buffer[0] = value; Flush(1); }
        public void Write(sbyte value) => Write(unchecked((byte)value));
        public void Write(short value) { BitConverter.CopyBytes(value, _buffer, 0); Flush(2); }
        public void Write(int value) { BitConverter.CopyBytes(value, _buffer, 0); Flush(4); }
        public void Write(long value) { BitConverter.CopyBytes(value, _buffer, 0); Flush(8); }
        public void Write(ushort value) { BitConverter.CopyBytes(value, _buffer, 0); Flush(2); }
        public void Write(uint value) { BitConverter.CopyBytes(value, _buffer, 0); Flush(4); }
        public void Write(ulong value) { BitConverter.CopyBytes(value, _buffer, 0); Flush(8); }
        public void Write(float value) { BitConverter.CopyBytes(value, _buffer, 0); Flush(4); }
        public void Write(double value) { BitConverter.CopyBytes(value, _buffer, 0); Flush(8); }
        public void Write(decimal value) { BitConverter.CopyBytes(value, _buffer, 0); Flush(16); }

        public void Write(char value)
        {
            _charBuffer[0] = value;
            var bytes = Encoding.GetBytes(_charBuffer, 0, 1);
            Stream().Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Unlike MiscUtil's public Flush, which flushes the underlying stream, this private helper
        /// writes the first count buffered bytes, and the stub offers no public Flush.
        /// </summary>
        private void Flush(int count) => Stream().Write(_buffer, 0, count);

        private Stream Stream() => _stream ?? throw new ObjectDisposedException(nameof(EndianBinaryWriter));

        public void Close() => Dispose();

        public void Dispose()
        {
            _stream?.Flush();
            _stream?.Dispose();
            _stream = null;
        }
    }
}
