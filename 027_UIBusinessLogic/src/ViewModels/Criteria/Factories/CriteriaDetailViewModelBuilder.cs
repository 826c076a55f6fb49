/*
 * Builds criteria detail view models, either from one double-valued criterion or from every
 * criterion in a toleranced criteria set. A criterion first yields a criteria display factory, and
 * that factory's toleranced criteria provider then seeds the tolerance display factory. The
 * runtime type of the pair decides which view model is built, and the result is refreshed once
 * before it is returned. Pattern GDT criteria that have feature evaluations get a view model that
 * can build a child detail for each feature.
 */
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Factory.Tolerance;
using GARSALIA.Data.Metrology;
using UI.Interfaces;
using UI.BusinessLogic.Factory.DoubleDisplayProp;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
namespace UI.BusinessLogic.ViewModels.Criteria.Factories
{

    public static class CriteriaDetailViewModelBuilder
    {
        public static ICriteriaDetail Create(IFacade facade, ICriteriaDouble criteriaDouble,
            ITolerancedCriteriaSetProvider tolerancedCriteriaSetProvider)
        {
            // Both factories are built first because the view model type is chosen from the
            // runtime type of the criteria display factory.
            CreateDisplayFactories(facade, criteriaDouble, tolerancedCriteriaSetProvider, out var criteriaDisplayFactory, out var toleranceDisplayFactory);
            return CreateCriteriaDetail(facade, criteriaDisplayFactory, toleranceDisplayFactory);
        }

        public static void CreateDisplayFactories(IFacade facade, ICriteriaDouble criteriaDouble,
            ITolerancedCriteriaSetProvider tolerancedCriteriaSetProvider, 
            out ICriteriaDisplaySingleFactory criteriaDisplayFactory,
            out IToleranceDisplaySingleFactory toleranceDisplayFactory)
        {
            // This must run before the tolerance factory is built, because that step reads this
            // factory's TolerancedCriteriaProvider.
            criteriaDisplayFactory = CriteriaDisplayFactoryBuilder.Create(facade, criteriaDouble, tolerancedCriteriaSetProvider);
            var doubleDisplayTolFactory = DoubleDisplayTolFactoryBuilder.CreateFactory(facade, criteriaDouble, MultiPanelExtensions.GetCriteriaPanel);
            toleranceDisplayFactory = ToleranceDisplayFactoryBuilder.Create(facade,
                criteriaDisplayFactory.TolerancedCriteriaProvider.ToyWithTolerance, doubleDisplayTolFactory);
        }

        /// <summary>
        /// The detail is refreshed once here, so its display properties hold their text from the start.
        /// </summary>
        public static ICriteriaDetail CreateCriteriaDetail(IFacade facade, 
            ICriteriaDisplaySingleFactory criteriaDisplayFactory, IToleranceDisplaySingleFactory toleranceDisplayFactory)
        {
            var criteriaDetail = CreateUnfilledCriteriaDetail(facade, criteriaDisplayFactory, toleranceDisplayFactory);
            criteriaDetail.ProcessorRefresh();
            return criteriaDetail;
        }

        /// <summary>
        /// Chooses the view model by factory type. A single GDT factory whose criterion is a
        /// pattern with at least one feature evaluation gets the pattern view model. Any other GDT
        /// factory gets the GDT view model, and everything else gets the plain one. A pattern with
        /// no feature evaluations falls through to the GDT view model.
        /// </summary>
        private static ICriteriaDetail CreateUnfilledCriteriaDetail(IFacade facade, 
            ICriteriaDisplaySingleFactory criteriaDisplayFactory, IToleranceDisplaySingleFactory toleranceDisplayFactory)
        {
            if (criteriaDisplayFactory is IGdtCriteriaDisplayFactory gdtCriteriaDisplayFactory)
            {
                if (gdtCriteriaDisplayFactory is IGdtCriteriaDisplaySingleFactory singleGdtCriteriaDisplayFactory &&
                    singleGdtCriteriaDisplayFactory.CriteriaGDT is IPatternCriteriaGDT patternCriteriaGDT &&
                    patternCriteriaGDT.FeatureEvaluations.Any())
                {
                    return new GDTPatternCriteriaDetailViewModel(facade.RequestRefresh,
                        facade,
                        gdtCriteriaDisplayFactory,
                        toleranceDisplayFactory,
                        (featEval, tolCritSetProvider) =>
                        {
                            // Builds the child detail for one feature evaluation. The cast throws
                            // if the builder does not return a single GDT factory for it, and the
                            // child shares the parent's tolerance display factory.
                            var displayFactoryBuilder = (IGdtCriteriaDisplaySingleFactory)CriteriaDisplayFactoryBuilder
                                                            .Create(facade, featEval,
                                                                tolCritSetProvider);
                            return new GDTCriteriaDetailViewModel(facade.RequestRefresh, facade,
                                displayFactoryBuilder, toleranceDisplayFactory);
                        });
                }
                return new GDTCriteriaDetailViewModel(facade.RequestRefresh, facade, gdtCriteriaDisplayFactory, toleranceDisplayFactory);
            }
            return new CriteriaDetailViewModel(facade.RequestRefresh, criteriaDisplayFactory, toleranceDisplayFactory);
        }

        /// <summary>
        /// Builds one detail per entry in the provider's set, in set order, each against the same
        /// provider; an empty set gives an empty list. Each detail is refreshed once through
        /// CreateCriteriaDetail.
        /// </summary>
        public static List<ICriteriaDetail> Create(IFacade facade, ITolerancedCriteriaSetProvider provider)
        {
            var criteriaDetails = new List<ICriteriaDetail>();
            foreach (var tolerancedCriteria in provider.TolerancedCriteriaSet)
            {
                var criteriaDetail = Create(facade, tolerancedCriteria.Criteria, provider);
                criteriaDetails.Add(criteriaDetail);
            }

            return criteriaDetails;
        }
    }
}
