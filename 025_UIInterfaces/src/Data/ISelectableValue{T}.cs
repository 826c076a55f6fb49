/*
 * Typed selectable value: the current selection, the option list, option names and the
 * change-command factories are all typed by T, on top of the untyped base.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.UI;

namespace UI.Interfaces.Data
{
    public interface ISelectableValue<T> : ISelectableValue
    {
        T CurrentSelection { get; }

        IEnumerable<T> AvailableOptionsList { get; }

        /// <summary>
        /// Maps an option to the text shown for it.
        /// </summary>
        Func<T, string> OptionName { get; }

        void SetSelectedItem(T item);

        Func<ICommandBase> OnUserChanged { get; set; }

        Func<T, ICommandBase> CommandWhenChanged { get; set; }
    }
}
