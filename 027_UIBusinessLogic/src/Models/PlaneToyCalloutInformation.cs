/*
 * Callout for a plane toy using the "CalloutPlane" template; it keeps the inherited anchor
 * computation, which returns an invalid point.
 */
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using GARSALIA.Data.Metrology;
using UI.Interfaces;

namespace UI.BusinessLogic.Models
{
    public class PlaneToyCalloutInformation : PhysicalToyCalloutInformation
    {
        public PlaneToyCalloutInformation(PlaneToyViewModel vm) : base(vm, "CalloutPlane") { }
    }
}
