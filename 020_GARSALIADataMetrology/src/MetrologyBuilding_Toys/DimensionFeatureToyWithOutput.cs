/*
 * A dimension feature toy whose measured-component children are created as the output toy type,
 * alongside an input bucket and empty prescribed cubbies. GetDimension and GetOutputDimensions
 * return those children typed as that output type.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;

namespace GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

/// <summary>
/// A dimension feature toy whose dimension children are computable outputs, fed by an input bucket.
/// </summary>
[Blur("DimensionFeatureToyWithOutputToyType", 0)]
public abstract class DimensionFeatureToyWithOutput<TGeomType, TOutputDimensionToyType>
    : DimensionFeatureToy<TGeomType> where TGeomType : GARSALIA.Geometry.GeometryBase, INominalValueProvider
                                     where TOutputDimensionToyType : Toy, ICanBeComputableOutput, new()
{
    protected DimensionFeatureToyWithOutput() { }

    /// <summary>
    /// Reads nothing of its own; all its state comes from the base's serialized data.
    /// </summary>
    protected DimensionFeatureToyWithOutput(BlurSerializer s) : base(s) { }

    public override Cubby MakePrescribedChild(PrescribedChild pc)
    {
        switch (pc)
        {
            case PrescribedChild.InputBucket:
                    return this.AddPrescribedChild(new InputBucket(), pc);
            case PrescribedChild.EmptyPrescribedCubby:
                    return this.AddEmptyPrescribedCubby(pc);
            // Each of the seven measurement slots gets a fresh output toy, and any other
            // prescribed child falls through to the base class.
            case PrescribedChild.MeasX:
            case PrescribedChild.MeasY:
            case PrescribedChild.MeasZ:
            case PrescribedChild.MeasXY:
            case PrescribedChild.MeasYZ:
            case PrescribedChild.MeasXZ:
            case PrescribedChild.Meas3D:
                    return this.AddPrescribedChild(new TOutputDimensionToyType(),
                               pc);
        }

        return base.MakePrescribedChild(pc);
    }

    public new TOutputDimensionToyType? GetDimension(DimensionComponent component, bool makeIfNeeded = false)
    {
        // The explicit cast fails at run time if the base returns a toy of another type; a null
        // result stays null.
        return (TOutputDimensionToyType?)base.GetDimension(component, makeIfNeeded);
    }

    /// <summary>
    /// Gets all output dimension toys contained within this dimension feature toy.
    /// </summary>
    /// <returns>A list of output dimension toys.</returns>
    public List<TOutputDimensionToyType> GetOutputDimensions()
    {
        // Asks for all seven components without creating any, drops the missing ones, and keeps
        // the order X, Y, Z, XY, XZ, YZ, ThreeD.
        return
            new List<Toy>
            {
                GetDimension(DimensionComponent.X, false), GetDimension(DimensionComponent.Y, false),
                GetDimension(DimensionComponent.Z, false), GetDimension(DimensionComponent.XY, false),
                GetDimension(DimensionComponent.XZ, false), GetDimension(DimensionComponent.YZ, false),
                GetDimension(DimensionComponent.ThreeD, false)
            }.Where(t => t is not null).Cast<TOutputDimensionToyType>().ToList();
    }
}
