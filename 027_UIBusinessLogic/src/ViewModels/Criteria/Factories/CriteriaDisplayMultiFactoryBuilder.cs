/*
 * Wraps the single factories in one multi factory, picking the GDT variant when the first factory
 * is a GDT one; the list must be non-empty.
 */
using UI.Interfaces;
using UI.Interfaces.Data;
using System.Collections.Generic;

namespace UI.BusinessLogic.ViewModels.Criteria.Factories;

public static class CriteriaDisplayMultiFactoryBuilder
{
    public static ICriteriaDisplayMultiFactory Create(IFacade facade, List<ICriteriaDisplaySingleFactory> factories)
    {
        var factory = factories[0];

        var criteriaFactory = new CriteriaDisplayMultiFactory(facade, factories);
        return factory switch
        {
            IGdtCriteriaDisplayFactory => new GdtCriteriaDisplayMultiFactory(criteriaFactory),
            _ => criteriaFactory,
        };
    }
}
