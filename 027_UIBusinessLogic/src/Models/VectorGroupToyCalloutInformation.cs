/*
 * Anchors a callout on one of a vector group toy's vector origins: by default the middle entry of
 * the vector list, otherwise the origin closest to the custom anchor. No options, an invalid toy
 * or an empty vector list give an invalid point.
 */
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Toys;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces;

namespace UI.BusinessLogic.Models
{
    public class VectorGroupToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public VectorGroupToyCalloutInformation(VectorGroupToyViewModel vgVm, string template) : base(vgVm, template) { }

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            VectorGroupToy gt = (VectorGroupToy)ToyVm.GetToy();
            if (!gt.Valid)
                return NVector3.Invalid;

            var vec = gt.Vectors;
            if (!vec.Any())
                return NVector3.Invalid;

            if (!customAnchor.IsValid())
                return vec[vec.Count / 2].Origin; // Middle of the list - arbitrary but whatever

            List<NVector3> origins = vec.Select(vec => vec.Origin).ToList();
            return origins[origins.FindClosestPoint(customAnchor, out _)];
        }
    }
}
