/*
 * Base for callouts on physical toys: it stores the template name each subclass passes in, allows
 * the anchor to be repositioned and reports that callout data exists, while its anchor computation
 * returns an invalid point unless a subclass overrides it.
 */
using GARSALIA.Core;
using System.Collections.Generic;
using UI.Interfaces;

namespace UI.BusinessLogic.Models
{
    public class PhysicalToyCalloutInformation : CalloutInformation
    {
        public override string Template {get;}
        public override bool CanAnchorPointBeRepositioned => true;
        public override bool HasCalloutData => true;
        public PhysicalToyCalloutInformation(ICalloutProvider vm, string template) : base(vm)
        {
            Template = template;
        }

        public override NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions)
        {
            return NVector3.Invalid;
        }
    }
}
