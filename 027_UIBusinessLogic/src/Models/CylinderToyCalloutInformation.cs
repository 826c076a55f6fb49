/*
 * Anchors a cylinder toy's callout. With a graphical mesh, the base class's mesh routine decides.
 * Otherwise the default anchor is on the surface halfway along the axis, and a custom anchor gets
 * the cylinder geometry's bounded, end-snapping projection. An invalid cylinder or no options
 * gives Invalid.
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
    public class CylinderToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public CylinderToyCalloutInformation(CylinderToyViewModel vm)
            : base(vm, "CalloutCylinder")
        {

        }

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            var c = this.ToyVm.GetToy() as CylinderToy;
            if (!c.Valid)
                return NVector3.Invalid;

            var graphicalMesh = c.GraphicalMesh;
            if (graphicalMesh != null)
            {
                return ComputeAnchorPositionForMesh(new MeshToy(graphicalMesh), customAnchor);
            }
            else
            {
                var transform = c.Transform;
                if (!customAnchor.IsValid())
                {
                    // The local point is at the radius on the x axis and half the length along z:
                    // radius 2 and length 10 give (2, 0, 5) before the transform.
                    return transform * new NVector3(c.Radius, 0, c.Length / 2);
                }
                else
                {
                    return c.CylinderGeom.ProjectPointBoundedSnapToEnds(customAnchor).point;
                }
            }
        }
    }
}
