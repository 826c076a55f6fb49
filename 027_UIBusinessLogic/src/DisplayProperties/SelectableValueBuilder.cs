/*
 * Builds SelectableValue view models from selector settings by passing the settings' members in as
 * delegates. The view model therefore reads options, selection, enabled state and label on each
 * call instead of holding copies. The tooltip is always None. The CreateMulti overloads first wrap
 * a list of settings in SelectableValueMultiSettings, so that several objects show as one
 * selector.
 */
using UI.Interfaces.Data;
using System.Collections.Generic;
using System;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Commands.Base;

namespace UI.BusinessLogic.DisplayProperties
{

    public static class SelectableValueBuilder
    {
        /// <summary>
        /// The change command comes from the settings object itself.
        /// </summary>
        public static SelectableValue<T> Create<T>(ISelectableValueSettings_withCommand<T> info)
        {
            return new SelectableValue<T>(info.AvailableOptionsChange,
                info.GetAvailableOptions,
                info.GetCurrentSelected,
                () => info.DisplayPropertyLabel,
                DisplayPropertyTooltip.None,
                info.GetIsEnabled,
                info.GetLocalizedKey,
                (a, b) => info.EqualityComparer.Equals(a, b)) { CommandWhenChanged = info.CommandWhenChanged };
        }
        
        /// <summary>
        /// For settings that carry no command, the caller supplies the function that turns a value
        /// into a command.
        /// </summary>
        public static SelectableValue<T> Create<T>(ISelectableValueSettings<T> info, Func<T, ICommandBase> command)
        {
            return new SelectableValue<T>(info.AvailableOptionsChange,
                info.GetAvailableOptions,
                info.GetCurrentSelected,
                () => info.DisplayPropertyLabel,
                DisplayPropertyTooltip.None,
                info.GetIsEnabled,
                info.GetLocalizedKey,
                (a, b) => info.EqualityComparer.Equals(a, b)) { CommandWhenChanged = command };
        }

        public static SelectableValue<T> CreateMulti<T>(List<ISelectableValueSettings<T>> infos, Func<T, ICommandBase> command, T mismatchedElement, bool addsMismatchedToOptions)
        {
            return Create(new SelectableValueMultiSettings<T>(infos, mismatchedElement, addsMismatchedToOptions), command);
        }

        public static SelectableValue<T> CreateMulti<T>(List<ISelectableValueSettings_withCommand<T>> infos, T mismatchedElement, bool addsMismatchedToOptions)
        {
            // The list is copied into a list of the base interface type, because List<T> does not
            // convert between element types.
            return Create(new SelectableValueMultiSettings<T>(new List<ISelectableValueSettings<T>>(infos), mismatchedElement, addsMismatchedToOptions), 
                (newValue) => {
                    var commands = infos.Select((i) => i.CommandWhenChanged(newValue)).ToList();
                    // Each setting builds its own command for the new value, and the commands are
                    // combined without running them. The first command's description names the
                    // whole group, so infos must not be empty.
                    return MultiCommand.CreateForUnexecutedCommands(commands, commands[0].Description);
                });
        }
    }
}
