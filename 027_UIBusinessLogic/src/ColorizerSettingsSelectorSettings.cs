/*
 * Drives the colorizer style picker. The options are the keys of the default stop color settings,
 * with Custom added only while the current selection is Custom. The current value and the command
 * for a new choice both come from the delegates given to the constructor, and labels are
 * localization keys from EnumHelper.
 */
using GARSALIA.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic
{
    public class ColorizerSettingsSelectorSettings : ISelectableValueSettings_withCommand<ColorizerStyleType>
    {
        private readonly Func<ColorizerStyleType> _getCurrentSelected;
        private readonly Func<ColorizerStyleType, ICommandBase> _getCommand;
        /// <summary>
        /// Snapshot of the default keys, taken once at construction.
        /// </summary>
        private readonly List<ColorizerStyleType> _defaultStyleSettings;

        public ColorizerSettingsSelectorSettings(Func<ColorizerStyleType> getCurrentSelected, Func<ColorizerStyleType, ICommandBase> getCommand)
        {
            _getCurrentSelected = getCurrentSelected;
            _getCommand = getCommand;
            _defaultStyleSettings = new List<ColorizerStyleType>(StopColorSettingsFactory.DefaultStopColorSettings.Select(d=>d.Key));
        }

        /// <summary>
        /// Reports that the option list can change, which happens when Custom is added or dropped.
        /// </summary>
        public bool AvailableOptionsChange => true;

        public string DisplayPropertyLabel => Strings.Colorizer;

        /// <summary>
        /// Reads the current-selection delegate once and reports whether that value is Custom.
        /// </summary>
        private bool UsingCustom(out ColorizerStyleType currentSettings)
        {
            currentSettings = _getCurrentSelected();
            if (currentSettings == ColorizerStyleType.Custom)
            {
                currentSettings = ColorizerStyleType.Custom;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the stored defaults on each call so that adding Custom never alters them. For
        /// example, defaults [A, B] with Custom selected give [A, B, Custom].
        /// </summary>
        private List<ColorizerStyleType> GetAvailableOptions(out ColorizerStyleType currentSelected)
        {
            List<ColorizerStyleType> availableOptions = _defaultStyleSettings.ToList();

            ColorizerStyleType currentSelectedType;
            if (UsingCustom(out currentSelectedType))
            {
                availableOptions.Add(currentSelectedType);
            }
            currentSelected = currentSelectedType;
            return availableOptions;
        }

        public IEnumerable<ColorizerStyleType> GetAvailableOptions()
        {
            ColorizerStyleType _;
            return GetAvailableOptions(out _);
        }

        /// <summary>
        /// Reuses the option builder to read the delegate and throws away the list it builds.
        /// </summary>
        public ColorizerStyleType GetCurrentSelected()
        {
            ColorizerStyleType currentSelected;
            GetAvailableOptions(out currentSelected);
            return currentSelected;
        }

        public bool GetIsEnabled() => true;

        public string GetLocalizedKey(ColorizerStyleType settings) => EnumHelper.GetLocalizationKey(settings);

        public IEqualityComparer<ColorizerStyleType> EqualityComparer => EqualityComparer<ColorizerStyleType>.Default;

        public ICommandBase CommandWhenChanged(ColorizerStyleType newValue) => _getCommand(newValue);
    }
}
