/*
 * Anchors a point toy's callout at the point itself, read as the translation of the toy's
 * transform, and returns an invalid point when there are no target options or the toy is invalid.
 */
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces;

namespace UI.BusinessLogic.Models
{
    public class PointToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public PointToyCalloutInformation(PointToyBaseViewModel vm) : base(vm, "CalloutPoint") { }

        /// <summary>
        /// The anchor is tied to the point, so it cannot be moved elsewhere.
        /// </summary>
        public override bool CanAnchorPointBeRepositioned => false;

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            PointToyBase pt = (PointToyBase)ToyVm.GetToy();
            if (!pt.Valid)
                return NVector3.Invalid;

            return pt.Transform.GetTranslation();
        }
    }
}
