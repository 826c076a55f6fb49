/*
 * Works out where a callout attaches to a paraboloid toy. It returns an invalid point when there
 * are no target options or the toy is invalid. Otherwise it uses the mesh-based anchor when the
 * toy has a graphical mesh, or a point on the analytic paraboloid when it does not.
 */
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces;

namespace UI.BusinessLogic.Models
{
    public class ParaboloidToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public ParaboloidToyCalloutInformation(ParaboloidToyViewModel vm) : base(vm, "CalloutParaboloid") { }

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            ParaboloidToy gt = (ParaboloidToy)ToyVm.GetToy();
            if (!gt.Valid)
                return NVector3.Invalid;

            // When a graphical mesh exists, a mesh toy is built around it and the shared base
            // helper picks the anchor, instead of the analytic shape doing so.
            if (gt.GraphicalMesh != null)
            {
                MeshToy mt = new MeshToy(gt.GraphicalMesh);
                return ComputeAnchorPositionForMesh(mt, customAnchor);
            }
            else
            {
                var paraboloid = gt.ParaboloidGeom;
                var transform = gt.Transform;

                // Default is to create on the Z-axis at the focal length
                if (!customAnchor.IsValid())
                    return transform * new NVector3(0, 0, -paraboloid.FocalLength);
                else
                {
                    // A user-chosen anchor is projected onto the bounded paraboloid geometry, and
                    // only the projected point is returned.
                    return gt.ParaboloidGeom.ProjectPointBoundedSnapToRim(customAnchor).point;
                }
            }
        }
    }
}
