/*
 * Adapts an enum to selectable-value settings whose items are localization key strings, for
 * selectors that work with strings. The current enum is read and turned into its key. A chosen key
 * is turned back into the enum through the provider's GetEnum before anything else is done with
 * it. The static Create only infers TEnum and returns the generic class typed as the interface.
 */
using UI.Interfaces.Commands.Base;

namespace UI.Interfaces.Data
{
    public static class EnumToStringSelectableValueSettings
    {
        public static ISelectableValueSettings_withCommand<string> Create<TEnum>(
            Func<TEnum> getCurrentEnum,
            IProvideLocalizedEnumKey<TEnum> localizedKeyProvider,
            Func<TEnum, ICommandBase> getCommandOnChanged) where TEnum : struct, System.Enum
        {
            return new EnumToStringSelectableValueSettings<TEnum>(getCurrentEnum, localizedKeyProvider, getCommandOnChanged);
        }

    }

    public class EnumToStringSelectableValueSettings<TEnum> : ISelectableValueSettings_withCommand<string> where TEnum : struct, System.Enum
    {
        private readonly Func<TEnum> _getCurrentEnum;
        private readonly Func<TEnum, ICommandBase> _getCommandOnChanged;

        public EnumToStringSelectableValueSettings(
            Func<TEnum> getCurrentEnum,
            IProvideLocalizedEnumKey<TEnum> localizedKeyProvider,
            Func<TEnum, ICommandBase> getCommandOnChanged)
        {
            _getCurrentEnum = getCurrentEnum;
            _getCommandOnChanged = getCommandOnChanged;
            LocalizedKeyProvider = localizedKeyProvider;
        }
        
        /// <summary>
        /// The default string comparison is ordinal, so a key must match exactly, including case,
        /// to be treated as equal.
        /// </summary>
        public IEqualityComparer<string> EqualityComparer { get; } = EqualityComparer<string>.Default;
        private IProvideLocalizedEnumKey<TEnum> LocalizedKeyProvider { get; }

        public bool AvailableOptionsChange => LocalizedKeyProvider.OptionsCanChange;
        public string DisplayPropertyLabel => LocalizedKeyProvider.GetDisplayPropertyLabel();

        public IEnumerable<string> GetAvailableOptions()
        {
            return LocalizedKeyProvider.GetAvailableOptions();
        }
        public string GetCurrentSelected()
        {
            return LocalizedKeyProvider.GetLocalizationKey(_getCurrentEnum.Invoke());
        }
        public bool GetIsEnabled()
        {
            return true;
        }

        /// <summary>
        /// Goes from key to enum and back to key, so for a key the provider knows, the result is
        /// that key's normal form. With EnumLocalizedKeyProvider, an unknown key throws.
        /// </summary>
        public string GetLocalizedKey(string selectableValueItem)
        {
            var enumValue = ConvertSelectedStringToEnum(selectableValueItem);
            return LocalizedKeyProvider.GetLocalizationKey(enumValue);
        }
        public TEnum ConvertSelectedStringToEnum(string selectableValueItem)
        {
            return LocalizedKeyProvider.GetEnum(selectableValueItem);
        }

        /// <summary>
        /// The supplied function receives the enum value, not the string. Nothing runs here: the
        /// caller gets the command and decides whether to execute it.
        /// </summary>
        public ICommandBase CommandWhenChanged(string newValue)
        {
            var enumValue = ConvertSelectedStringToEnum(newValue);
            return _getCommandOnChanged.Invoke(enumValue);
        }
    }
}
