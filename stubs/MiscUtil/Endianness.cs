// Stand-in for MiscUtil.Conversion.Endianness of the MiscUtil library.
namespace MiscUtil.Conversion
{
    /// <summary>
    /// Byte order of converted data.
    /// </summary>
    public enum Endianness
    {
        LittleEndian, BigEndian
    }
}
