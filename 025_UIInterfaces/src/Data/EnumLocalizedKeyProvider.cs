/*
 * Maps each value of an enum to a localization key, and back again, through a supplied function.
 * It also exposes the keys as a fixed list of options.
 */
using GARSALIA.Core;

namespace UI.Interfaces.Data
{
    public class EnumLocalizedKeyProvider<TEnum> : IProvideLocalizedEnumKey<TEnum>, IProvideAvailableOptions<string> where TEnum : struct, Enum
    {
        private readonly Func<TEnum, string> _getLocalizationKey;
        private readonly Func<string> _getDisplayPropertyLabel;
        /// <summary>
        /// Built once per TEnum and shared by every instance. Its order sets the order of options.
        /// </summary>
        private static readonly List<TEnum> _enumTypes = EnumExtensionMethods.GetEnumValues<TEnum>().ToList();


        public EnumLocalizedKeyProvider(Func<TEnum, string> getLocalizationKey, Func<string> getDisplayPropertyLabel)
        {
            _getLocalizationKey = getLocalizationKey;
            _getDisplayPropertyLabel = getDisplayPropertyLabel;
        }

        public IEnumerable<string> GetAvailableOptions()
        {
            return _enumTypes.Select(_getLocalizationKey);
        }
        /// <summary>
        /// Always false, because an enum's values can't change at run time.
        /// </summary>
        public bool OptionsCanChange => false;


        public string GetLocalizationKey(TEnum selectedEnum)
        {
            return _getLocalizationKey.Invoke(selectedEnum);
        }
        public TEnum GetEnum(string localizationKey)
        {
            // The reverse lookup scans the values in order and returns the first whose key
            // matches. If two values share a key, the earlier one wins. A key that matches no
            // value makes First throw InvalidOperationException.
            return _enumTypes.First(eValue => GetLocalizationKey(eValue) == localizationKey);
        }
        public string GetDisplayPropertyLabel()
        {
            return _getDisplayPropertyLabel.Invoke();
        }
        public IEnumerable<TEnum> GetAvailableEnumOptions()
        {
            return _enumTypes;
        }
    }
}
