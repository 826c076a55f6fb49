/*
 * Something that can act as a datum, with a settable label, a name and its geometries.
 */
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology.GDT;

public interface ICanBeDatum
{
    string DatumLabel { get; set; }

    string Name { get; }

    List<GARSALIA.Data.Metrology.GeometryConstruction> Geometries { get; }
}
