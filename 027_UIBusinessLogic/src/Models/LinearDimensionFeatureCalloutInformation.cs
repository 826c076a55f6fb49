/*
 * Provides the callout for a linear dimension feature, whose anchor sits on one of its component
 * dimensions rather than on the feature itself. TargetOptions collects the view models of the
 * feature's component dimensions in a fixed order. It keeps those that are visible or, when a
 * filter is passed, those in the filter. ComputeAnchorPosition then delegates to those options.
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
    public class LinearDimensionFeatureCalloutInformation : CalloutInformation
    {
        public LinearDimensionFeatureCalloutInformation(ICalloutProvider vm)
            : base(vm)
        {

        }

        public override string Template => "CalloutCriteria";
        public override bool HasCalloutData => true;
        public override bool HasDeviationData
        {
            get
            {
                // Deviation data is reported only when the feature has a nominal 3D line.
                var dim = this.ToyVm.GetToy() as LinearDimensionFeatureToy;
                return dim.NominalLine3D != null;
            }
        }

        public override bool CanAnchorPointBeRepositioned => true;
        public override bool HasExpandedCalloutData => true;

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            // Default placement is the first option's, so the order in TargetOptions decides it;
            // the same option list is passed down.
            if (!customAnchor.IsValid())
                return trueOptions[0].CalloutInfo.ComputeAnchorPosition(NVector3.Invalid, trueOptions);

            // Simple algorithm, use whichever target option is closest to anchor target point
            var bestDist = double.MaxValue;
            var bestPoint = NVector3.Invalid;
            foreach (var vm in trueOptions)
            {
                // Each option computes its own anchor for the custom point. Options that give
                // Invalid are skipped, and Invalid is returned if all of them do.
                var point = vm.CalloutInfo.ComputeAnchorPosition(customAnchor, trueOptions);
                if (point.IsValid())
                {
                    // Squared distances keep the same order as distances, so no square root is
                    // needed. With 4 and 9 the first option wins, and on a tie the earlier option
                    // stays because the test is strict.
                    var dist = point.SquaredDistance(ref customAnchor);
                    if (dist < bestDist)
                    {
                        bestDist = dist;
                        bestPoint = point;
                    }
                }
            }
            return bestPoint;
        }

        public override List<ICalloutProvider> TargetOptions(HashSet<object> filter = null)
        {
            var toys = this.ToyVm.Facade;
            var measurementFeature = this.ToyVm.GetToy() as LinearDimensionFeatureToy;
            var results = new List<ICalloutProvider>();
            // The call order here sets the order of the options, which makes DistBetweenPoints the
            // default anchor source when it is present.
            AddOptionIfApplicable(DimensionComponent.DistBetweenPoints, results, measurementFeature, toys, filter);
            AddOptionIfApplicable(DimensionComponent.DeltaX, results, measurementFeature, toys, filter);
            AddOptionIfApplicable(DimensionComponent.DeltaY, results, measurementFeature, toys, filter);
            AddOptionIfApplicable(DimensionComponent.DeltaZ, results, measurementFeature, toys, filter);
            AddOptionIfApplicable(DimensionComponent.NormalToBestFit, results, measurementFeature, toys, filter);
            AddOptionIfApplicable(DimensionComponent.PointProjectedOntoBestFitLine, results, measurementFeature, toys, filter);
            AddOptionIfApplicable(DimensionComponent.ActualDistance, results, measurementFeature, toys, filter);
            return results;
        }

        private void AddOptionIfApplicable(DimensionComponent component, List<ICalloutProvider> options, LinearDimensionFeatureToy dim, IFacade facade, HashSet<object> filter)
        {
            // All vm types included in the list of options are required to implement the ICalloutProvider interface
            var d = dim.GetDimension(component);
            if (d == null)
                return;
            var tvm = facade.ViewModelManager.ViewModelForToy(d);
            var toyVm = tvm as ICalloutProvider;
            // A component whose view model does not implement ICalloutProvider is left out.
            if (toyVm == null)
                return;

            // && binds tighter than ||. Without a filter, only visible view models are added. With
            // a filter, only those contained in it are added, whatever their visibility.
            if (filter == null && tvm.VisibilityState == VisibilityState.Visible || filter != null && filter.Contains(tvm))
                options.Add(toyVm);
        }
    }
}
