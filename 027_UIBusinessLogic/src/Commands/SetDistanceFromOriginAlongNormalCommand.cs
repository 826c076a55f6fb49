using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// Moves a plane along its normal so that its distance from the working frame origin becomes the
/// given distance (building units).
/// </summary>
public class SetDistanceFromOriginAlongNormalCommand : SetPhysicalToyTransformCommand
{
    public SetDistanceFromOriginAlongNormalCommand(IFacade facade, PlaneToy plane, double distance)
        : base(facade, new List<PhysicalToy> { plane }, MovedAlongNormal(facade, plane, distance))
    {
    }

    private static NTransform MovedAlongNormal(IFacade facade, PlaneToy plane, double distance)
    {
        plane.BoundedPlaneGeom.GetCoefficientsInFrame(facade.Building.Converter.WorkingFrameRef, out _, out double current);
        plane.BoundedPlaneGeom.GetCoefficients(out NVector3 normal, out _);
        return new NTransform(normal * (distance - current)) * plane.Transform;
    }
}
