/*
 * Assembles a single-criterion display factory, layering decorators on a base
 * CriteriaDisplayFactory according to the kind of criterion. The first overload derives the
 * provider and a double display factory from a criteria set, then defers to the second.
 */
using GARSALIA.Data.Metrology;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.ViewModels.Criteria.Factories;

public static class CriteriaDisplayFactoryBuilder
{
    public static ICriteriaDisplaySingleFactory Create(IFacade facade, ICriteriaDouble criteriaDouble, ITolerancedCriteriaSetProvider tolerancedCriteriaSetProvider)
    {
        var criteriaDoubleProvider = tolerancedCriteriaSetProvider.CreateTolerancedCriteriaProvider(criteriaDouble.Id);
        // The double display factory is tied to the criteria panel obtained from the facade.
        var doubleDisplayPropertyFactory = Factory.DoubleDisplayProp.DoubleDisplayFactoryBuilder.CreateFactory(facade, criteriaDouble, facade => facade.GetCriteriaPanel());
        return Create(facade, criteriaDoubleProvider, doubleDisplayPropertyFactory);
    }

    public static ICriteriaDisplaySingleFactory Create(IFacade facade, ITolerancedCriteriaProvider tolerancedCriteriaProvider, IDoubleDisplayFactory doubleDisplayFactory)
    {
        bool IsGdtCriteria()
        {
            return tolerancedCriteriaProvider.Value.Criteria is CriteriaGDT;
        }

        bool IsCustomCriteria()
        {
            return tolerancedCriteriaProvider.Value is CustomTolerancedCriteriaDouble;
        }

        var criteriaDoubleFactory = new CriteriaDisplayFactory(facade, tolerancedCriteriaProvider, doubleDisplayFactory);

        ICriteriaDisplaySingleFactory factory = criteriaDoubleFactory;
        // GDT wrapping is applied first, so a custom GDT criterion ends up as a custom factory
        // around a GDT factory around the base one.
        if (IsGdtCriteria())
            factory = new GdtCriteriaDisplayFactory(criteriaDoubleFactory);
        if (IsCustomCriteria())
            factory = new CustomCriteriaDisplayFactory(facade, factory);
        return factory;
    }
}
