/*
 * Edits one color shared by a below-color editor and an above-color editor. Setting Color writes
 * the value into both. Accept awaits pending UI changes, then runs both editors' Accept commands
 * only if either reports a change. Cancel reverts both editors before closing. The view is the
 * same one the single-color dialog uses.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Input;
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Base;
using Prism.Commands;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles
{
   public class EditColorizerGridColorsDialogViewModel : ViewBoss, IEditColorizerStopColorDialogViewModel
   {
      private readonly EditColorizerStopColorDialogViewModel _editBelowColor;
      private readonly EditColorizerStopColorDialogViewModel _editAboveColor;
      private readonly AsyncDelegateCommand _accept;

      public EditColorizerGridColorsDialogViewModel(EditColorizerStopColorDialogViewModel editBelowColor, EditColorizerStopColorDialogViewModel editAboveColor)
         : base(new WindowParameters(null, true, null, true, true), null, true, true, true, true)
      {
         _editBelowColor = editBelowColor;
         _editAboveColor = editAboveColor;
         _accept = CreateAcceptAsyncDelegateCommand();
         // Color is set after _accept exists, because the setter raises CanExecuteChanged on it.
         Color = GetIntersectedColor(editBelowColor, editAboveColor);            
      }

      private static Color GetIntersectedColor(EditColorizerStopColorDialogViewModel editColorA, EditColorizerStopColorDialogViewModel editColorB)
      {
         // Builds a one-step percent stop list between the two editors' colors, and uses the first
         // entry's above color as the starting color.
         var list = GARSALIA.Core.PercentStopsBuilder.Build(editColorA.Color, editColorB.Color, 1, PercentStopsColorStyle.Invalid);
         var color = new StopColor(list[0].Above, list[0].Below);
         return color.Above;
      }

      public Color Color
      {
         // Reads the below editor only. After any set, both editors hold the same value.
         get => _editBelowColor.Color;
         set
         {
            _editBelowColor.Color = value;
            _editAboveColor.Color = value;
            _accept.RaiseCanExecuteChanged();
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
         // Reverts the below editor first, then the above editor, then runs the base cancel
         // handling.
         _editBelowColor.OnUserCanceled();
         _editAboveColor.OnUserCanceled();
         base.OnUserCanceled();
      }

      private AsyncDelegateCommand CreateAcceptAsyncDelegateCommand()
      {
         return new AsyncDelegateCommand(async _ =>
         {
            var colorChanged = await HasColorChanged();
            if (colorChanged)
            {
               // The below editor is accepted and awaited before the above editor.
               await _editBelowColor.Accept.ExecuteAsync(null);
               await _editAboveColor.Accept.ExecuteAsync(null);
            }
            this.ForceClose();
         }, _ =>
         {
            // Accept is enabled while either editor has a change to commit.
            return _editBelowColor.Accept.CanExecute(null) ||
                   _editAboveColor.Accept.CanExecute(null);
         });
      }

      private async Task<bool> HasColorChanged()
      {
         // Waits for pending UI changes so that the last edit is counted before both editors are
         // checked again.
         await WaitForUiChanges();
         return _editBelowColor.Accept.CanExecute(null) ||
                _editAboveColor.Accept.CanExecute(null);
      }

      public override string MatchingViewOverride => "EditColorizerStopColorDialogView";
   }
}
