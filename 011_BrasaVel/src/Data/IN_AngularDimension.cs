/*
 * Wraps an angular dimension toy view model for scripts, exposing its measured and nominal angular
 * spans and recording which dimension component it stands for. The component comes from the
 * constructor argument, or defaults to ThreeD when only the view model is given. When the object
 * is built from a name, the component is found by probing the parent feature toy's components in a
 * fixed order. Both span properties return NaN for an invalid object and null when the toy or its
 * span is missing.
 */
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;

namespace BrasaVel.Data;

/// <summary>
/// Angular dimension object for scripts
/// </summary>
[ExposeToScripting("Angular Dimension Actual / Nominal", false)]
public class IN_AngularDimension : IN_DataTyped<AngularDimensionToyViewModel>
{
    public IN_AngularDimension() { }
    DimensionComponent _component;
    public IN_AngularDimension(AngularDimensionToyViewModel item, DimensionComponent component) : base(item)
    {
        _component = component;
    }

    public IN_AngularDimension(AngularDimensionToyViewModel item) : base(item)
    {
        _component = DimensionComponent.ThreeD;
    }

    public IN_AngularDimension(string dimensionName) : base(dimensionName)
    {
        // The base constructor runs first and resolves ViewModel from the name, which
        // GetToyComponent needs because it reads Valid. If the parent is not an
        // AngularDimensionFeatureToy, the cast gives null and the component becomes None.
        _component = GetToyComponent(ViewModel?.Toy.GetParent() as AngularDimensionFeatureToy);
    }

    /// <summary>
    /// Returns the angular dimension toy's measured angular span.
    /// </summary>
    [OutputAttribute("AngleActual")]
    public double? AngleActual
    {
        get
        {
            // An invalid object gives NaN, while a valid one whose toy or Actual is missing gives
            // null, so scripts can tell the two cases apart.
            if (!Valid)
                return double.NaN;

            var toy = ViewModel?.Toy;
            return toy?.Actual?.SpanDeg;
        }
    }

    /// <summary>
    /// Returns the angular dimension toy's nominal angular span.
    /// </summary>
    [OutputAttribute("AngleNominal")]
    public double? AngleNominal
    {
        get
        {
            if (!Valid)
                return double.NaN;

            var toy = ViewModel?.Toy;
            return toy?.Nominal?.SpanDeg;
        }
    }


    /// <summary>
    /// Returns the first component, in the order ThreeD, X, Y, Z, XY, YZ, XZ, for which the feature
    /// toy holds a dimension; for example, a feature with only Y and XZ gives Y. The result is None
    /// when the object is invalid, the toy is null or no component exists.
    /// </summary>
    private DimensionComponent GetToyComponent(AngularDimensionFeatureToy toy)
    {
        if (Valid && toy is not null)
        {
            if (toy.GetDimension(DimensionComponent.ThreeD) is not null)
                return DimensionComponent.ThreeD;
            if (toy.GetDimension(DimensionComponent.X) is not null)
                return DimensionComponent.X;
            if (toy.GetDimension(DimensionComponent.Y) is not null)
                return DimensionComponent.Y;
            if (toy.GetDimension(DimensionComponent.Z) is not null)
                return DimensionComponent.Z;
            if (toy.GetDimension(DimensionComponent.XY) is not null)
                return DimensionComponent.XY;
            if (toy.GetDimension(DimensionComponent.YZ) is not null)
                return DimensionComponent.YZ;
            if (toy.GetDimension(DimensionComponent.XZ) is not null)
                return DimensionComponent.XZ;
        }

        return DimensionComponent.None;
    }
}
