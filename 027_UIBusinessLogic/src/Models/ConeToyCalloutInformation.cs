/*
 * Anchors a cone toy's callout. A graphical mesh, when present, takes priority, and the base
 * class's mesh routine places the anchor. Otherwise the default anchor is the cone frame's origin.
 * A custom anchor is mapped with !transform, has its height clamped, and is mapped back before a
 * bounded projection onto the cone.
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
    public class ConeToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public ConeToyCalloutInformation(ConeToyViewModel vm)
            : base(vm, "CalloutCone")
        {

        }

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            var c = this.ToyVm.GetToy() as ConeToy;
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
                    return transform * new NVector3();
                }
                var p = !transform * customAnchor;
                // Height is kept strictly inside the cone's length: with Length 10, z = 12 becomes
                // 9.9999 and z = -3 becomes 0.0001.
                p = p.SetComponent(NVector3.Component.Z, p.z.Clamp(0.0001, c.Length - 0.0001));
                // A null projection result becomes Invalid.
                return c.ProjectPointBounded(c.Transform * p)?.point ?? NVector3.Invalid;
            }
        }
    }
}
