/*
 * Prompt step that chooses the drawing graphical item to edit, stores it in the shared holder and
 * turns on the window's edit mode for it. On begin it tries, in order, the window's current edit
 * item, a single selected graphical item, then the only graphical item in the drawing. When one is
 * found the step completes without input; otherwise the selection is cleared and the user picks an
 * unlocked graphical object in the drawing's shared graphics pane.
 */
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.Reporting.Wpf.ViewModels;
using DrawingGraphicalBase = GARSALIA.Data.Metrology.Drawings.DrawingGraphicalBase;

namespace UI.Reporting.Wpf.PromptSteps
{
    public class SelectDrawingGraphicsStep : SelectionStep
    {
        private ToyHolder<DrawingGraphicalBase> _graphicsHolder;
        private DrawingWindowViewModel _drawingWindowViewModel;

        public SelectDrawingGraphicsStep(IFacade facade, ToyHolder<DrawingGraphicalBase> graphicsHolder, DrawingWindowViewModel drawingWindowViewModel) : base(facade,
            ()=> PromptingStrings.SelectGraphicsView)
        {
            _graphicsHolder = graphicsHolder;
            _drawingWindowViewModel = drawingWindowViewModel;
        }

        protected override IPromptStep OnMakeCopy()
        {
            // The copy shares the same holder and window view model, so any copy writes its choice
            // into the same holder.
            return new SelectDrawingGraphicsStep(Facade, _graphicsHolder, _drawingWindowViewModel);
        }

        public override IGraphicsPaneViewModel TargetedGraphicsPaneViewModel => _drawingWindowViewModel.DrawingViewModel.SharedGraphicsPaneViewModel;

        public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

        protected override void OnBegin()
        {
            var graphicsToy = (_drawingWindowViewModel.EditItem as DrawingGraphicalBaseToyViewModel)?.Toy;
            if (graphicsToy == null)
            {
                // A selection is used only when exactly one item is selected and it is a graphical
                // view model.
                if (_drawingWindowViewModel.SelectionManager.SelectedItems.Count == 1)
                {
                    var selectedGraphical = _drawingWindowViewModel.SelectionManager.SelectedItems.First() as DrawingGraphicalBaseToyViewModel;
                    if (selectedGraphical != null)
                    {
                        graphicsToy = selectedGraphical.Toy;
                    }
                }

                if (graphicsToy == null)
                {
                    var allGraphics = _drawingWindowViewModel.DrawingViewModel.Toy.GetChildToysOfTypeAndDrillContainers<DrawingGraphicalBase>();
                    // Zero or several graphical items in the drawing, containers included, leave
                    // the choice to the user.
                    if (allGraphics.Count == 1)
                    {
                        graphicsToy = allGraphics.First();
                    }
                }
            }

            if (graphicsToy != null)
            {
                _graphicsHolder.Toy = (DrawingGraphicalBase)graphicsToy;
                // The step is marked as needing no input and completed before edit mode is
                // enabled.
                RequiresInput = false;
                StepComplete(null);
                EnableEditModeForGraphics();
            }
            else
            {
                // The selection is cleared so the user starts picking from an empty selection.
                _drawingWindowViewModel.SelectionManager.ClearSelection();
            }
        }

        protected override bool IsSelectable(GARSALIA.Data.Framework.Toy toy)
        {
            // Locked items and anything that is not graphical cannot be picked.
            return toy is DrawingGraphicalBase && !toy.Locked;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Only the first graphical view model among the selected objects is kept.
            _graphicsHolder.Toy = selectedObjects.OfType<DrawingGraphicalBaseToyViewModel>().Select(dgb => (DrawingGraphicalBase)dgb.Toy).First();
            EnableEditModeForGraphics();
            return null;
        }

        private void EnableEditModeForGraphics()
        {
            // Looks up the held toy's view model through the facade's view model manager and casts
            // it to the graphical view model type.
            var toyVm = (DrawingGraphicalBaseToyViewModel) Facade.ViewModelManager.WaitForToyToBeWrapped(_graphicsHolder.Toy);
            _drawingWindowViewModel.EnableEditMode(toyVm);
        }
    }
}
