/*
 * The member names are matched against the text of the header's format line.
 */
namespace GARSALIA.Importers.Ply
{
    public enum FileFormat
    {
        ascii,
        binary_little_endian,
        binary_big_endian
    }
}
