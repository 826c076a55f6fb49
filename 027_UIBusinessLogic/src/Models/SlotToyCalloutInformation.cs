/*
 * Anchors a callout on a slot toy: without a custom anchor it takes the point half the slot's
 * length along the local x-axis, moved by the toy's transform; otherwise it projects the custom
 * anchor onto the slot geometry. No options or an invalid toy give an invalid point.
 */
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces;

namespace UI.BusinessLogic.Models
{
    public class SlotToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public SlotToyCalloutInformation(SlotToyViewModel vm) : base(vm, "CalloutSlot") { }

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            SlotToy gt = (SlotToy)ToyVm.GetToy();
            if (!gt.Valid)
                return NVector3.Invalid;

            if (!customAnchor.IsValid())
                return gt.Transform * new NVector3(gt.Length / 2, 0, 0);

            return gt.SlotGeom.ProjectPoint(customAnchor).point;
        }
    }
}
