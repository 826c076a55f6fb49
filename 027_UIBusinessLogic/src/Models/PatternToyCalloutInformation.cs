/*
 * Provides the callout for a pattern toy by treating its pattern features as targets.
 * TargetOptions gathers, for each feature whose view model is a callout provider, that provider's
 * own target options under the same filter. ComputeAnchorPosition uses the first option's default
 * anchor when no custom anchor is given. Otherwise it projects the anchor onto the options' toys
 * together.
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
    public class PatternToyCalloutInformation : CalloutInformation
    {
        public PatternToyCalloutInformation(PatternToyViewModel vm)
            : base(vm)
        {

        }

        public override string Template => "CalloutCriteria";
        public override bool HasCalloutData => true;
        public override bool HasExpandedCalloutData => true;

        public override bool CanAnchorPointBeRepositioned => true;

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
                return NVector3.Invalid;

            if (!customAnchor.IsValid())
                return trueOptions[0].CalloutInfo.ComputeAnchorPosition(NVector3.Invalid, trueOptions);

            // Only toys that implement IProjectionTarget take part; others are dropped from the
            // projection.
            var projectionTargets = trueOptions.Select(vm => vm.GetToy()).OfType<IProjectionTarget>().ToList();
            if (!projectionTargets.Any())
                return NVector3.Invalid;

            var task = new ProjectionTask(projectionTargets);
            // The projection must succeed and give exactly one result; no result or several
            // results both give Invalid.
            if (!task.ProjectPoint(customAnchor) || task.Results.Count != 1)
                return NVector3.Invalid;

            return task.Results[0].ProjectedPoint;
        }

        public override List<ICalloutProvider> TargetOptions(HashSet<object> filter = null)
        {
            var targets = new List<ICalloutProvider>();
            var f = this.ToyVm.GetToy() as PatternToy;
            var facade = this.ToyVm.Facade;
            foreach (var feature in f.GetPatternFeatures())
            {
                // Features whose view model is not an ICalloutProvider add nothing.
                if (facade.ViewModelManager.ViewModelForToy(feature) is ICalloutProvider vm)
                    targets.AddRange(vm.CalloutInfo.TargetOptions(filter));
            }
            return targets;
        }
    }
}
