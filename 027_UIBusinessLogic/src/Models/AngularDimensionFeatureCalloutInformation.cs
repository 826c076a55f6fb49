/*
 * Supplies callout behaviour for an angular dimension feature by delegating to the view models of
 * its dimension components. TargetOptions collects the component view models that exist, are
 * callout providers and pass a visibility or filter check. ComputeAnchorPosition asks each of
 * those options for its own anchor and keeps the one nearest the requested point. Without a custom
 * anchor, the first option alone decides, so the component order in TargetOptions sets the default
 * anchor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces;
using UI.Interfaces.Data;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Models
{
    public class AngularDimensionFeatureCalloutInformation : CalloutInformation
    {
        public AngularDimensionFeatureCalloutInformation(ICalloutProvider vm) : base(vm) { }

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
            // Deviation data exists only when the feature toy has a nominal arc; the cast throws
            // if the wrapped toy is not an AngularDimensionFeatureToy.
            get { return ((AngularDimensionFeatureToy)ToyVm.GetToy()).NominalArc != null; }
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
            // An empty option list yields Invalid before trueOptions[0] is indexed below.
            if (!trueOptions.Any())
            {
                return NVector3.Invalid;
            }

            // No custom anchor: the first option computes the default, which is the FullCircle
            // component whenever it qualified in TargetOptions.
            if (!customAnchor.IsValid())
            {
                return trueOptions[0].CalloutInfo.ComputeAnchorPosition(NVector3.Invalid, trueOptions);
            }

            // Each option projects the custom anchor onto itself, and the valid result with the
            // smallest squared distance wins. Options returning Invalid are skipped, so if all
            // fail the result stays Invalid. Because of the strict less-than, the earlier option
            // wins a tie.
            var minDist = double.MaxValue;
            var res = NVector3.Invalid;
            foreach (var i in trueOptions)
            {
                var v = i.CalloutInfo.ComputeAnchorPosition(customAnchor, trueOptions);
                if (v.IsValid())
                {
                    var dist = v.SquaredDistance(ref customAnchor);
                    if (dist < minDist)
                    {
                        minDist = dist;
                        res = v;
                    }
                }
            }

            return res;
        }

        public override List<ICalloutProvider> TargetOptions(HashSet<object> filter = null)
        {
            var f = ToyVm.Facade;
            var afDim = (AngularDimensionFeatureToy)ToyVm.GetToy();
            var toys = new List<ICalloutProvider>();
            // The order of these calls fixes the order of the options, and the first option
            // supplies the default anchor.
            AddOptionIfApplicable(DimensionComponent.FullCircle, toys, afDim, f, filter);
            AddOptionIfApplicable(DimensionComponent.Main, toys, afDim, f, filter);
            AddOptionIfApplicable(DimensionComponent.TextBelow, toys, afDim, f, filter);
            AddOptionIfApplicable(DimensionComponent.ExtensionLines, toys, afDim, f, filter);
            AddOptionIfApplicable(DimensionComponent.CompoundValue, toys, afDim, f, filter);
            AddOptionIfApplicable(DimensionComponent.Arrow, toys, afDim, f, filter);
            AddOptionIfApplicable(DimensionComponent.Leader, toys, afDim, f, filter);
            return toys;
        }

        /// <summary>
        /// Adds one component's view model when the component exists and its view model is an
        /// ICalloutProvider. Without a filter the view model must be Visible. With a filter it must
        /// be in the filter, whatever its visibility, matching the rule in the base TargetOptions.
        /// </summary>
        private void AddOptionIfApplicable(DimensionComponent component, List<ICalloutProvider> options, AngularDimensionFeatureToy dim, IFacade facade, HashSet<object> filter)
        {
            var dimToy = dim.GetDimension(component);
            if (dimToy == null)
            {
                return;
            }

            var vm = facade.ViewModelManager.ViewModelForToy(dimToy);
            var option = vm as ICalloutProvider;
            if (option == null)
            {
                return;
            }

            if (filter == null)
            {
                if (vm.VisibilityState != VisibilityState.Visible)
                {
                    return;
                }
            }
            else
            {
                if (!filter.Contains(vm))
                {
                    return;
                }
            }

            options.Add(option);
        }
    }
}
