/*
 * Maps StopLimitValueBehavior values to localized option strings for one limit, high or low, and
 * maps strings back. Each instance holds one of two static tables whose values are delegates, so
 * strings are resolved when asked for, not when the table is built. GetAvailableOptions drops
 * PercentOfTolerance whenever the supplied predicate returns false, and OptionsCanChange reports
 * true so the list may be requested again. GetEnum reverses the mapping by comparing each
 * delegate's current string with the given one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Components
{
    public class StopLimitValueBehaviorLocalizedKeyProvider : IProvideLocalizedEnumKey<StopLimitValueBehavior>, IProvideAvailableOptions<string>
    {
        private readonly Dictionary<StopLimitValueBehavior, Func<string>> _lookup;
        private readonly Func<bool> _showToleranceBehavior;
        private readonly Func<string> _getDisplayLabel;

        /// <summary>
        /// The high table has no Min or MinusSigma3 entry, so GetLocalizationKey throws
        /// KeyNotFoundException for those on a high-limit provider.
        /// </summary>
        public static readonly Dictionary<StopLimitValueBehavior, Func<string>> _getHighLimitStrings = new Dictionary<StopLimitValueBehavior, Func<string>>
        {
            { StopLimitValueBehavior.Max, () => PropertyStrings.Max_Error },
            { StopLimitValueBehavior.PlusSigma3, () => PropertyStrings.Plus3SigmaVal },
            { StopLimitValueBehavior.PercentOfTolerance, () => PropertyStrings.__Tol_Range_Above_Tol },
            { StopLimitValueBehavior.Custom, () => Strings.Custom },
        };

        /// <summary>
        /// Likewise, the low table has no Max or PlusSigma3 entry.
        /// </summary>
        public static readonly Dictionary<StopLimitValueBehavior, Func<string>> _getLowLimitStrings = new Dictionary<StopLimitValueBehavior, Func<string>>
        {
            { StopLimitValueBehavior.Min, () => PropertyStrings.DataMinVal },
            { StopLimitValueBehavior.MinusSigma3, () => PropertyStrings.Minus3SigmaVal },
            { StopLimitValueBehavior.PercentOfTolerance, () => PropertyStrings.__Tol_Range_Below_Tol },
            { StopLimitValueBehavior.Custom, () => Strings.Custom },
        };

        private StopLimitValueBehaviorLocalizedKeyProvider(
            Dictionary<StopLimitValueBehavior, Func<string>> lookup, 
            Func<bool> showToleranceBehavior, 
            Func<string> getDisplayLabel)
        {
            _lookup = lookup;
            _showToleranceBehavior = showToleranceBehavior;
            _getDisplayLabel = getDisplayLabel;
        }

        public static StopLimitValueBehaviorLocalizedKeyProvider HighLimit(Func<bool> showToleranceBehavior)
        {
            return new StopLimitValueBehaviorLocalizedKeyProvider(
                _getHighLimitStrings,
                showToleranceBehavior,
                () => Strings.High_Limit);
        }

        public static StopLimitValueBehaviorLocalizedKeyProvider LowLimit(Func<bool> showToleranceBehavior)
        {
            return new StopLimitValueBehaviorLocalizedKeyProvider(
                _getLowLimitStrings,
                showToleranceBehavior,
                () => PropertyStrings.Low_Limit);
        }

        public IEnumerable<string> GetAvailableOptions()
        {
            // The predicate runs on every call, so a tolerance being set or cleared changes the
            // list without a new provider. With no high tolerance, the high list yields only the
            // Max, plus-three-sigma and Custom strings.
            var enums = !_showToleranceBehavior() 
                ? LookupWithoutToleranceOption() 
                : _lookup;

            // Select is lazy, so the string delegates run when the caller enumerates the result.
            return enums.Select(l => l.Value());

            IEnumerable<KeyValuePair<StopLimitValueBehavior, Func<string>>> LookupWithoutToleranceOption()
            {
                return _lookup
                    .Where(l => l.Key != StopLimitValueBehavior.PercentOfTolerance);
            }
        }

        public bool OptionsCanChange => true;
        public string GetLocalizationKey(StopLimitValueBehavior selectedEnum) => _lookup[selectedEnum]();
        /// <summary>
        /// A linear search that invokes every delegate; First throws InvalidOperationException when
        /// no string matches, such as a string that appears only in the other limit's table.
        /// </summary>
        public StopLimitValueBehavior GetEnum(string localizationKey) => _lookup.First(l => l.Value() == localizationKey).Key;
        public string GetDisplayPropertyLabel() => _getDisplayLabel();

        /// <summary>
        /// Returns every key of the table, including PercentOfTolerance, whatever the predicate
        /// says.
        /// </summary>
        public IEnumerable<StopLimitValueBehavior> GetAvailableEnumOptions() => _lookup.Select(l => l.Key);
    }
}
