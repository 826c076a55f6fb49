/*
 * Converts between integers and byte arrays in little-endian order by overriding the
 * EndianBitConverter hooks. CopyBytesImpl and FromBytes are inverses: bytes are stored least
 * significant first.
 */
namespace MiscUtil.Conversion
{
    internal sealed class LittleEndianBitConverter : EndianBitConverter
    {
        /// <summary>
        /// Indicates the byte order ("endianness") in which data is converted using this class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public sealed override bool IsLittleEndian()
        {
            return true;
        }

        public sealed override Endianness Endianness
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get
            {
                return Endianness.LittleEndian;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
protected override void CopyBytesImpl(long value, int bytes, byte[] buffer, int index)
        {
            int endOffset = index + bytes;
            for (int i=index; i < endOffset; i++)
            {
                // Stores the low 8 bits, then shifts the next byte down. For example, 0x0102 with
                // bytes=2 gives buffer[index]=0x02 and buffer[index+1]=0x01.
                buffer[i] = (byte)(value&0xff);
                value >>= 8;
            }
        }
	        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
protected override long FromBytes(byte[] buffer, int startIndex, int bytesToConvert)
        {
            long ret = 0;
            for (int i=0; i < bytesToConvert; i++)
            {
                // Walks from the last byte back to startIndex, so the first byte ends up lowest:
                // {0x02,0x01} gives 0x0102. Unchecked lets eight bytes reach the sign bit.
                ret = unchecked((ret << 8) | buffer[startIndex+bytesToConvert-1-i]);
            }
            return ret;
        }
    }
}
