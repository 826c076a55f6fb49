/*
 * Dialog for choosing which items of a drawing graphic are visible, with every node of the cloned
 * tree selectable. From construction on, an operation grouper captures all commands run on the
 * facade. Apply accepts them as one named operation, and Cancel hands them back to the grouper's
 * CancelChanges. The graphic is put into edit mode while the dialog lives and taken out again on
 * dispose only if it was not already in edit mode. A refresh of the graphic re-raises its property
 * so bindings update.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Data;
using UI.Interfaces.Reports;
using UI.Localization;
using UI.BusinessLogic.Models;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.ViewModels
{
   public class EditDrawingGraphicsVisibilityViewModel : DrawingTreeSelectBaseViewModel
   {
      public DrawingGraphicalBaseToyViewModel DrawingGraphicalBaseToyVm { get; set; }
      private readonly OperationGrouper _operationGrouper;
      private readonly IDisposable _drawingRefreshedToken;
      public ObservableCollection<object> SelectedItems { get; set; } = new ObservableCollection<object>();
      private bool _graphicItemInitialEditMode;
      public EditDrawingGraphicsVisibilityViewModel(
         IFacade facade, DrawingGraphicalBaseToyViewModel drawingGraphicalBaseToyViewModel)
         : base(facade, drawingGraphicalBaseToyViewModel.RootCubbyVmForFilter) 
      {
         DrawingGraphicalBaseToyVm = drawingGraphicalBaseToyViewModel;
         // Capturing starts here, so visibility edits made anywhere while the dialog is open
         // become part of the grouped operation.
         _operationGrouper = OperationGrouper.CaptureAllCommands(facade);
         _drawingRefreshedToken = DrawingGraphicalBaseToyVm.EventManager.Register(ToyVmEvent.ToyViewModelRefreshed,
              () => RaisePropertyChanged(nameof(DrawingGraphicalBaseToyVm)));
         EnsureGraphicItemIsInEditMode();
      }

      private void EnsureGraphicItemIsInEditMode()
      {
         // Records the prior state before changing it, so RestoreGraphicItemEditModeState can
         // leave a graphic that was already in edit mode as it was.
         _graphicItemInitialEditMode = DrawingGraphicalBaseToyVm.InEditMode;
         if (!DrawingGraphicalBaseToyVm.InEditMode)
         {
            var drawingManager = Injector.GetInstance<IDrawingManager>();
            drawingManager.FindExistingWindow().InterfacedViewModel.EnableEditMode(DrawingGraphicalBaseToyVm);
         }
      }

      private void RestoreGraphicItemEditModeState()
      {
         if (!_graphicItemInitialEditMode)
         {
            var drawingManager = Injector.GetInstance<IDrawingManager>();
            drawingManager.FindExistingWindow().InterfacedViewModel.DisableEditMode();
         }
      }

      protected override void OnDispose()
      {
         RestoreGraphicItemEditModeState();
         // Releases the refresh subscription taken in the constructor.
         _drawingRefreshedToken.Dispose();
         base.OnDispose();
      }

      protected override bool IsSelectable(ToyViewModelWrapper tvm)
      {
         // Every node is selectable, since any item of the graphic can be shown or hidden.
         return true;
      }

      public ICommand Apply => new AsyncDelegateCommand<object>(async _ =>
      {
         await _operationGrouper.Accept(AcceptAction.WrapCommands(PropertyStrings.Edit_Visible_Items));
         ForceClose();
      });

      public ICommand Cancel => new AsyncDelegateCommand(async _ =>
      {
         await CancelChanges();
         ForceClose();
      });

      public override void OnUserCanceled()
      {
         // CancelChanges runs on the thread pool and is not awaited, so the base cancel handling
         // proceeds before the grouper has finished.
         Task.Run(CancelChanges);
         base.OnUserCanceled();
      }

      private async Task CancelChanges()
      {
         await _operationGrouper.CancelChanges();
      }
   }
}
