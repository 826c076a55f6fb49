/*
 * Contract for anything that produces a ParsedPlyFile from PLY contents.
 */
namespace GARSALIA.Importers.Ply;

public interface IParsePlyContents
{
    ParsedPlyFile Parse();
}
