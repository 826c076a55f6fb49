/*
 * Stream and string helpers: one flag picks a binary or string reader or writer, ReadToEnd drains
 * a stream into bytes, and ToByteArray parses hex text.
 */
using System;
using System.IO;
using System.Linq;

namespace GeoComClient
{
    internal static class StreamExtensions
    {
        public static IStreamReader CreateStreamReader(this Stream stream, bool isBinaryEncoding)
        {
            // The two reader classes have no common type of their own, so the conditional takes
            // its type from the IStreamReader return type.
            return isBinaryEncoding ? new GeoComBinaryReader(stream) : new GeoComStringReader(stream);
        }

        public static IStreamWriter CreateStreamWriter(this Stream stream, bool isBinaryEncoding)
        {
            // Same choice as the reader factory: true gives binary, false gives string encoding.
            return isBinaryEncoding ? new GeoComBinaryWriter(stream) : new GeoComStringWriter(stream);
        }

        public static byte[] ReadToEnd(this Stream stream)
        {
            byte[] buffer1 = null;
            MemoryStream memoryStream = null;

            const int bufferLength = 16384;
            buffer1 = new byte[bufferLength];

            memoryStream = new MemoryStream();

            try
            {
                int bytesRead;
                // Copies only bytesRead bytes each pass, since Read may return fewer than 16384,
                // and stops once Read returns 0.
                while ((bytesRead = stream.Read(buffer1, 0, buffer1.Length)) > 0)
                {
                    memoryStream.Write(buffer1, 0, bytesRead);
                }
                return memoryStream.ToArray();
            }
            finally
            {
                if (memoryStream != null)
                    memoryStream.Dispose();
            }
        }

        public static byte[] ToByteArray(this string hex)
        {
            // Parses two hex digits at each even index, so "0AFF" gives {0x0A, 0xFF}; an
            // odd-length string makes Substring throw on its last digit.
            return Enumerable.Range(0, hex.Length)
                    .Where(x => x % 2 == 0)
                    .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                    .ToArray();
        }
    }
}
