using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces;

namespace UI.BusinessLogic.Models
{
    public class TorusToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public TorusToyCalloutInformation(TorusToyViewModel vm) : base(vm, "CalloutTorus") { }

        /// <summary>
        /// Prefers the graphical mesh when there is one; otherwise it uses the analytic torus.
        /// </summary>
        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            TorusToy gt = (TorusToy)ToyVm.GetToy();
            if (!gt.Valid)
                return NVector3.Invalid;

            if (gt.GraphicalMesh != null)
            {
                MeshToy mt = new MeshToy(gt.GraphicalMesh);
                return ComputeAnchorPositionForMesh(mt, customAnchor);
            }
            else
            {
                Torus t = gt.TorusGeom;

                // Default is to create on the midpoint of the positive x-axis which we know to be on the torus tube curve
                if (!customAnchor.IsValid())
                    return gt.Transform* new NVector3(t.MajorRadius + t.MinorRadius, 0, 0);

                // The projection is done on the toy, not on TorusGeom.
                return gt.ProjectPoint(customAnchor).point; // Torus is definitely projectable based on the tube curve circle, so we really can't have invalid new position
            }
        }
    }
}
