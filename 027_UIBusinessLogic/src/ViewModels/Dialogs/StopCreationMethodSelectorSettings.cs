/*
 * Configures a selector over StopCreationMethod. The current value comes from the supplied getter,
 * each option's text comes from its localization key, and choosing a value yields a
 * SetCreationModeCommand on the given settings instead of writing the setting directly.
 */
using System;
using GARSALIA.Core;
using UI.BusinessLogic.Commands.Colorizer;
using UI.BusinessLogic.Commands.Colorizer.FixedColorStops;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Dialogs;

public class StopCreationMethodSelectorSettings(
    IFacade facade,
    WorkingColorizerSettings settings,
    Func<StopCreationMethod> getCurrentEnum)
    : EnumToStringSelectableValueSettings<StopCreationMethod>(
        getCurrentEnum,
        new EnumLocalizedKeyProvider<StopCreationMethod>(stopCreationMethod => stopCreationMethod.GetLocalizationKey(), () => null),
        newStopCreationMethod => new SetCreationModeCommand(facade, settings, newStopCreationMethod));
