/*
 * Computes the world-space point where an arc toy's callout attaches, and gives NVector3.Invalid
 * when there are no options or the arc is invalid. Without a custom anchor it picks a fixed point
 * on the arc. That point lies on the angle dimension's radius when dimensions are shown, or on the
 * arc's own radius otherwise. With a custom anchor it projects that anchor onto the matching arc.
 */
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Data.Metrology.Projection;
using GARSALIA.Data.Framework;
using GARSALIA.CAD;
using GARSALIA.Meshing;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Models
{
    public class ArcToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public ArcToyCalloutInformation(ArcToyViewModel vm)
            : base(vm, "CalloutArc")
        {

        }

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            var arcToy = this.ToyVm.GetToy() as ArcToy;
            if (!arcToy.Valid)
                return NVector3.Invalid;

            var a = arcToy.ArcGeom;
            var tvm = this.ToyVm as IPhysicalToyViewModel;

            if (!customAnchor.IsValid())
            {
                if (arcToy.ShowDimensions)
                {
                    // First throws if the view model reports no angle dimension, so the
                    // ShowDimensions path assumes one exists.
                    var dimAngle = tvm.GetDimensions().OfType<DimensionableCharacteristicAngle>().First();
                    // The angle is half of EndAngle minus StartAngle: with 20 and 100 it is 40,
                    // taken at the dimension radius and height 0, then placed by the dimension's
                    // frame.
                    var pt = new NVectorCylindric(dimAngle.Radius, (dimAngle.EndAngle - dimAngle.StartAngle) / 2, 0);
                    return dimAngle.Frame * pt.GetCartesian();
                }
                else
                {
                    var pt = new NVectorCylindric(a.Radius, a.SpanDeg / 2, 0);
                    return a.Frame * pt.GetCartesian();
                }
            }
            if (arcToy.ShowDimensions)
            {
                var dimAngle = tvm.GetDimensions().OfType<DimensionableCharacteristicAngle>().First();
                // This temporary arc has the dimension's radius but the toy's transform and the
                // geometry's span, so a dragged anchor lands on the drawn dimension arc.
                var dimensionArc = new Arc {Radius = dimAngle.Radius, Frame = arcToy.Transform, SpanDeg = a.SpanDeg};
                return dimensionArc.ProjectPointBoundedSnapToEnds(customAnchor).point;
            }
            else
            {
                return a.ProjectPointBoundedSnapToEnds(customAnchor).point;
            }
        }
    }
}
