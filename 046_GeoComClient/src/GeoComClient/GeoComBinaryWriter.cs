using System;
using MiscUtil.Conversion;
using MiscUtil.IO;
using System.IO;
using System.Text;

namespace GeoComClient {
    /// <summary>
    /// Concrete implementation of a strictly typed writer that writes in big endian byte order using the given
    /// encoding.
    /// </summary>
    internal sealed class GeoComBinaryWriter : IStreamWriter, IDisposable {
        private readonly EndianBinaryWriter _binaryWriter;

        /// <summary>
        /// Constructs an instance by wrapping an existing stream.
        /// </summary>
        /// <param name="output">The output stream.</param>
        /// <param name="encoding">The encoding.</param>
        /// <exception cref="ArgumentNullException"><paramref name="output"/> is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="ArgumentException">The stream doesn't support writing or is already closed.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="encoding"/> is a null reference (Nothing in Visual Basic).</exception>
        public GeoComBinaryWriter(Stream output, Encoding encoding) {
            // Every multi-byte value goes out most significant byte first, e.g. int 258 is written
            // as 00 00 01 02.
            _binaryWriter = new EndianBinaryWriter(new BigEndianBitConverter(), output, encoding);
        }

        /// <summary>
        /// Wraps the stream with ASCII encoding, as GeoCOM text is ASCII.
        /// </summary>
        public GeoComBinaryWriter(Stream output) : this(output, Encoding.ASCII) {
        }

        /// <summary>
        /// Writes the word as ASCII bytes followed by a terminating zero byte.
        /// </summary>
        /// <param name="word">The word.</param>
        public void Write(string word) {
            // ASCII encoding turns any character outside 0 to 127 into '?', so text is never sent
            // with multi-byte sequences.
            var bytes = Encoding.ASCII.GetBytes(word);

            for (int i = 0; i <= bytes.Length - 1; i++) {
                byte x = bytes[i];
                Write(x);
            }
            // An empty or all-characters string still ends with this zero byte; an empty string
            // writes only one byte.
            Write((byte)0);

        }

        public void Write(bool value) {
            // Booleans go out as a four-byte integer, so true becomes 00 00 00 01 rather than a
            // single byte.
            _binaryWriter.Write(value ? 1 : 0);
        }

        public void Write(byte value) {
            _binaryWriter.Write(value);
        }

        public void Write(char value) {
            _binaryWriter.Write(value);
        }

        public void Write(decimal value) {
            _binaryWriter.Write(value);
        }

        public void Write(double value) {
            _binaryWriter.Write(value);
        }

        public void Write(float value) {
            _binaryWriter.Write(value);
        }

        public void Write(int value) {
            _binaryWriter.Write(value);
        }

        public void Write(long value) {
            _binaryWriter.Write(value);
        }

        public void Write(sbyte value) {
            _binaryWriter.Write(value);
        }

        public void Write(short value) {
            _binaryWriter.Write(value);
        }

        public void Write(uint value) {
            _binaryWriter.Write(value);
        }

        public void Write(ulong value) {
            _binaryWriter.Write(value);
        }

        public void Write(ushort value) {
            _binaryWriter.Write(value);
        }

        /// <summary>
        /// Writes each item; when the value is a string array a terminating zero character follows the items.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Write(System.Collections.IEnumerable value) {
            foreach (var v in value) {
                StreamReaderWriterExtensions.Write(this, v);
            }
            // GetElementType is non-null only for arrays, so a List<string> or other non-array
            // sequence gets no terminating zero.
            Type t = value.GetType().GetElementType();
            if (t == typeof(string)) {
                // The terminator is written as a char, so its width and order come from the
                // big-endian writer, not a single byte.
                Write((char)0);
            }
        }

        public void Write(char[] buffer, ushort length) {
            // Length prefix precedes the data; length must not exceed buffer.Length or indexing
            // throws.
            StreamReaderWriterExtensions.Write<ushort>(this, length);
            for (int i = 0; i < length; i++) {
                // Each char is cast to a byte, keeping only its low eight bits, so 'Ā' (256) is
                // sent as 0.
                Write((byte)buffer[i]);
            }
        }

        public void Write(byte[] buffer, ushort length) {
            StreamReaderWriterExtensions.Write<ushort>(this, length);
            StreamReaderWriterExtensions.Write<ushort>(this, length);
            for (int i = 0; i < length; i++) {
                Write(buffer[i]);
            }
        }

        /// <summary>
        /// Write a value of enum type, writes as <see cref="Int32"/>
        /// </summary>
        /// <param name="value"></param>
        public void Write(Enum value) {
            // ToInt32 throws for enum values outside the Int32 range, such as a uint-based enum
            // above int.MaxValue.
            Write(System.Convert.ToInt32(value));
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose() {
            _binaryWriter.Close();
        }

    }

}
