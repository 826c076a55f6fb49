/*
 * Declares a disposable writer of typed values, the counterpart of IStreamReader: one Write
 * overload per primitive, plus enums, enumerables and length-limited arrays.
 */
using System;
using System.Collections;
namespace GeoComClient {
    internal interface IStreamWriter : IDisposable {
        #pragma warning disable 1591
        void Write(bool value);
        void Write(byte value);
        void Write(char ch);
        void Write(decimal value);
        void Write(double value);
        void Write(float value);
        void Write(int value);
        void Write(long value);
        void Write(sbyte value);
        void Write(short value);
        void Write(string value);
        void Write(uint value);
        void Write(ulong value);
        void Write(ushort value);
        void Write(IEnumerable value);
        void Write(Enum value);
        #pragma warning restore 1591

        /// <summary>
        /// Writes a char array of the given length
        /// </summary>
        void Write(char[] buffer, ushort length);

        /// <summary>
        /// Byte counterpart of the char-array overload; because length is a ushort, at most 65535
        /// elements can be written.
        /// </summary>
        void Write(byte[] buffer, ushort length);
    }
}
