/*
 * Anchors an ellipse toy's callout on the ellipse geometry. Without a custom anchor it uses the
 * point at MajorAxis along the ellipse frame's x axis. With one, it projects the anchor onto the
 * ellipse. Invalid toys and empty option lists give Invalid.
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
    public class EllipseToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public EllipseToyCalloutInformation(EllipseToyViewModel vm)
            : base(vm, "CalloutEllipse")
        {

        }

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            var ellipseToy = this.ToyVm.GetToy() as EllipseToy;
            if (!ellipseToy.Valid)
                return NVector3.Invalid;

            var a = ellipseToy.EllipseGeom;
            if (!customAnchor.IsValid())
            {
                // With MajorAxis 4 the local point is (4, 0, 0), which is then placed by the
                // ellipse's own frame rather than the toy transform.
                return a.Frame * new NVector3(a.MajorAxis, 0, 0);
            }
            else
            {
                return a.ProjectPoint(customAnchor).point;
            }
        }
    }
}
