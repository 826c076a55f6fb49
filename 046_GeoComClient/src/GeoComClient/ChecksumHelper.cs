/*
 * Computes integrity values for protocol frames: a bit-by-bit CRC-16 over a byte array, an
 * additive sum over a header and an argument buffer, and a test that one stored byte equals the
 * low byte of the sum of the others. The methods share no state, and running values and indices
 * come in as parameters.
 */
using System.Linq;
using System.Runtime.CompilerServices;

#pragma warning disable 1591

namespace GeoComClient
{
    internal static class ChecksumHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ushort Crc16(byte[] buffer, int start, int end, ushort runCurrCrc)
        {
            foreach (var j in buffer)
            {
                // Each byte is taken from bit 0 upward in eight steps. The xor with 0x4002, the
                // shift and the setting of bit 15 together equal (crc >> 1) ^ 0xA001.
                for (ushort i = 0x80, temp = j;
                    i > 0;
                    i >>= 1, temp >>= 1)
                {
                    if ((runCurrCrc & 1) != (temp & 1))
                    {
                        runCurrCrc ^= 0x4002;
                        runCurrCrc >>= 1;
                        runCurrCrc |= 0x8000;
                    }
                    else
                    {
                        runCurrCrc >>= 1;
                    }
                }
            }
            return runCurrCrc;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static uint CalculateChecksum(uint check, byte[] headerBuffer, byte[] argumentBuffer)
        {
            // The sums are kept in a uint, so they wrap modulo 2^32 rather than overflowing into
            // an error.
            check = headerBuffer.Aggregate(check, (o, x) => o + x);
            return argumentBuffer.Aggregate(check, (o, x) => o + x);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckChecksum(int savedStartIndex, ref byte[] header, ref int startIndex)
        {
            uint checksum = 0;
            for (var i = savedStartIndex; i < header.Length; ++i)
            {
                if (i != startIndex)
                {
                    checksum += header[i];
                }
            }
            // For example, a sum of 0x1234 keeps 0x34. The post-increment leaves startIndex just
            // past the checksum byte.
            var calcedChecksumBytes = (byte)(checksum % 256);
            var checksumBytes = header[startIndex++];

            return calcedChecksumBytes == checksumBytes;
        }
  }
}
