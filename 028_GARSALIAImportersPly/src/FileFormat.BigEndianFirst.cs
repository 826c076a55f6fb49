/*
 * Names the PLY body encodings: ASCII text, binary big-endian or little-endian.
 */
namespace GARSALIA.Importers.Ply;

public enum FileFormat
{
    ascii,
    binary_big_endian,
    binary_little_endian
}
