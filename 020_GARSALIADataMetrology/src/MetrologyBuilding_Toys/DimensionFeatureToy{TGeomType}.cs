/*
 * Ties a dimension toy to a geometry type that provides both actual and nominal geometry, and
 * delegates the nominal value to NominalValueHelper.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.Criteria;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.MetrologyBuilding_Toys
{
    [Blur("DimensionFeatureToyGeomType")]
    public abstract class DimensionFeatureToy<TGeomType> : DimensionFeatureToy, IActualNominal<TGeomType> 
        where TGeomType : GeometryBase, INominalValueProvider
    {
        protected DimensionFeatureToy()
        {

        }

        public abstract TGeomType GetActual();
        public abstract TGeomType GetNominal();

        /// <summary>
        /// Reads nothing beyond the base class, so the saved layout is identical to the non-generic
        /// base.
        /// </summary>
        protected DimensionFeatureToy(BlurSerializer s) : base(s)
        {
        }

        /// <summary>
        /// NominalValueHelper receives this toy as the value provider.
        /// </summary>
        public override double? GetNominalValue()
        {
            return NominalValueHelper.GetNominalValue(this);
        }
    }
}
