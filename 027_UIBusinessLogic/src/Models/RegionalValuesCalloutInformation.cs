/*
 * Callout for a regional value toy: the anchor is always the toy's location point, whatever custom
 * anchor or options are passed, and callout data exists only when the toy's data implements
 * IRegionalValues and reports that it can have regional values.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using UI.Interfaces;
using UI.Interfaces.Commands;

namespace UI.BusinessLogic.Models
{
    public class RegionalValuesCalloutInformation : CalloutInformation
    {
        public RegionalValuesCalloutInformation(ICalloutProvider provider, CalloutRegionalValueToy regionalValuesCalloutToy) : base(provider)
        {
            CalloutToy = regionalValuesCalloutToy;
        }

        public CalloutRegionalValueToy CalloutToy { get; }

        public override string Template => "RegionalCalloutSlim";

        public override bool HasCalloutData => (CalloutToy.GetData() as IRegionalValues)?.CanHaveRegionalValues() ?? false;

        public override NVector3 ComputeAnchorPosition(NVector3 a, List<ICalloutProvider> possibleVgs)
        {
            return CalloutToy.LocationPoint;
        }
    }
}
