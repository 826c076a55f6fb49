/*
 * Declares a disposable reader of typed values from a stream: one method per primitive plus
 * buffers, arrays and enums, with ReadEnum taking the target enum type because it returns object.
 */
using System;
namespace GeoComClient {
    internal interface IStreamReader : IDisposable {
        #pragma warning disable 1591
        bool ReadBoolean();
        byte ReadByte();
        char ReadChar();
        decimal ReadDecimal();
        double ReadDouble();
        short ReadInt16();
        int ReadInt32();
        long ReadInt64();
        sbyte ReadSByte();
        float ReadSingle();
        string ReadString();
        ushort ReadUInt16();
        uint ReadUInt32();
        ulong ReadUInt64();
        Array ReadBuffer(Array inBuffer);
        #pragma warning restore 1591
        char[] ReadChars();
        byte[] ReadBytes();
        object ReadEnum(Type enumType);
    }
}
