using System.Runtime.CompilerServices;
using System.Windows.Input;
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Base;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles
{
    /// <summary>Indicates direction an arrow will point when pointed at the stop in relation to the color it indicates.</summary>
    public enum ColorPickerArrowDirection
    {
        /// <summary>
        /// The arrow will point up
        /// </summary>
        Up,

        /// <summary>
        /// The arrow will point down
        /// </summary>
        Down
    }
    /// <summary>
    /// The EditColorizerStopColorDialogViewModel is used to handle events that occur while the Edit Color For Stop dialog is displayed.
    /// </summary>
    public interface IEditColorizerStopColorDialogViewModel
    {
        /// <summary>
        /// The colour being edited for the stop, as a System.Drawing colour rather than a WPF media
        /// colour.
        /// </summary>
        System.Drawing.Color Color { get; set; }
        /// <summary>
        /// Accept is an asynchronous command, so a caller can await its work, while Cancel is a
        /// plain ICommand.
        /// </summary>
        UI.BusinessLogic.ViewModels.Base.AsyncDelegateCommand Accept { get; }
        ICommand Cancel { get; }
    }
}
