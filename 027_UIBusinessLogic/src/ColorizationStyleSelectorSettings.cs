/*
 * Provides the ColorizationStyle selector. The settings class passes its current-value and
 * change-command delegates to the generic enum selector base, together with one shared provider.
 * That provider maps each style to its localization key and labels the property with Stops_Style.
 */
using GARSALIA.Core;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using System;

namespace UI.BusinessLogic
{
    public class ColorizationStyleSelectorSettings : EnumToStringSelectableValueSettings<ColorizationStyle>
    {
        public ColorizationStyleSelectorSettings(Func<ColorizationStyle> getCurrentEnum, Func<ColorizationStyle, ICommandBase> getCommandOnChanged) : base(getCurrentEnum, ColorizationStyleLocalizationProvider.Instance, getCommandOnChanged)
        {
        }
    }

    public class ColorizationStyleLocalizationProvider : EnumLocalizedKeyProvider<ColorizationStyle>
    {
        /// <summary>
        /// The constructor is private, so this field is the only instance and every selector shares
        /// it.
        /// </summary>
        public static readonly ColorizationStyleLocalizationProvider Instance = new ColorizationStyleLocalizationProvider();
        private ColorizationStyleLocalizationProvider() : base((style) => EnumHelper.GetLocalizationKey(style), () => PropertyStrings.Stops_Style)
        {
        }
    }
}
