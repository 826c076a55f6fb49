/*
 * Provides callout behaviour for a construction, which can be called out through its actual
 * physical toy and through its stored or computed nominal. TargetOptions offers up to two view
 * models, the actual first, each only when it is valid, is a callout provider and is visible or in
 * the filter. ComputeAnchorPosition uses the first option for the default anchor and otherwise
 * picks the option whose anchor lies closest to the custom one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Models
{
    public class ConstructionCalloutInformation : CalloutInformation
    {
        public ConstructionCalloutInformation(ICalloutProvider vm) : base(vm) { }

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
            get
            {
                var consToy = (Construction)ToyVm.GetToy();
                var neededThing = consToy.GetNominalOrComputedNominal();

                // Deviation needs a nominal, stored or computed, that is also valid.
                return neededThing != null && neededThing.Valid;
            }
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

            if (!customAnchor.IsValid())
            {
                // The default anchor comes from the first option, which is the actual toy whenever
                // it qualified.
                return trueOptions[0].CalloutInfo.ComputeAnchorPosition(NVector3.Invalid, trueOptions);
            }

            // Every option's result is compared by squared distance, with no IsValid check on it.
            // Because of the strict less-than, the earlier option wins a tie.
            var minDist = double.MaxValue;
            var res = NVector3.Invalid;
            foreach (var i in trueOptions)
            {
                var v = i.CalloutInfo.ComputeAnchorPosition(customAnchor, trueOptions);
                var dist = v.SquaredDistance(ref customAnchor);
                if (dist < minDist)
                {
                    minDist = dist;
                    res = v;
                }
            }

            return res;
        }

        public override List<ICalloutProvider> TargetOptions(HashSet<object> filter = null)
        {
            var f = ToyVm.Facade;
            var consToy = (Construction)ToyVm.GetToy();
            var toys = new List<ICalloutProvider>();

            // The actual physical toy is tried first and is skipped when it is null or not valid.
            var def = consToy.GetActualPhysicalToy();
            if (def != null && def.Valid)
            {
                var vm = f.ViewModelManager.ViewModelForToy(def);
                var opt = vm as ICalloutProvider;
                if (opt != null)
                {
                    // This applies the same visibility or filter rule as the base TargetOptions.
                    if (filter == null)
                    {
                        if (vm.VisibilityState == VisibilityState.Visible)
                        {
                            toys.Add(opt);
                        }
                    }
                    else if(filter.Contains(vm))
                    {
                        toys.Add(opt);
                    }
                }
            }


            // The second candidate is the stored or computed nominal, checked the same way, so the
            // list ends with zero, one or two options.
            def = consToy.GetNominalOrComputedNominal();
            if (def != null && def.Valid)
            {
                var vm = f.ViewModelManager.ViewModelForToy(def);
                var opt = vm as ICalloutProvider;
                if (opt != null)
                {
                    if (filter == null)
                    {
                        if (vm.VisibilityState == VisibilityState.Visible)
                        {
                            toys.Add(opt);
                        }
                    }
                    else if (filter.Contains(vm))
                    {
                        toys.Add(opt);
                    }
                }
            }

            return toys;
        }
    }
}
