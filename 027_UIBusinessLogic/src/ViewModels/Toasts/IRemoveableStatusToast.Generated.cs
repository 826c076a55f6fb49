using System.Runtime.CompilerServices;
using System.Windows;
using GARSALIA.Core;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.ViewModels.Toasts
{
    /// <summary>
    /// Removable status toast vm used to see if a toast can be removed when a new instrument event occurs.
    /// </summary>
    public interface IRemoveableStatusToast
    {
        /// <summary>
        /// Gets the ID of the type of status toast this view model represents.
        /// </summary>
        /// <returns>The status type of this view model.</returns>
        int StatusTypeId { get; }
    }
}
