/*
 * Reports whether a tolerance display factory touches a locked object: a single factory checks its
 * one provider, a multi factory is locked if any member is, and NotLocked is the negation.
 */
using System;
using System.Linq;
using GARSALIA.Data.Framework;
using UI.Interfaces;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Factory.Tolerance
{
    public static class ToleranceDisplayFactoryExtensions
    {
        public static bool NotLocked(this IToleranceDisplayFactory toleranceDisplayFactory) =>
            !AnyLocked(toleranceDisplayFactory);

        public static bool AnyLocked(this IToleranceDisplayFactory toleranceDisplayFactory)
        {
            switch (toleranceDisplayFactory)
            {
                case IToleranceDisplaySingleFactory single:
                    {
                        return IsLocked(single);
                    }
                case IToleranceDisplayMultiFactory multi:
                    {
                        // An empty multi factory counts as unlocked.
                        return multi.Factories.Any(IsLocked);
                    }
                default:
                    // Any factory that is neither single nor multi throws.
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Providers that do not expose an object are treated as unlocked.
        /// </summary>
        public static bool IsLocked(this IToleranceDisplaySingleFactory s) => 
            s.ToleranceProvider is IExposeToy exposeToy && exposeToy.GetToy().Locked;
    }
}
