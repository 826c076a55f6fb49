using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Data.Metrology.Tolerance;

namespace GARSALIA.Data.Metrology;

/// <summary>
/// Gives a geometry in both its actual and nominal form; the out modifier lets an implementation
/// for a derived geometry type be used where a base geometry type is expected.
/// </summary>
public interface IActualNominal<out TGeomType> : IExposeToy where TGeomType : GARSALIA.Geometry.GeometryBase
{
    TGeomType GetActual();

    TGeomType GetNominal();
}
