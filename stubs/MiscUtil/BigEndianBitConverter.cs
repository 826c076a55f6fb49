// Stand-in for MiscUtil.Conversion.BigEndianBitConverter of the MiscUtil library.
namespace MiscUtil.Conversion
{
    /// <summary>
    /// Converter for "big endian" data: the most significant byte comes first.
    /// </summary>
    public sealed class BigEndianBitConverter : EndianBitConverter
    {
        public override bool IsLittleEndian()
        {
            return false;
        }

        public override Endianness Endianness => Endianness.BigEndian;

        protected override void CopyBytesImpl(long value, int bytes, byte[] buffer, int index)
        {
            for (int i = index + bytes - 1; i >= index; i--)
            {
                buffer[i] = (byte)(value & 0xff);
                value >>= 8;
            }
        }

        protected override long FromBytes(byte[] buffer, int startIndex, int bytesToConvert)
        {
            long ret = 0;
            for (int i = 0; i < bytesToConvert; i++)
                ret = unchecked((ret << 8) | buffer[startIndex + i]);
            return ret;
        }
    }
}
