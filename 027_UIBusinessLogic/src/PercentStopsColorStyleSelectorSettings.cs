/*
 * Provides the PercentStopsColorStyle selector. The settings class passes its current-value and
 * change-command delegates to the generic enum selector base, together with one shared provider.
 * That provider maps each style to its localization key and labels the property with Color_Style.
 */
using GARSALIA.Core;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using System;

namespace UI.BusinessLogic
{
    public class PercentStopsColorStyleSelectorSettings : EnumToStringSelectableValueSettings<PercentStopsColorStyle>
    {
        public PercentStopsColorStyleSelectorSettings(Func<PercentStopsColorStyle> getCurrentEnum, Func<PercentStopsColorStyle, ICommandBase> getCommandOnChanged) : base(getCurrentEnum, PercentStopsColorStyleLocalizationProvider.Instance, getCommandOnChanged)
        {
        }
    }

    public class PercentStopsColorStyleLocalizationProvider : EnumLocalizedKeyProvider<PercentStopsColorStyle>
    {
        /// <summary>
        /// The constructor is private, so this field is the only instance and every selector shares
        /// it.
        /// </summary>
        public static readonly PercentStopsColorStyleLocalizationProvider Instance = new PercentStopsColorStyleLocalizationProvider();
        private PercentStopsColorStyleLocalizationProvider() : base((style) => EnumHelper.GetLocalizationKey(style), () => PropertyStrings.Color_Style)
        {
        }
    }
}
