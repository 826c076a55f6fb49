/*
 * Anchors the callout of a point cloud on an actual cloud point. That point is the one closest in
 * world space to the custom anchor, or to the cloud's average point when no anchor is given. The
 * template name comes from the caller rather than being fixed.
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
using GARSALIA.Data.Metrology.Physical_Toys;

namespace UI.BusinessLogic.Models
{
    public class CloudCalloutInformation : PhysicalToyCalloutInformation
    {
        public CloudCalloutInformation(CloudViewModel vm, string template)
            : base(vm, template)
        {

        }

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            var cToy = this.ToyVm.GetToy() as Cloud;
            // A cloud with zero points has nothing to snap to, so it gives Invalid just like an
            // invalid cloud.
            if (!cToy.Valid || cToy.PointCount == 0)
                return NVector3.Invalid;

            var target = customAnchor.IsValid() ? customAnchor : cToy.GetAveragePointInWorld();
            return cToy.GetClosestPointInWorldTo(ref target);
        }
    }
}
