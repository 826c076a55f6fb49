/*
 * Anchors a mesh toy's callout through the base class's mesh routine, passing the custom anchor
 * along. It gives Invalid for an invalid mesh or an empty option list. The caller chooses the
 * template name, so the same class can serve different templates.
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
    public class MeshToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public MeshToyCalloutInformation(MeshToyViewModel vm, string template) : base(vm, template)
        {

        }

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            var meshToy = this.ToyVm.GetToy() as MeshToy;
            if (meshToy.Valid)
                return ComputeAnchorPositionForMesh(meshToy, customAnchor);
            else
                return NVector3.Invalid;
        }
    }
}
