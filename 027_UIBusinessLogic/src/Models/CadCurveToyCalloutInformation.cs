/*
 * Anchors the callout of a CAD curve toy on one of its own curve points, and reports no callout
 * data. Points from every curve element are gathered into one list, and the point nearest the
 * target is returned. The target is the custom anchor, or the average of all points when none is
 * given.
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
    public class CadCurveToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public CadCurveToyCalloutInformation(CADCurveToyViewModel provider) : base(provider, "CalloutNone")
        {

        }

        public override bool HasCalloutData => false;

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            var toy = this.ToyVm.GetToy() as CADCurveToy;

            var points = new List<NVector3>();
            foreach (var type in toy.CurveElements.Keys)
                foreach (var entry in toy.CurveElements[type])
                    points.AddRange(entry.Value);

            if (!points.Any())
                return NVector3.Invalid;

            // With points at x = 0, 2 and 10 and no anchor, the average is x = 4 and the point at
            // x = 2 is returned.
            var closestPointIndex = points.FindClosestPoint(customAnchor.IsValid() ? customAnchor : points.Avg(),
                out _);

            return points[closestPointIndex];
        }
    }
}
