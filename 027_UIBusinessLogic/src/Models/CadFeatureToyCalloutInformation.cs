/*
 * Anchors the callout of a CAD feature toy, which reports no callout data. When the toy has a
 * graphical mesh, the base class's mesh routine places the anchor and takes the custom anchor into
 * account. Otherwise the anchor is the translation part of the toy's transform, and any custom
 * anchor is ignored.
 */
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using GARSALIA.Data.Metrology;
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
    public class CadFeatureToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public CadFeatureToyCalloutInformation(CADFeatureToyViewModel provider) : base(provider, "CalloutNone")
        {

        }

        public override bool HasCalloutData => false;

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            var toy = this.ToyVm.GetToy() as CADFeatureToy;
            
            var graphicalMesh = toy.GraphicalMesh;
            var transform = toy.Transform;
            if (graphicalMesh != null)
            {
                // The mesh is wrapped in a new MeshToy only so the base class's mesh anchoring can
                // be reused.
                return ComputeAnchorPositionForMesh(new MeshToy(graphicalMesh), customAnchor);
            }
            else
            {
                return transform.GetTranslation();
            }
        }
    }
}
