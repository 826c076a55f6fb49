/*
 * Shows or hides color bars for a set of colorizers as one undoable step. The constructor keeps
 * only colorizers whose output has a color-bar visibility different from the target. Do applies
 * the target through the overlay, which returns the items gained and lost. If either list is
 * non-empty, Do runs nested commands that add and remove colorbars on the overlay's drawing. Undo
 * and Redo replay those nested commands through a helper and reapply the overlay state, in
 * opposite orders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Interfaces;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Data.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class ToggleShowColorbarCommand : CommandBase
    {
        /// <summary>
        /// The target visibility: true shows the color bars and false hides them.
        /// </summary>
        private readonly bool _colorBarVisible;
        /// <summary>
        /// Filled only in the constructor. For example, with three colorizers, one of which already
        /// matches a target of true, two are stored; colorizers with no colorizable output are
        /// skipped.
        /// </summary>
        private readonly List<IWorkingColorizerSettingsViewModel> _changedColorizers;
        private readonly IColorBarOverlay _overlay;

        /// <summary>
        /// Created on the first Undo from the nested commands that Do recorded, then reused by
        /// Redo.
        /// </summary>
        private NestedCommandsUndoRedoHelper _nestedCommandsUndoRedoHelper;
        /// <summary>
        /// Set by Do to true only when the overlay reports an added or removed item. It is exposed
        /// as Undoable.
        /// </summary>
        private bool canUndo;

        public ToggleShowColorbarCommand(IFacade facade, List<IWorkingColorizerSettingsViewModel> colorizers, bool colorBarVisible, IColorBarOverlay overlay) : base(facade)
        {
            _changedColorizers = new List<IWorkingColorizerSettingsViewModel>();
            foreach (IWorkingColorizerSettingsViewModel colorizer in colorizers)
            {
                IHaveColorizableData colorizableOutput = colorizer.GetColorizableOutput();
                if (colorizableOutput != null)
                {
                    if (overlay.IsColorBarVisible(colorizableOutput) != colorBarVisible)
                    {
                        _changedColorizers.Add(colorizer);
                    }
                }
            }

            this._colorBarVisible = colorBarVisible;
            this._overlay = overlay;
        }

        /// <summary>
        /// Get-only and not set in the constructor, so it is null.
        /// </summary>
        public override Exception CanExecuteException { get; }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            (List<IHaveColorizableData> itemsAdded, List<IHaveColorizableData> itemsRemoved) = _overlay.SetColorBarVis(_changedColorizers, _colorBarVisible);
            // When the overlay reports no change, the command is not undoable and no drawing
            // commands run.
            canUndo = itemsAdded.Any() || itemsRemoved.Any();
            
            if(canUndo)
            {
                UpdateDrawingItems(itemsAdded, itemsRemoved, cancelToken);
            }
        }

        public override void Undo()
        {
            // The helper wraps _nestedCommands and passes RequestDirtSweep as its callback.
            _nestedCommandsUndoRedoHelper ??= new NestedCommandsUndoRedoHelper(_nestedCommands, RequestDirtSweep);
            _nestedCommandsUndoRedoHelper.Undo();
            _overlay.SetColorBarVis(_changedColorizers, !_colorBarVisible); // make sure all colorizable items are consistent, some items outside this drawing may have changed when redone/undone.
        }

        public override void Redo()
        {
            // Overlay state is reapplied before the nested commands are redone, the reverse of the
            // order in Undo.
            _overlay.SetColorBarVis(_changedColorizers, _colorBarVisible);
            _nestedCommandsUndoRedoHelper.Redo();
        }

        private void UpdateDrawingItems(List<IHaveColorizableData> itemsAdded, List<IHaveColorizableData> itemsRemoved, CancellationToken cancelToken)
        {
            // Without a drawing item only the overlay state changes, and no nested commands are
            // recorded.
            if (_overlay.DrawingGraphicsItem == null)
            {
                return;
            }

            // The cast assumes the drawing's view model is a DrawingGraphicalBaseToyViewModel.
            var drawingBaseViewModel = (DrawingGraphicalBaseToyViewModel)Facade.ViewModelManager.ViewModelForToy(_overlay.DrawingGraphicsItem);
            // Each command runs only if the view model returns one, and the add always runs before
            // the remove.
            ICommandBase add = drawingBaseViewModel.GetAddDrawingColorbarCommand(itemsAdded);
            if (add != null)
            {
                DoNestedCommand(add, cancelToken);
            }
            ICommandBase remove = drawingBaseViewModel.GetRemoveDrawingColorbarCommand(itemsRemoved);
            if (remove != null)
            {
                DoNestedCommand(remove, cancelToken);
            }
        }

        protected override bool Undoable => canUndo;

        public override string Description
        {
            get
            {
                if (_colorBarVisible)
                {
                    return Strings.ShowColorbar;
                }

                return Strings.HideColorbar;
            }

            set
            {
                // ignore, always from resources
            }
        }
    }
}
