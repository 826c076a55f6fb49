/*
 * Edits one stop color and remembers the starting value. Every new color is pushed at once through
 * the change callback. Accept awaits pending UI changes, then reports the (start, final) pair only
 * if the color differs. Cancel pushes the starting color back through the same callback. Colors
 * are compared by ARGB value throughout.
 */
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Input;
using UI.BusinessLogic.ViewModels.Base;
using GARSALIA.Core;
using Prism.Commands;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles
{
   public class EditColorizerStopColorDialogViewModel : ViewBoss, IEditColorizerStopColorDialogViewModel
   {
      private Color _color;
      private readonly AsyncDelegateCommand _accept;
      private readonly Color _startingColor;
      private readonly System.Action<Color> _changeColor;
      private readonly System.Action<(Color, Color)> _onAcceptAction;


      public EditColorizerStopColorDialogViewModel(Color color, System.Action<Color> changeColor, System.Action<(Color, Color)> onAcceptAction)
         :base(new WindowParameters(null, true, null, true, true), null, true, true, true, true)
      {
         _startingColor = color;
         _changeColor = changeColor;
         _onAcceptAction = onAcceptAction;
         _color = color;
         _accept = CreateAcceptAsyncDelegateCommand();
      }


      public Color Color
      {
         get => _color;
         set
         {
            // Compares packed ARGB values, so Color.Red and Color.FromArgb(255, 255, 0, 0) count
            // as the same. Setting an equal value fires no callback and no notification.
            if (_color.ToArgb().Equals(value.ToArgb()))
               return;
            _color = value;
            // The callback runs first, then Accept's enabled state is refreshed, then the binding
            // is notified.
            _changeColor(value);
            _accept.RaiseCanExecuteChanged();
            RaisePropertyChanged(nameof(Color));
         }
      }

      public AsyncDelegateCommand Accept => _accept;
      public ICommand Cancel
      {
         get
         {
            return new DelegateCommand(() =>
                                          {
                                             OnUserCanceled();
                                             ForceClose();
                                          });
         }
      }

      public override void OnUserCanceled()
      {
         // Restores the starting color through the callback only. _color keeps the edited value.
         _changeColor(_startingColor);
         base.OnUserCanceled();
      }

      private AsyncDelegateCommand CreateAcceptAsyncDelegateCommand()
      {
         return new AsyncDelegateCommand(async _ =>
                                         {
                                            var colorChanged = await HasColorChanged();
                                            if (colorChanged)
                                               _onAcceptAction((_startingColor, _color));
                                            this.ForceClose();
                                         }, _ => 
                                                   {
                                                      return ColorChanged;
                                                   });
      }

      private async Task<bool> HasColorChanged()
      {
         await WaitForUiChanges();
         return ColorChanged;
      }

      private bool ColorChanged
      {
         get
         {
            // True whenever the current ARGB value differs from the starting one, even if the
            // color was changed and then set back to an equal value.
            return !_startingColor.ToArgb().Equals(_color.ToArgb());
         }
      }
   }
}
