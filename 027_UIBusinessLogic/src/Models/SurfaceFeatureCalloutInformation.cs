/*
 * Callout for a construction that defers to its nominal physical toy. TargetOptions finds that
 * toy's view model, and ComputeAnchorPosition hands the work to the first option's own callout
 * information.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces;
using UI.Interfaces.Commands;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Models
{
    public class SurfaceFeatureCalloutInformation : ConstructionCalloutInformation
    {
        public SurfaceFeatureCalloutInformation(ICalloutProvider vm) : base(vm)
        {
        }
        public override bool CanAnchorPointBeRepositioned => true;

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            // Only the first option is used; a list built by TargetOptions holds at most one.
            return trueOptions[0].CalloutInfo.ComputeAnchorPosition(customAnchor, trueOptions);
        }

        /// <summary>
        /// Yields at most one provider: the nominal's view model, and only when the nominal is a
        /// valid physical toy whose view model is a callout provider.
        /// </summary>
        public override List<ICalloutProvider> TargetOptions(HashSet<object> filter = null)
        {
            Construction construction = (Construction)ToyVm.GetToy();

            List<ICalloutProvider> all = new List<ICalloutProvider>();

            var item = construction.GetNominal();
            if (item is PhysicalToy pt && pt.Valid)
            {
                var possibleOption = ToyVm.Facade.ViewModelManager.ViewModelForToy(pt);

                if (possibleOption is ICalloutProvider calP)
                {
                    // Without a filter, only shown view models count; with a filter, visibility is
                    // ignored and the view model must be in the set.
                    if (filter == null)
                    {
                        if (possibleOption.VisibilityState == VisibilityState.Shown)
                            all.Add(calP);
                    }
                    else
                    {
                        if (filter.Contains(possibleOption))
                            all.Add(calP);
                    }
                }
            }

            return all;
        }
    }
}
