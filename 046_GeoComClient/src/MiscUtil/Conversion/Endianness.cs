namespace MiscUtil.Conversion
{
    /// <summary>
    /// Provides details on endianness of data.
    /// </summary>
    internal enum Endianness
    {
        /// <summary>
        /// LittleEndian is implicitly 0 and therefore default(Endianness). An unset value means
        /// little-endian.
        /// </summary>
        LittleEndian, BigEndian
    }
}
