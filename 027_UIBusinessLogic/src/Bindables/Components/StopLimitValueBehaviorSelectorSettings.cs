/*
 * Thin subclass that fixes the enum-to-string selector settings to StopLimitValueBehavior. It
 * passes the current-value getter, key provider and command factory unchanged to its base.
 */
using System;
using GARSALIA.Core;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables.Components
{
    public class StopLimitValueBehaviorSelectorSettings : EnumToStringSelectableValueSettings<StopLimitValueBehavior>
    {
        public StopLimitValueBehaviorSelectorSettings(
            Func<StopLimitValueBehavior> getCurrentEnum, 
            IProvideLocalizedEnumKey<StopLimitValueBehavior> localizedKeyProvider,
            Func<StopLimitValueBehavior, ICommandBase> getCommandOnChanged) : 
            base(getCurrentEnum, localizedKeyProvider, getCommandOnChanged)
        {
        }
    }
}
