/*
 * Provides callout behaviour for a circular pattern dimension, whose callout targets are the child
 * toys of its features bucket rather than the dimension itself. TargetOptions gathers each child
 * provider's own target options under the same filter. ComputeAnchorPosition projects a custom
 * anchor onto all the option toys that are projection targets in one task. It accepts the answer
 * only when exactly one result comes back.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Projection;
using GARSALIA.Geometry;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.BusinessLogic.ViewModels.Toys;

namespace UI.BusinessLogic.Models
{
    public class CircularPatternDimensionCalloutInformation : CalloutInformation
    {
        public CircularPatternDimensionCalloutInformation(CircularPatternDimensionToyViewModel vm) : base(vm) { }

        public override string Template
        {
            get { return "CalloutCriteria"; }
        }

        public override bool HasCalloutData
        {
            get { return true; }
        }

        public override bool HasExpandedCalloutData
        {
            get { return true; }
        }

        public override bool CanAnchorPointBeRepositioned
        {
            get { return true; }
        }

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            if (!trueOptions.Any())
            {
                return NVector3.Invalid;
            }

            if (!customAnchor.IsValid())
            {
                // The default anchor comes from the first gathered option.
                return trueOptions[0].CalloutInfo.ComputeAnchorPosition(NVector3.Invalid, trueOptions);
            }

            // Options whose toys are not IProjectionTarget are dropped; if none remain, there is
            // nothing to project onto.
            var projectionTargets = trueOptions.Select(vm => vm.GetToy()).OfType<IProjectionTarget>().ToList();
            if (!projectionTargets.Any())
            {
                return NVector3.Invalid;
            }

            var task = new ProjectionTask(projectionTargets);
            // A failed projection, or any result count other than one, zero or several, gives
            // Invalid instead of picking among the results.
            if (! task.ProjectPoint(customAnchor) || task.Results.Count != 1 )
            {
                return NVector3.Invalid;
            }

            return task.Results[0].ProjectedPoint;
        }

        public override List<ICalloutProvider> TargetOptions(HashSet<object> filter = null)
        {
            var toys = new List<ICalloutProvider>();
            var f = ToyVm.Facade;
            var cpDim = (CircularPatternDimensionToy)ToyVm.GetToy();
            var fb = cpDim.GetFeaturesBucket();


            //Ok, this is different than for other dimension types because the dimensions are child objects, instead
            //of being contained within the dimension object itself. Thus, this dimension ToyVm itself is not
            //actually a callout provider at all
            //BUT - its children are, and we gather the options from those
            foreach (var fbSr in fb.GetChildToysAndDrillContainers())
            {
                // Children whose view model is not a callout provider are skipped.
                var addMeToy = f.ViewModelManager.ViewModelForToy(fbSr) as ICalloutProvider;
                if (addMeToy != null)
                {
                    // Delegating to each child's TargetOptions lets the child apply its own
                    // visibility or filter rule and its own expansion.
                    toys.AddRange(addMeToy.CalloutInfo.TargetOptions(filter));
                }
            }


            return toys;
        }
    }
}
