/*
 * Singleton builder for tolerance deviation display factories, reached through Instance because
 * the constructor is private.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.Data;
using GARSALIA.Fitting.Geometry;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Factory.Tolerance.Helpers;

public class BuildToleranceDeviationDisplayFactory : IBuildToleranceDisplayFactory
{
    private BuildToleranceDeviationDisplayFactory()
    {
    }
        
    public IToleranceDisplaySingleFactory Create(IFacade facade, ISetToleranceProvider toleranceProvider, IDoubleDisplayTolFactory displayFactory)
    {
        // Only deviation providers are accepted, and any other provider throws
        // InvalidOperationException.
        if (toleranceProvider is not ISetToleranceDeviationProvider toleranceDevProvider)
        {
            throw new InvalidOperationException();
        }
        return new ToleranceDeviationDisplayFactory(facade, toleranceDevProvider, displayFactory);
    }

    public IToleranceDisplayMultiFactory CreateMulti(IFacade facade, List<IToleranceDisplaySingleFactory> factories)
    {
        // ToList forces the cast here, so a factory that is not a deviation factory throws
        // InvalidCastException at this point.
        return new ToleranceDeviationDisplayMultiFactory(facade, factories.Cast<IToleranceDeviationDisplaySingleFactory>().ToList());
    }
    
    public static readonly BuildToleranceDeviationDisplayFactory Instance = new();
}
