/*
 * Lets the UI show and edit one side, above or below, of a colorizer stop's colour. The two static
 * factories choose the side by supplying a getter that reads StopColor.Above or Below and a setter
 * that writes it, so the rest of the class behaves the same for either side. Opening the editor
 * builds a fresh dialog view model seeded with the current colour, the setter, and a callback that
 * turns the dialog's initial and result colours into a command. Color is computed on every read,
 * so ProcessorRefresh must re-announce it.
 */
using System;
using System.Drawing;
using System.Windows.Input;
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles
{
    public class StopColorPickerVm : GarsaliaLightVmBase, IRefreshable
    {
        /// <summary>
        /// Read by the can-execute lambda of OpenColorEditor.
        /// </summary>
        public bool CanChangeColor { get; set; } = true;

        private StopColorPickerVm(WorkingColorStop stop,
            Func<WorkingColorStop, Color> getColor, Action<Color> setColor,
            Func<(Color initial, Color result), ICommandBase> getColorCommand,
            ColorPickerArrowDirection colorPickerArrowDirection)
        {
            ColorPickerArrowDirection = colorPickerArrowDirection;
            _stop = stop;
            _getColor = getColor;
            _setColor = setColor;
            _getColorCommand = getColorCommand;
        }

        /// <summary>
        /// Copy constructor: the stop is duplicated with MakeCopy, while the delegates and arrow
        /// direction are shared with the source.
        /// </summary>
        public StopColorPickerVm(StopColorPickerVm s)
            : this(s._stop.MakeCopy(), s._getColor, s._setColor, s._getColorCommand, s.ColorPickerArrowDirection)
        {
        }

        public ColorPickerArrowDirection ColorPickerArrowDirection { get; set; }

        public Color Color => _getColor(_stop);

        public static StopColorPickerVm CreateForAboveColor(WorkingColorStop stop, Func<(Color initial, Color result), ICommandBase> getColorCommand, ColorPickerArrowDirection arrowDirection)
        {
            return new StopColorPickerVm(
                stop,
                s => s.StopColor.Above,
                c => SetAboveColor(stop, c),
                getColorCommand,
                arrowDirection);
        }

        private static void SetAboveColor(WorkingColorStop stop, Color c)
        {
            stop.StopColor.Above = c;
        }

        public static StopColorPickerVm CreateForBelowColor(WorkingColorStop stop, Func<(Color initial, Color result), ICommandBase> getColorCommand, ColorPickerArrowDirection arrowDirection)
        {
            return new StopColorPickerVm(
                stop,
                s => s.StopColor.Below,
                c => SetBelowColor(stop, c),
                getColorCommand,
                arrowDirection);
        }

        private static void SetBelowColor(WorkingColorStop stop, Color c)
        {
            stop.StopColor.Below = c;
        }

        /// <summary>
        /// A new command is created on every read; executing it builds a new dialog through
        /// CreateEditColorDialog and awaits Show.
        /// </summary>
        public ICommand OpenColorEditor => new AsyncDelegateCommand(async x => await CreateEditColorDialog.Show(), x => CanChangeColor);
        public EditColorizerStopColorDialogViewModel CreateEditColorDialog =>
            new EditColorizerStopColorDialogViewModel(Color, _setColor, RunSetColorCommandAsync);

        private readonly WorkingColorStop _stop;
        private readonly Func<WorkingColorStop, Color> _getColor;
        private readonly Action<Color> _setColor;
        private readonly Func<(Color initial, Color result), ICommandBase> _getColorCommand;

        /// <summary>
        /// The (initial, result) pair goes to the injected factory, and the returned command is run
        /// at once.
        /// </summary>
        private void RunSetColorCommandAsync((Color, Color) dialogResult)
        {
            _getColorCommand(dialogResult).Run();
        }
        public override string ToString()
        {
            return $"{Color}";
        }

        /// <summary>
        /// Compares only the StopColor of the two stops with ==, so pickers whose stops have the
        /// same colour are equal regardless of side or arrow direction.
        /// </summary>
        protected bool Equals(StopColorPickerVm other)
        {
            return _stop.StopColor == other._stop.StopColor;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((StopColorPickerVm)obj);
        }

        public override int GetHashCode()
        {
            return _stop?.GetHashCode() ?? 0;
        }

        public void ProcessorRefresh()
        {
            RaisePropertyChanged(nameof(Color));
        }
    }
}
