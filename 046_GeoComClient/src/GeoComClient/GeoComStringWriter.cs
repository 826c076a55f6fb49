/*
 * Serializes values as ASCII text onto a wrapped stream, with one Write overload per type. Most
 * overloads format their value to text and hand it to WriteFormatted, which encodes and writes it.
 * Strings are wrapped in » markers, with some characters escaped by «. Byte and char sequences are
 * quoted with backslash escapes, fixed-length buffers become lowercase hex, and both end with a
 * comma. The writer owns the stream, so disposing the writer disposes the stream.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace GeoComClient
{
    internal sealed class GeoComStringWriter : IStreamWriter, IDisposable
    {
        private readonly Stream _stream;

        public GeoComStringWriter(Stream input)
        {
            _stream = input;
        }

        private void WriteFormatted<T>(T value)
        {
            // Non-string values are formatted with the current culture here; float and double
            // arrive already formatted with the invariant culture, so for them this step only
            // encodes.
            var o = $"{value}";
            var data = Encoding.ASCII.GetBytes(o);
            _stream.Write(data, 0, data.Count());
        }

        public void Write(float value)
        {
            // The format keeps at least two and up to 51 decimals, then trailing zeros are
            // trimmed: 1.5f gives "1.50" then "1.5", and 2f gives "2.00" then "2.".
            var o = value.ToString("0.00" + new string('#', 49), CultureInfo.InvariantCulture).TrimEnd('0');
            WriteFormatted(o);
        }

        public void Write(double value)
        {
            var x = Math.Abs(value);
            // Magnitudes above 1e15 or below 1e-15, zero included, use 15-digit exponent notation;
            // all others use 15 fixed decimals, e.g. 0.5 gives "0.500000000000000".
            string o = x switch
            {
                var _d when _d > 1000000000000000.0 => string.Format(CultureInfo.InvariantCulture, "{0:E15}", value),
                var _d when _d < 1E-15 => string.Format(CultureInfo.InvariantCulture, "{0:E15}", value),
                _ => value.ToString("F15", CultureInfo.InvariantCulture)
            };
            // Lowercasing turns the exponent marker into 'e', e.g. "0.000000000000000e+000" for
            // zero.
            WriteFormatted(o.ToLower());
        }

        public void Write(bool value)
        {
            WriteFormatted(value ? 1 : 0);
        }

        public void Write(byte value)
        {
            // Uppercase hex with no padding, so 10 is written as "0xA".
            var o = $"0x{value:X}";
            var data = Encoding.ASCII.GetBytes(o);
            _stream.Write(data, 0, data.Count());
        }

        public void Write(char value)
        {
            WriteFormatted(value);
        }

        public void Write(decimal value)
        {
            WriteFormatted(value);
        }

        public void Write(int value)
        {
            WriteFormatted(value);
        }

        public void Write(long value)
        {
            WriteFormatted(value);
        }

        public void Write(sbyte value)
        {
            WriteFormatted(value);
        }

        public void Write(short value)
        {
            WriteFormatted(value);
        }

        public void Write(string value)
        {
            string line;
            var replacements = new string[4];
            replacements[0] = "«";
            replacements[1] = "»";
            replacements[2] = "\uFFFF";
            replacements[3] = "\u0000";
            // « is escaped first, so the « inserted before later characters is not escaped a
            // second time.
            line = replacements.Aggregate(value, (string o, string x) => o.Replace(x, string.Concat("«", x)));
            line = line.Insert(0, "»");
            line = line.Insert(line.Length, "»");
            WriteFormatted(line);
        }

        public void Write(uint value)
        {
            WriteFormatted(value);
        }

        public void Write(ulong value)
        {
            WriteFormatted(value);
        }

        public void Write(ushort value)
        {
            WriteFormatted(value);
        }

        private byte[] ByteArray(IEnumerable o)
        {
            // Only byte and char sequences become arrays, each cut at the first zero element; any
            // other element type returns null.
            var queryable = o.AsQueryable();
            var elementType = queryable.ElementType;
            if (elementType == typeof(byte))
            {
                return queryable.Cast<byte>().TakeWhile(x => x != 0).ToArray();
            }
            if (elementType == typeof(char))
            {
                // Convert.ToByte throws for chars above 255.
                return queryable.Cast<char>().TakeWhile(x => x != 0).Select(x => Convert.ToByte(x)).ToArray();
            }
            return null;
        }

        public void Write(IEnumerable value)
        {
            var array = ByteArray(value);
            if (array == null)
            {
                // Other element types are written one element at a time through the extension
                // method, with no quotes or comma.
                foreach (var obj in value)
                {
                    StreamReaderWriterExtensions.Write(this, obj);
                }
                return;
            }
            // Writes '"' (34), then each byte, escaping '"', '%', '\\' and '~' (34, 37, 92, 126)
            // with a backslash, then a closing quote and a comma (44).
            _stream.WriteByte(34);
            for (var index = 0; index < array.Length; index++)
            {
                var b = array[index];
                switch (b)
                {
                    case 34:
                    case 37:
                    case 92:
                    case 126:
                        _stream.WriteByte(Convert.ToByte('\\'));
                        break;
                }
                _stream.WriteByte(Convert.ToByte(b));
            }
            _stream.WriteByte(34);
            _stream.WriteByte(44);
        }

        public void Write(char[] buffer, ushort length)
        {
            // Encoding.Default depends on the platform, and length counts encoded bytes, not
            // chars.
            var bytes = Encoding.Default.GetBytes(buffer);
            Write(bytes, length);
        }

        public void Write(byte[] buffer, ushort length)
        {
            // A buffer shorter than length yields fewer bytes. {0xAB, 0x01} becomes "ab01", and a
            // single byte is wrapped in single quotes (39).
            var bytes = buffer.Take(length).ToArray();
            var o = BitConverter.ToString(bytes).Replace("-", string.Empty);
            var data = Encoding.ASCII.GetBytes(o.ToLower());
            if (length == 1)
            {
                _stream.WriteByte(39);
                _stream.Write(data, 0, data.Length);
                _stream.WriteByte(39);
            }
            else
            {
                _stream.Write(data, 0, data.Length);
            }
            _stream.WriteByte(44);
        }

        public void Write(Enum value)
        {
            Write(Convert.ToInt32(value));
        }

        public void Dispose()
        {
            _stream.Dispose();
        }
    }
}
