/*
 * Untyped counterpart of the generic selectable value: the options, the current selection and the
 * change hooks are all typed as object, so callers need no type argument.
 */
using System.Collections.Generic;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.UI;

namespace UI.Interfaces.Data
{
    public interface ISelectableObject : ISelectableValue, IDisplayProperty, ICultureChanged, IMayBeMissingInformation
    {
        Func<object, string> GenericOptionName { get; }
        IEnumerable<object> AvailableOptionsList { get; }
        object CurrentSelection { get; }
        void SetSelectedItem(object item);

        /// <summary>
        /// OnUserChanged takes no argument, while CommandWhenChanged receives the selected object
        /// to build its command.
        /// </summary>
        Func<ICommandBase> OnUserChanged { get; set; }
        Func<object, ICommandBase> CommandWhenChanged { get; set; }
    }
}
