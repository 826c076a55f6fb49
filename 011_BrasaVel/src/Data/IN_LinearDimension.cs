/*
 * Exposes a linear dimension view model to scripting as read-only actual and nominal lengths. Both
 * properties follow one rule: an object that fails the inherited Valid check yields NaN. A valid
 * object whose view model is missing, or whose toy has no actual or nominal result, yields null,
 * so callers must handle both markers. A private helper finds which single dimension component the
 * toy carries by probing components in a fixed priority order.
 */
using GARSALIA.Core;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Interfaces.Data;
using BrasaVel.Data.Base;
using GARSALIA.Data.Metrology;
using UI.Localization;
using GARSALIA.Geometry;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Scripting;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.CAD;

namespace BrasaVel.Data
{
    [ExposeToScripting("Linear Dimension Actual / Nominal object")]
    public class IN_LinearDimension : IN_DataTyped<LinearDimensionToyViewModel>
    {
        public IN_LinearDimension()
            : base()
        { }

        public IN_LinearDimension(LinearDimensionToyViewModel toyVm, DimensionComponent component)
            : base(toyVm)
        { }
        public IN_LinearDimension(LinearDimensionToyViewModel toyVm)
            : base(toyVm)
        { }
        public IN_LinearDimension(string dimensionName)
            : base(dimensionName)
        { }
        [Output("Actual Length")]
        public double? ActualLength
        {
            // NaN signals an invalid wrapper, while null signals a valid wrapper with nothing
            // measured yet.
            get
            {
                if (!Valid)
                    return double.NaN;

                // Actual is null-conditional, so a dimension with no actual result gives null,
                // while a missing ViewModel also gives null.
                var len = ViewModel?.Toy.Actual?.Length;

                return len;
            }
        }
        [Output("Nominal Length")]
        public double? NominalLength
        {
            // Follows the same NaN-versus-null rules as ActualLength, but reads the nominal result
            // instead.
            get
            {
                if (!Valid)
                    return double.NaN;

                var len = ViewModel?.Toy.Nominal?.Length;

                return len;
            }
        }
        /// <summary>
        /// Returns the first component the toy holds a dimension for. It checks true X first, then
        /// the single axes X, Y and Z, then the planes XY, YZ and XZ. For example, a toy holding
        /// both YAxis and XYPlanar dimensions gives YAxis. A null toy, or one with none of these,
        /// gives Invalid.
        /// </summary>
        private DimensionComponent GetToyComponent(LinearDimensionFeatureToy toy)
        {
            if (toy is not null)
            {
                if (toy.GetDimension(DimensionComponent.TrueX) is not null)
                    return DimensionComponent.TrueX;
                if (toy.GetDimension(DimensionComponent.XAxis) is not null)
                    return DimensionComponent.XAxis;
                if (toy.GetDimension(DimensionComponent.YAxis) is not null)
                    return DimensionComponent.YAxis;
                if (toy.GetDimension(DimensionComponent.ZAxis) is not null)
                    return DimensionComponent.ZAxis;
                if (toy.GetDimension(DimensionComponent.XYPlanar) is not null)
                    return DimensionComponent.XYPlanar;
                if (toy.GetDimension(DimensionComponent.YZPlanar) is not null)
                    return DimensionComponent.YZPlanar;
                if (toy.GetDimension(DimensionComponent.XZPlanar) is not null)
                    return DimensionComponent.XZPlanar;
            }

            return DimensionComponent.Invalid;
        }
    }
}
