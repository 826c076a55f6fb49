using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MiscUtil.Conversion;
using MiscUtil.IO;

namespace GeoComClient
{
    /// <summary>
    /// Provides methods to read primitive data types sent by TPS1200 instruments.
    /// Mapping between .NET and GeoCOM data types:
    /// CHAR   => System.SByte
    /// BYTE   => System.Byte
    /// UINT16 => System.UInt16
    /// INT16  => System.Int16
    /// UINT32 => System.UInt32
    /// INT32  => System.Int32
    /// REAL8  => System.Double
    /// REAL16 => System.Decimal
    /// REAL   => System.Single
    /// STRINGn => System.String
    /// 
    /// All values are read big-endian: high order byte first
    /// </summary>
    internal sealed class GeoComBinaryReader : IStreamReader, IDisposable
    {
        private readonly EndianBinaryReader binaryReader;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoComBinaryReader"/> class based on the specified 
        /// <param name="stream">Stream to read from.</param>
        /// </summary>
        /// <returns> 
        /// Returns a new instance of the <see cref="GeoComBinaryReader"/> class based on the specified stream.
        /// </returns>
        public GeoComBinaryReader(Stream stream)
        {
            // The big-endian converter makes every multi-byte read take the high-order byte first.
            // For example, the bytes 0x01 0x02 read as the UInt16 value 258.
            var bitConverter = new BigEndianBitConverter();

            // This reader wraps the given stream, and closing it in Dispose closes that stream
            // too.
            binaryReader = new EndianBinaryReader(bitConverter, stream);
        }

        /// <summary>
        /// Reads a null terminated character string from the underlying stream.
        /// Implements the Borland Delphi binary string format <see cref="System.String"/>.
        /// </summary>
        /// <returns> 
        /// A string read from the underlying stream.
        /// </returns>
        public string ReadString()
        {
            var chars = new List<byte>();

            byte @char;
            // The terminating zero byte is consumed but not added to the text. If the stream ends
            // before a zero arrives, the read throws instead of returning a partial string.
            while ((@char = ReadByte()) != 0)
                chars.Add(@char);

            // Bytes above 127 are not valid ASCII, so they decode to '?' rather than keeping their
            // value.
            return Encoding.ASCII.GetString(chars.ToArray());
        }

        /// <summary>
        /// Reads a boolean value from the underlying stream <see cref="System.Boolean"/>.
        /// </summary>
        /// <returns> 
        /// Returns a value written to the underlying stream.
        /// </returns>
        public bool ReadBoolean()
        {
            return binaryReader.ReadBoolean();
        }

        /// <summary>
        /// Reads a 8-bit unsigned integer from the underlying stream
        /// Implements the Borland Delphi byte type <see cref="System.Byte"/>.
        /// </summary>
        /// <returns> 
        /// Returns a value written to the underlying stream.
        /// </returns>
        public byte ReadByte()
        {
            return binaryReader.ReadByte();
        }

        /// <summary>
        /// Reads a single 8-bit character from the underlying stream <see cref="System.Char"/>.
        /// </summary>
        /// <returns> 
        /// Returns a value written to the underlying stream.
        /// </returns>
        public char ReadChar()
        {
            // Each character is one byte widened to a char, so byte values 128 to 255 map straight
            // to the same code points instead of going through a text encoding.
            return (char)binaryReader.ReadByte();
        }

        /// <summary>
        /// Reads a 128-bit decimal value from the underlying stream <see cref="System.Decimal"/>.
        /// </summary>
        /// <returns> 
        /// Returns a value written to the underlying stream.
        /// </returns>
        public decimal ReadDecimal()
        {
            // This takes 16 bytes in the order the converter defines for decimals, unlike the
            // 8-byte REAL8 read by ReadDouble.
            return binaryReader.ReadDecimal();
        }

        /// <summary>
        /// Reads an 8 byte floating point value from the underlying stream <see cref="System.Double"/>.
        /// </summary>
        /// <returns> 
        /// Returns a value written to the underlying stream.
        /// </returns>
        public double ReadDouble()
        {
            return binaryReader.ReadDouble();
        }

        /// <summary>
        /// Reads a single signed 16-bit integer from the underlying stream <see cref="System.Int16"/>.
        /// </summary>
        /// <returns> 
        /// Returns a value written to the underlying stream.
        /// </returns>
        public short ReadInt16()
        {
            return binaryReader.ReadInt16();
        }

        /// <summary>
        /// Reads a signed 32-bit integer from the underlying stream <see cref="System.Int32"/>.
        /// </summary>
        /// <returns> 
        /// A signed 32-bit integer read from the underlying stream.
        /// </returns>
        public int ReadInt32()
        {
            return binaryReader.ReadInt32();
        }

        /// <summary>
        /// Reads a signed 64-bit integer from the underlying stream <see cref="System.Int64"/>.
        /// </summary>
        /// <returns> 
        /// A signed 64-bit integer read from the underlying stream.
        /// </returns>
        public long ReadInt64()
        {
            return binaryReader.ReadInt64();
        }

        /// <summary>
        /// Reads a signed 8-bit integer from the underlying stream <see cref="System.SByte"/>.
        /// </summary>
        /// <returns> 
        /// A signed 8-bit integer read from the underlying stream.
        /// </returns>
        public sbyte ReadSByte()
        {
            return binaryReader.ReadSByte();
        }

        /// <summary>
        /// Reads a 4-byte floating point value from the underlying stream <see cref="System.Single"/>.
        /// </summary>
        /// <returns> 
        /// A 4-byte floating point value read from the underlying stream.
        /// </returns>
        public float ReadSingle()
        {
            return binaryReader.ReadSingle();
        }

        /// <summary>
        /// Reads a unsigned 16-bit integer from the underlying stream <see cref="System.UInt16"/>.
        /// </summary>
        /// <returns> 
        /// An unsigned 16-bit integer read from the underlying stream.
        /// </returns>
        public ushort ReadUInt16()
        {
            return binaryReader.ReadUInt16();
        }

        /// <summary>
        /// Reads an unsigned 32-bit integer from the underlying stream <see cref="System.UInt32"/>.
        /// </summary>
        /// <returns> 
        /// An unsigned 32-bit integer read from the underlying stream.
        /// </returns>
        public uint ReadUInt32()
        {
            return binaryReader.ReadUInt32();
        }

        /// <summary>
        /// Reads an unsigned 64-bit integer from the underlying stream <see cref="System.UInt64"/>.
        /// </summary>
        /// <returns> 
        /// An unsigned 64-bit integer read from the underlying stream.
        /// </returns>
        public ulong ReadUInt64()
        {
            return binaryReader.ReadUInt64();
        }

        /// <summary>
        /// Reads the <see cref="Array"/> of <see cref="System.Char"/> with its size being read from underlying stream
        /// first (as an <see cref="UInt16"/>). The size does not include the 2-byte size value.
        /// </summary>
        /// <returns> 
        /// Array of characters read from the underlying stream.
        /// </returns>
        public char[] ReadChars()
        {
            char[] values = null;

            // The 16-bit length limits the array to 0 to 65535 characters. A length of zero
            // returns an empty array without reading further.
            var length = ReadUInt16();
            values = new char[length];

            for (int i = 0; i < length; i++)
                values[i] = ReadChar();

            return values;
        }

        /// <summary>
        /// Reads the <see cref="Array"/> of <see cref="System.Byte"/> with its size being read from underlying stream
        /// first (as an <see cref="UInt16"/>), followed by a further 2-byte value that is skipped.
        /// The size does not include the 2-byte size values.
        /// </summary>
        /// <returns> 
        /// Array of bytes read from the underlying stream.
        /// </returns>
        public byte[] ReadBytes()
        {
            byte[] bytes = null;

            // The length counts only the data bytes, so a length of 5 consumes 2 + 2 + 5 = 9 bytes
            // in all.
            var length = ReadUInt16();
            // The second 2-byte value after the length is read only to move the stream past it;
            // its value is discarded, and the byte data starts right after it.
            ReadUInt16();

            bytes = new byte[length];

            for (int i = 0; i < length; i++)
                bytes[i] = ReadByte();

            return bytes;
        }

        /// <summary>
        /// Reads as many values of the element type of the specified array as the array holds.
        /// Reading of characters stops at the first null character.
        /// </summary>
        /// <returns> 
        /// A new <see cref="Array"/> of values read from the stream, of the same element type and length as the input array.
        /// </returns>
        /// <remarks> 
        /// If an input array is of 0 length (i.e. empty) then result will be an empty array of the input array's element type.
        /// </remarks>
        public Array ReadBuffer(Array inBuffer)
        {
            // Values are collected as boxed objects first because the element type is only known
            // at run time; they are copied into an array of that type afterwards.
            var tempList = new object[inBuffer.Length];
            // The element type of the input array decides which kind of value is read for every
            // slot; the input's contents are never used, only its length and type.
            var type = inBuffer.GetType().GetElementType();
            for (int index = 0; index < inBuffer.Length; index++)
            {
                var temp = this.Read(type);
                // A zero character ends the read early, so later slots of the result are never
                // filled from the stream and fewer bytes are consumed than the array length
                // suggests.
                if (type == typeof(char) && (char)temp == '\0')
                    break;
                tempList[index] = temp;
            }
            // The result always has the same length as the input array, even when reading stopped
            // early. An empty input gives an empty array and reads nothing.
            var arrResult = Array.CreateInstance(type, tempList.Length);
            for (int i = 0; i < tempList.Length; i++)
                if (tempList[i] != null) arrResult.SetValue(tempList[i], i);
            return arrResult;
        }

        /// <summary>
        /// Closes the current instance of the binary reader.
        /// </summary>
        public void Dispose()
        {
            // Once disposed, any further read on this instance fails.
            binaryReader.Close();
        }

        public object ReadEnum(Type enumType)
        {
            // The enumeration is sent as a 4-byte big-endian integer. Enum.ToObject accepts values
            // that match no named member, so a returned value may have no name.
            var value = ReadInt32();
            return Enum.ToObject(enumType, value);
        }
    }
}
