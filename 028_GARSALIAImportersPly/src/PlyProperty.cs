/*
 * Holds one header property's type and name as written, for example float and x.
 */
namespace GARSALIA.Importers.Ply
{
    public class PlyProperty
    {
        public string Name { get; init; }
        public string Type { get; init; }

        public override string ToString() => $"{nameof(Name)}: {Name}, {nameof(Type)}: {Type}";
    }
}
