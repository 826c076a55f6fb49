namespace GeoComClient
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Provides methods for reading CSV text stream of data.
    /// </summary>
    internal sealed class GeoComStringReader : IStreamReader, IDisposable
    {
        /// <summary>
        /// The text reader.
        /// </summary>
        private readonly StreamReader reader;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoComStringReader"/> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public GeoComStringReader(Stream stream)
        {
            // The reader takes ownership of the stream, so the stream must stay open for as long
            // as this instance reads from it.
            this.reader = new StreamReader(stream);
        }

        /// <summary>
        /// Reads a <see cref="Boolean"/> from the stream.
        /// </summary>
        /// <returns>A <see cref="Boolean"/>.</returns>
        public bool ReadBoolean()
        {
            var str = this.ReadValue();
            // Any nonzero value is true; the text must be a number from 0 to 255, or Convert
            // throws.
            return Convert.ToByte(str) != 0;
        }

        /// <summary>
        /// Reads a <see cref="Byte"/> from the stream.
        /// </summary>
        /// <returns>A <see cref="Byte"/>.</returns>
        public byte ReadByte()
        {
            // The first character selects the encoding: a quote starts two hex digits, a backslash
            // starts an escape, and anything else is taken as the raw byte.
            switch (this.reader.Peek())
            {
                case '\'':
                    this.reader.Read();        // Read past '
                    var hexChars = new char[2];
                    // Exactly two hex digits are read, so '4F' gives 0x4F (79); the closing quote
                    // and comma are each skipped only if present.
                    this.reader.Read(hexChars, 0, 2);

                    if (this.reader.Peek() == '\'')
                    {
                        this.reader.Read();    // Read past '
                    }

                    if (this.reader.Peek() == ',')
                    {
                        this.reader.Read();    // Read past comma
                    }

                    return Convert.ToByte(new string(hexChars), 16);

                case '\\':
                    this.reader.Read();
                    switch (this.reader.Peek())
                    {
                        case 'x':
                        case 'X':
                            this.reader.Read();
                            var xChars = new char[2];
                            this.reader.Read(xChars, 0, 2);
                            // After \x or \X, two hex digits follow; \x41 gives 0x41 (65). This
                            // branch and the raw-character cases also consume a following comma.
                            return this.SkipComma((byte)int.Parse(new string(xChars), NumberStyles.HexNumber));

                        default:
                            // Any other escaped character is returned as its own code, truncated
                            // to eight bits, so \\ gives 92.
                            return this.SkipComma((byte)this.reader.Read());
                    }

                default:
                    return this.SkipComma((byte)this.reader.Read());
            }
        }

        /// <summary>
        /// Reads a <see cref="Char"/> from the stream.
        /// </summary>
        /// <returns>A <see cref="Char"/>.</returns>
        public char ReadChar()
        {
            var str = this.ReadValue();
            // The field must be exactly one character long, or Convert throws.
            return Convert.ToChar(str);
        }

        /// <summary>
        /// Reads a <see cref="Decimal"/> from the stream.
        /// </summary>
        /// <returns>A <see cref="Decimal"/>.</returns>
        public decimal ReadDecimal()
        {
            var str = this.ReadValue();
            return Convert.ToDecimal(str, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a <see cref="Double"/> from the stream.
        /// </summary>
        /// <returns>A <see cref="Double"/>.</returns>
        public double ReadDouble()
        {
            var str = this.ReadValue();
            // Doubles, singles and decimals are parsed with the invariant culture so that a period
            // is always the decimal separator; the integer readers use the current culture.
            return Convert.ToDouble(str, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a <see cref="Int16"/> from the stream.
        /// </summary>
        /// <returns>A <see cref="Int16"/>.</returns>
        public short ReadInt16()
        {
            var str = this.ReadValue();
            return Convert.ToInt16(str);
        }

        /// <summary>
        /// Reads a <see cref="Int32"/> from the stream.
        /// </summary>
        /// <returns>A <see cref="Int32"/>.</returns>
        public int ReadInt32()
        {
            var str = this.ReadValue();
            return Convert.ToInt32(str);
        }

        /// <summary>
        /// Reads a <see cref="Int64"/> from the stream.
        /// </summary>
        /// <returns>A <see cref="Int64"/>.</returns>
        public long ReadInt64()
        {
            var str = this.ReadValue();
            return Convert.ToInt64(str);
        }

        /// <summary>
        /// Reads a <see cref="SByte"/> from the stream.
        /// </summary>
        /// <returns>A <see cref="SByte"/>.</returns>
        public sbyte ReadSByte()
        {
            var str = this.ReadValue();
            return Convert.ToSByte(str);
        }

        /// <summary>
        /// Reads a <see cref="Single"/> from the stream.
        /// </summary>
        /// <returns>A <see cref="Single"/>.</returns>
        public float ReadSingle()
        {
            var str = this.ReadValue();
            return Convert.ToSingle(str, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a <see cref="String"/> from the stream.
        /// </summary>
        /// <returns>A <see cref="String"/>.</returns>
        public string ReadString()
        {
            string output = this.ReadCsv();

            // A token shorter than two characters cannot hold both quotes, so it is reported as
            // null rather than as an empty string.
            if (output.Length < 2)
            {
                return null;
            }

            if (output[0] != '\"' || output[output.Length - 1] != '\"')
            {
                return null;
            }

            output = output.Remove(0, 1);
            output = output.Remove(output.Length - 1, 1);

            // Every pair of double quotes is removed, not collapsed to one; "ab""cd" yields abcd.
            return output.Replace("\"\"", string.Empty);
        }

        /// <summary>
        /// Reads a <see cref="UInt16"/> from the stream.
        /// </summary>
        /// <returns>A <see cref="UInt16"/>.</returns>
        public ushort ReadUInt16()
        {
            var str = this.ReadValue();
            return Convert.ToUInt16(str);
        }

        /// <summary>
        /// Reads a <see cref="UInt32"/> from the stream.
        /// </summary>
        /// <returns>A <see cref="UInt32"/>.</returns>
        public uint ReadUInt32()
        {
            var str = this.ReadValue();
            return Convert.ToUInt32(str);
        }

        /// <summary>
        /// Reads a <see cref="UInt64"/> from the stream.
        /// </summary>
        /// <returns>A <see cref="UInt64"/>.</returns>
        public ulong ReadUInt64()
        {
            var str = this.ReadValue();
            return Convert.ToUInt64(str);
        }

        /// <summary>
        /// Reads a quoted string token, including its quotes, from the stream.
        /// Quotes preceded by a backslash do not end the token.
        /// </summary>
        /// <returns>The quoted token as a string.</returns>
        private string ReadCsv()
        {
            // Every caller expects a quoted token, so anything else is rejected before any
            // character is consumed.
            if (this.reader.Peek() != '\"')
            {
                throw new InvalidDataException("Expected a quoted string.");
            }

            var output = new List<char>();
            output.Add((char)this.reader.Read());
            var escaped = false;

            // Stops at end of stream or at a NUL character, so an unterminated token returns
            // whatever was read so far without its closing quote.
            while (this.reader.Peek() != -1 && this.reader.Peek() != 0)
            {
                var c = (char)this.reader.Read();
                output.Add(c);

                if (!escaped && c == '\"')
                {
                    break;
                }

                // Only the character directly after a backslash is escaped; in "a\\" the second
                // backslash clears the flag, so a following quote ends the token.
                escaped = !escaped && c == '\\';
            }

            // A NUL may follow the token; it is consumed before the separator check so that the
            // next read starts at the following field.
            if (this.reader.Peek() == 0)
            {
                this.reader.Read();             // Read past NUL
            }

            if (this.reader.Peek() == ',')
            {
                this.reader.Read();                 // Read past comma
            }

            return new string(output.ToArray());
        }

        /// <summary>
        /// Reads a value from the stream.
        /// </summary>
        /// <returns>The value as a string.</returns>
        private string ReadValue()
        {
            var output = new List<char>();

            // Collects characters up to the next comma or the end of stream; a field at the end of
            // the reply has no trailing comma.
            while (this.reader.Peek() != ',' && this.reader.Peek() != -1)
            {
                output.Add((char)this.reader.Read());
            }

            // The comma is consumed here so the next read starts at the following field.
            if (this.reader.Peek() == ',')
            {
                this.reader.Read(); // read past comma
            }

            return new string(output.ToArray());
        }

        /// <summary>
        /// Skips a following comma and returns the given byte.
        /// </summary>
        /// <param name="value">The byte read.</param>
        /// <returns>The same byte.</returns>
        private byte SkipComma(byte value)
        {
            if (this.reader.Peek() == ',')
            {
                this.reader.Read(); // read past comma
            }

            return value;
        }

        /// <summary>
        /// The dispose method.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Reads an array from the stream.
        /// </summary>
        /// <param name="inBuffer">The in buffer.</param>
        /// <returns>System.Array.</returns>
        public Array ReadBuffer(Array inBuffer)
        {
            Type eltype = inBuffer.GetType().GetElementType();

            if (eltype == typeof(char))
            {
                string s = this.ReadCsv();
                int len = s.Length;
                if (len >= 2)
                {
                    if (s[0] == '"')
                    {
                        if (s[len - 1] == '"')
                        {
                            char[] chrs = s.ToCharArray();
                            // The surrounding quotes are dropped; a token of length 5 yields 3
                            // characters.
                            char[] retval = new char[len - 2];
                            Array.Copy(chrs, 1, retval, 0, len - 2);
                            return retval;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            else if (eltype == typeof(byte))
            {
                string s = this.ReadCsv();
                int len = s.Length;
                if (len >= 2)
                {
                    if (s[0] == '"')
                    {
                        if (s[len - 1] == '"')
                        {
                            // ASCII encoding maps each character to one byte, so the byte indices
                            // match the character indices and the quotes sit at 0 and len - 1.
                            byte[] chrs = Encoding.ASCII.GetBytes(s);
                            byte[] retval = new byte[len - 2];
                            Array.Copy(chrs, 1, retval, 0, len - 2);
                            return retval;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            else
            {
                // For other element types the length of the supplied array decides how many
                // comma-separated values are read; its contents are not used.
                int length = inBuffer.Length;
                object[] objs = new object[length];
                for (int index = 0; index < length; index++)
                {
                    string s = this.ReadValue();
                    // ChangeType parses each value with the current culture into the element type,
                    // which must be convertible from a string.
                    objs[index] = Convert.ChangeType(s, eltype);
                }
                // The values are copied into an array of the real element type, because the object
                // array cannot be returned as a typed array.
                Array array = Array.CreateInstance(eltype, length);
                Array.Copy(objs, array, length);
                return array;
            }
        }

        /// <summary>
        /// Reads chars from the stream.
        /// </summary>
        /// <returns>A <see cref="char[]" /> array.</returns>
        public char[] ReadChars()
        {
            byte[] ret = this.ReadBytes();
            // The bytes are decoded with the system's default code page, so the resulting
            // characters depend on the machine's settings.
            return Encoding.Default.GetChars(ret);
        }

        /// <summary>
        /// Reads bytes from the stream.
        /// </summary>
        /// <returns>A <see cref="byte[]" /> array.</returns>
        public byte[] ReadBytes()
        {
            if (this.reader.Peek() == '\'')
            {
                this.reader.Read(); // Read past '
            }

            var retval = new List<byte>();

            // Hex digits are consumed in pairs until a closing quote, NUL or end of stream; "0A1B"
            // gives the bytes 10 and 27.
            while (this.reader.Peek() != -1 && this.reader.Peek() != 0 && this.reader.Peek() != '\'')
            {
                var chars = new char[2];
                this.reader.Read(chars, 0, 2);

                var result = byte.Parse(new string(chars), NumberStyles.HexNumber);
                retval.Add(result);
            }

            if (this.reader.Peek() == '\'')
            {
                this.reader.Read(); // Read past '
            }

            if (this.reader.Peek() == 0)
            {
                this.reader.Read(); // Read past NUL
            }

            if (this.reader.Peek() == ',')
            {
                this.reader.Read(); // Read past comma
            }

            return retval.ToArray();
        }

        /// <summary>
        /// Reads enum from the stream.
        /// </summary>
        /// <param name="enumType">Type of the enum.</param>
        /// <returns>A <see cref="enumType" /> enum.</returns>
        public object ReadEnum(Type enumType)
        {
            // The enumeration is sent as its integer value; Enum.ToObject accepts values that
            // match no named member.
            int retval = this.ReadInt32();
            return Enum.ToObject(enumType, retval);
        }
    }
}
