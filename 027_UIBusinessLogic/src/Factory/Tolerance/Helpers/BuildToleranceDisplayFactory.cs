/*
 * Singleton builder for general tolerance display factories, reached through Instance because the
 * constructor is private.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.Data;
using GARSALIA.Fitting.Geometry;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Factory.Tolerance.Helpers;

public class BuildToleranceDisplayFactory : IBuildToleranceDisplayFactory
{
    private BuildToleranceDisplayFactory()
    {
    }
        
    public IToleranceDisplaySingleFactory Create(IFacade facade, ISetToleranceProvider toleranceProvider, IDoubleDisplayTolFactory displayFactory)
    {
        // Accepts any provider, unlike the deviation builder.
        return new ToleranceDisplayFactory(facade, toleranceProvider, displayFactory);
    }

    public IToleranceDisplayMultiFactory CreateMulti(IFacade facade, List<IToleranceDisplaySingleFactory> factories)
    {
        // Requires exactly one distinct runtime type: an empty list gives 0 and mixed types give 2
        // or more, and both throw.
        if (factories.Select(x => x.GetType()).Distinct().Count() != 1)
        {
            throw new InvalidOperationException("All factories should be same type..");
        }
            
        return new ToleranceDisplayMultiFactory(facade, factories);
    }
    
    public static readonly BuildToleranceDisplayFactory Instance = new();
}
