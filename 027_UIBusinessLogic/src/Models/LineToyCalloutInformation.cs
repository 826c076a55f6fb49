/*
 * Anchors a line toy's callout on the line geometry. By default it uses the midpoint. With a
 * custom anchor it uses that anchor's bounded projection, which snaps to the line's ends. Invalid
 * lines and empty option lists give Invalid.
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
    public class LineToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public LineToyCalloutInformation(LineToyViewModel vm)
            : base(vm, "CalloutLine")
        {

        }

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            var lineToy = this.ToyVm.GetToy() as LineToy;
            if (!lineToy.Valid)
                return NVector3.Invalid;

            // Here the projection call returns the point itself, not a result that has a point
            // member as in the other shapes.
            if (!customAnchor.IsValid())
                return lineToy.LineGeom.GetMidPoint();
            else
                return lineToy.LineGeom.ProjectPointBoundedSnapToEnds(customAnchor);
        }
    }
}
