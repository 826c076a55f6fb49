/*
 * Provides callout behaviour for a caliper feature by forwarding to the view model of the caliper
 * toy it contains. TargetOptions returns that single view model, and ComputeAnchorPosition hands
 * the custom anchor and the option list to the first option.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Geometry;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Models
{
    public class CaliperFeatureCalloutInformation : CalloutInformation
    {
        public CaliperFeatureCalloutInformation(ICalloutProvider vm) : base(vm) { }

        public override string Template
        {
            get { return "CalloutCriteria"; }
        }

        public override bool HasCalloutData
        {
            get { return true; }
        }

        public override bool HasDeviationData
        {
            // Deviation data depends on the inner caliper toy having a nominal.
            get { return ((CaliperFeatureToy)ToyVm.GetToy()).GetCaliperToy().Nominal != null; }
        }

        public override bool CanAnchorPointBeRepositioned
        {
            get { return true; }
        }

        public override bool HasExpandedCalloutData
        {
            get { return true; }
        }

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
            {
                return NVector3.Invalid;
            }

            // There is no nearest-option search here: the first option alone computes the anchor,
            // with the custom anchor passed through.
            return trueOptions[0].CalloutInfo.ComputeAnchorPosition(customAnchor, trueOptions);
        }

        public override List<ICalloutProvider> TargetOptions(HashSet<object> filter = null)
        {
            var f = ToyVm.Facade;
            var cald = (CaliperFeatureToy)ToyVm.GetToy();
            // The filter and visibility are ignored, so the list always holds exactly one entry;
            // the cast throws if the manager returns a different view model type.
            return new List<ICalloutProvider>
            {
                (CaliperToyViewModel)f.ViewModelManager.ViewModelForToy(cald.GetCaliperToy())
            };
        }
    }
}
