/*
 * Lets code that holds a general tolerance provider obtain one that exposes a tolerance deviation.
 * It either reuses the provider or wraps the provider's tolerance.
 */
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using GARSALIA.Core;

namespace UI.BusinessLogic.ViewModels.Tolerance.Adapter
{
    public class ToleranceDeviationAdapter : ISetToleranceDeviationProvider
    {
        private readonly ISetToleranceDeviation _toleranceDeviation;

        /// <summary>
        /// Tries the provider itself first, then its tolerance. On false the out value is null, as
        /// the annotation states for code analysis tools.
        /// </summary>
        [ContractAnnotation("=> false, toleranceAdapter:null;=> true, toleranceAdapter:notnull")]
        public static bool CanCreate<TToleranceProvider>(TToleranceProvider toleranceProvider, [MaybeNullWhen(false)] out ISetToleranceDeviationProvider toleranceAdapter) where TToleranceProvider: ISetToleranceProvider
        {
            toleranceAdapter = null;

            if (toleranceProvider is ISetToleranceDeviationProvider interfaceAdapter)
            {
                toleranceAdapter = interfaceAdapter;
                return true;
            }

            if (toleranceProvider.GetTolerance() is ISetToleranceDeviation deviation)
            {
                toleranceAdapter = new ToleranceDeviationAdapter(deviation);
                return true;
            }

            return false;
        }

        public ToleranceDeviationAdapter(ISetToleranceDeviation toleranceDeviation)
        {
            _toleranceDeviation = toleranceDeviation;
        }

        public ISetToleranceDeviation GetTolerance()
        {
            return _toleranceDeviation;
        }

        /// <summary>
        /// The explicit implementation for the high-tolerance provider interface returns the same
        /// deviation object.
        /// </summary>
        ISetHighTolerance IToleranceProvider<ISetHighTolerance>.GetTolerance()
        {
            return GetTolerance();
        }
    }
}
