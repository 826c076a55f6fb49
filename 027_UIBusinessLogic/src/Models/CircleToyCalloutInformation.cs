/*
 * Anchors a circle toy's callout on the circle. Without a custom anchor the point sits at the
 * radius along the circle frame's x axis. With one, the anchor is projected onto the circle. An
 * invalid circle or an empty option list gives Invalid.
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
    public class CircleToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public CircleToyCalloutInformation(CircleToyViewModel vm)
            : base(vm, "CalloutCircle")
        {

        }

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            var circleToy = this.ToyVm.GetToy() as CircleToy;
            if (!circleToy.Valid)
                return NVector3.Invalid;

            var t = circleToy.Transform;
            if (!customAnchor.IsValid())
            {
                // For radius 5 the cylindric point (5, 0, 0) becomes local (5, 0, 0) before the
                // transform places it in world space.
                var pt = new NVectorCylindric(circleToy.Radius, 0, 0);
                return t * pt.GetCartesian();
            }
            else
            {
                return circleToy.ProjectPoint(customAnchor).point;
            }
        }
    }
}
