// Stand-in for MiscUtil.Conversion.EndianBitConverter of the MiscUtil library.
namespace MiscUtil.Conversion
{
    /// <summary>
    /// Converts primitive values to and from bytes in the byte order of the concrete converter.
    /// </summary>
    public abstract class EndianBitConverter
    {
        /// <summary>
        /// MiscUtil's static Little and Big instances and its GetBytes methods have no counterpart
        /// in this stub; only CopyBytes writes bytes.
        /// </summary>
        public abstract bool IsLittleEndian();

        public abstract Endianness Endianness { get; }

        /// <summary>
        /// Writes the low <paramref name="bytes"/> bytes of <paramref name="value"/> at <paramref name="index"/>.
        /// </summary>
        protected abstract void CopyBytesImpl(long value, int bytes, byte[] buffer, int index);

        /// <summary>
        /// Reads <paramref name="bytesToConvert"/> bytes from <paramref name="startIndex"/> as an integer.
        /// </summary>
        protected abstract long FromBytes(byte[] buffer, int startIndex, int bytesToConvert);

        /// <summary>
        /// Unlike MiscUtil, these conversions do not check the array and index first, so a null
        /// array or a short range fails with the runtime's own exception rather than
        /// ArgumentNullException or ArgumentOutOfRangeException.
        /// </summary>
        public short ToInt16(byte[] value, int startIndex) => unchecked((short)FromBytes(value, startIndex, 2));
        public int ToInt32(byte[] value, int startIndex) => unchecked((int)FromBytes(value, startIndex, 4));
        public long ToInt64(byte[] value, int startIndex) => FromBytes(value, startIndex, 8);
        public ushort ToUInt16(byte[] value, int startIndex) => unchecked((ushort)FromBytes(value, startIndex, 2));
        public uint ToUInt32(byte[] value, int startIndex) => unchecked((uint)FromBytes(value, startIndex, 4));
        public ulong ToUInt64(byte[] value, int startIndex) => unchecked((ulong)FromBytes(value, startIndex, 8));
        public float ToSingle(byte[] value, int startIndex) => BitConverter.Int32BitsToSingle(ToInt32(value, startIndex));
        public double ToDouble(byte[] value, int startIndex) => BitConverter.Int64BitsToDouble(ToInt64(value, startIndex));
        public bool ToBoolean(byte[] value, int startIndex) => value[startIndex] != 0;

        /// <summary>
        /// Reads a decimal as its four 32-bit parts (decimal.GetBits order).
        /// </summary>
        public decimal ToDecimal(byte[] value, int startIndex)
        {
            var parts = new int[4];
            for (int i = 0; i < 4; i++)
                parts[i] = ToInt32(value, startIndex + i * 4);
            return new decimal(parts);
        }

        public void CopyBytes(short value, byte[] buffer, int index) => CopyBytesImpl(value, 2, buffer, index);
        public void CopyBytes(int value, byte[] buffer, int index) => CopyBytesImpl(value, 4, buffer, index);
        public void CopyBytes(long value, byte[] buffer, int index) => CopyBytesImpl(value, 8, buffer, index);
        public void CopyBytes(ushort value, byte[] buffer, int index) => CopyBytesImpl(value, 2, buffer, index);
        public void CopyBytes(uint value, byte[] buffer, int index) => CopyBytesImpl(value, 4, buffer, index);
        public void CopyBytes(ulong value, byte[] buffer, int index) => CopyBytesImpl(unchecked((long)value), 8, buffer, index);
        public void CopyBytes(float value, byte[] buffer, int index) => CopyBytesImpl(BitConverter.SingleToInt32Bits(value), 4, buffer, index);
        public void CopyBytes(double value, byte[] buffer, int index) => CopyBytesImpl(BitConverter.DoubleToInt64Bits(value), 8, buffer, index);

        public void CopyBytes(decimal value, byte[] buffer, int index)
        {
            var parts = decimal.GetBits(value);
            for (int i = 0; i < 4; i++)
                CopyBytesImpl(parts[i], 4, buffer, index + i * 4);
        }
    }
}
