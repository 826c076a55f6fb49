/*
 * Adapts an enum to selectable-value settings whose items are the enum values themselves. The
 * current value comes from the supplied getter. The options, label and keys all come from the
 * localized key provider.
 */
namespace UI.Interfaces.Data
{
    public class EnumToSelectableEnumSelectorSettings<TEnum> : ISelectableValueSettings<TEnum> where TEnum : struct, Enum
    {
        private readonly Func<TEnum> _getCurrentEnum;

        public EnumToSelectableEnumSelectorSettings(Func<TEnum> getCurrentEnum, IProvideLocalizedEnumKey<TEnum> localizedKeyProvider)
        {
            _getCurrentEnum = getCurrentEnum;
            LocalizedKeyProvider = localizedKeyProvider;

        }
        /// <summary>
        /// The default comparer treats two enum values as equal when their underlying values are
        /// equal.
        /// </summary>
        public IEqualityComparer<TEnum> EqualityComparer { get; } = EqualityComparer<TEnum>.Default;
        private IProvideLocalizedEnumKey<TEnum> LocalizedKeyProvider { get; }

        /// <summary>
        /// Whether the options can change is decided by the provider's OptionsCanChange.
        /// </summary>
        public bool AvailableOptionsChange => LocalizedKeyProvider.OptionsCanChange;

        public string DisplayPropertyLabel => LocalizedKeyProvider.GetDisplayPropertyLabel();

        public IEnumerable<TEnum> GetAvailableOptions()
        {
            return LocalizedKeyProvider.GetAvailableEnumOptions();
        }
        public TEnum GetCurrentSelected()
        {
            return _getCurrentEnum.Invoke();
        }
        /// <summary>
        /// Always returns true, with no condition.
        /// </summary>
        public bool GetIsEnabled()
        {
            return true;
        }

        public string GetLocalizedKey(TEnum selectableValueItem)
        {
            return LocalizedKeyProvider.GetLocalizationKey(selectableValueItem);
        }
    }
}
