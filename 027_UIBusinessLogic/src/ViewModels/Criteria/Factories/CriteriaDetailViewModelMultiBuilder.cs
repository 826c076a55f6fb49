/*
 * Merges several existing criteria details into one view model by combining their criteria and
 * tolerance display factories into multi factories. A GDT view model is built when the combined
 * criteria factory is a GDT factory; otherwise a plain criteria view model is built.
 */
using System.Collections.Generic;
using UI.BusinessLogic.Factory.Tolerance;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Criteria.Factories
{
    public static class CriteriaDetailViewModelMultiBuilder
    {
        public static ICriteriaDetail Create(IFacade facade, List<ICriteriaDetail> criteriaDetails)
        {
            var criteriaDisplayFactory =
                CriteriaDisplayMultiFactoryBuilder.Create(facade, criteriaDetails.GetCriteriaFactories());
            var toleranceDisplayMultiFactory = ToleranceDisplayMultiFactoryBuilder.Create(facade,
                criteriaDetails.GetToleranceFactories());
            // The type check is on the combined factory, so the GDT case depends on what
            // CriteriaDisplayMultiFactoryBuilder returns for these details.
            if (criteriaDisplayFactory is IGdtCriteriaDisplayFactory gdtCriteriaDisplayFactory)
            {
                return new GDTCriteriaDetailViewModel(facade.RequestRefresh, facade, gdtCriteriaDisplayFactory,
                    toleranceDisplayMultiFactory);
            }

            return new CriteriaDetailViewModel(facade.RequestRefresh, criteriaDisplayFactory,
                toleranceDisplayMultiFactory);
        }
    }
}
