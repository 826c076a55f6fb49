/*
 * Chooses how to build a single tolerance display factory. Providers that can be viewed as
 * tolerance-deviation providers go to the deviation builder, and all others go to the plain
 * builder. The deviation check tries the object-level deviation wrapper first and the adapter
 * second, and reports the first one that accepts.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Factory.Tolerance.Helpers;
using UI.BusinessLogic.ViewModels.Tolerance.Adapter;
using UI.BusinessLogic.ViewModels.Tolerance.ToyWithToleranceAdapter;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Factory.Tolerance
{
    public static class ToleranceDisplayFactoryBuilder
    {
        public static IToleranceDisplaySingleFactory Create<TToleranceProvider>(
            IFacade facade,
            TToleranceProvider toleranceProvider,
            IDoubleDisplayTolFactory doubleDisplayFactory) where TToleranceProvider : ISetToleranceProvider
        {
            if (CanCreateToleranceDeviationProvider<TToleranceProvider>(toleranceProvider,
                    out var toleranceDeviationProvider))
            {
                return BuildToleranceDeviationDisplayFactory.Instance.Create(facade,
                    toleranceDeviationProvider, doubleDisplayFactory);
            }

            // The fallback passes the original provider on unchanged.
            return BuildToleranceDisplayFactory.Instance.Create(facade, toleranceProvider, doubleDisplayFactory);
        }

        public static bool CanCreateToleranceDeviationProvider<TToleranceProvider>(TToleranceProvider toleranceProvider,
            out ISetToleranceDeviationProvider toleranceDeviationProvider) where TToleranceProvider : ISetToleranceProvider
        {
            // The out value stays null when both checks fail.
            toleranceDeviationProvider = null;
            if (ToyWithToleranceDeviation.CanCreate(toleranceProvider, out var outToleranceDeviation))
            {
                toleranceDeviationProvider = outToleranceDeviation;
                return true;
            }

            // Only reached when ToyWithToleranceDeviation declines, so the wrapper takes
            // precedence over the adapter.
            if (ToleranceDeviationAdapter.CanCreate(toleranceProvider, out toleranceDeviationProvider))
            {
                return true;
            }

            return false;
        }
    }
}
