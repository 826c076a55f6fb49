/*
 * Anchors a callout on a sphere toy: it uses the mesh-based base helper when the toy has a
 * graphical mesh and the analytic sphere otherwise. No options or an invalid toy give an invalid
 * point.
 */
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces;

namespace UI.BusinessLogic.Models
{
    public class SphereToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public SphereToyCalloutInformation(SphereToyViewModel vm) : base(vm, "CalloutSphere") { }

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            SphereToy gt = (SphereToy)ToyVm.GetToy();
            if (!gt.Valid)
                return NVector3.Invalid;

            if (gt.GraphicalMesh != null)
            {
                MeshToy mt = new MeshToy(gt.GraphicalMesh);
                return ComputeAnchorPositionForMesh(mt, customAnchor);
            }
            else
            {
                if (!customAnchor.IsValid())
                    return gt.Transform * new NVectorSpheric(gt.Radius, 0, 45).GetCartesian();

                return gt.SphereGeom.ProjectPoint(customAnchor).point;
            }
        }
    }
}
