/*
 * Aligns a selection of drawing items on a drawing page. Do looks up the view models of the
 * drawing and its items and reads their current positions and sizes. It then works out one target
 * edge or center, taken either from the selection's own extent or from the page's working space,
 * margins and size. It builds one position command per item and runs them together as one nested
 * multi-command. That multi-command is kept in a field, so Undo only has an effect after a Do that
 * found view models to move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Injection;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using CommonCommandStrings = UI.Localization.CommandStrings;
using System.Threading;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// This is a command that allows you to align drawing items based on a few options.
    /// </summary>
    public class AlignDrawingItemsCommand : CommandBase
    {
        /// <summary>
        /// These are the drawing items that will be aligned in the command.
        /// </summary>
        private List<DrawingItemBase> _drawingItems;

        /// <summary>
        /// This is the drawing toy that holds the drawing items to be aligned.
        /// </summary>
        private DrawingToy _drawingToy;

        /// <summary>
        /// This is the alignment type that will be executed.
        /// </summary>
        private AlignmentType _alignmentType;

        /// <summary>
        /// This command will determine whether the alignment completed uses the drawing area or the other drawing items in
        /// the selection.
        /// </summary>
        private bool _alignToItems;

        /// <summary>
        /// Set only by Do, and only when both the drawing and at least one item have view models;
        /// it stays null otherwise, which Undo relies on.
        /// </summary>
        private MultiCommand _finalCommand;

        /// <inheritdoc/>
        public override Exception CanExecuteException
        {
            get
            {
                // A lock on the drawing or on any single selected item blocks the whole alignment.
                if (_drawingToy.Locked || _drawingItems.Any(t => t.Locked))
                {
                    return new CommandFailureException(CommonCommandStrings.CommandPreventedToyLocked);
                }

                return null;
            }
        }

        /// <summary>
        /// Initializes a new instance of the AlignDrawingItemsCommand class.
        /// </summary>
        public AlignDrawingItemsCommand(IFacade facade, DrawingToy toy, List<DrawingItemBase> items, AlignmentType alignType, bool alignToItems)
            : base(facade)
        {
            _drawingToy = toy;
            _drawingItems = items;
            _alignmentType = alignType;
            _alignToItems = alignToItems;
        }

        /// <summary>
        /// Do
        /// </summary>
        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            var drawingVm = this.Facade.ViewModelManager.ViewModelForToy(_drawingToy) as DrawingToyViewModel;
            // Items that have no drawing-item view model are dropped here, so the alignment only
            // moves items that are wrapped.
            var drawingItemsVm = _drawingItems?.Select(d => this.Facade.ViewModelManager.ViewModelForToy(d) as DrawingItemBaseToyViewModel).Where(dvm => dvm != null).ToList();

            // When no item view models remain or the drawing has no view model, Do returns without
            // building a command and _finalCommand stays null.
            if (drawingItemsVm?.Any() == true && drawingVm != null)
            {
                var commands = new List<ICommandBase>();

                // A lone item aligned to the selection would be aligned to itself and not move, so
                // the page is used instead; the field is overwritten, so this also holds for any
                // later Do.
                if (_alignToItems && drawingItemsVm.Count() == 1)
                {
                    _alignToItems = false;
                }

                var thicknessService = IoC.GetInstance<IThicknessService>();
                // The page margin is used only by the Top, Left, Bottom and Right page cases;
                // Middle and Center use the full page height or width.
                var pageMargin = thicknessService.ToThickness(drawingVm.PageMargin);

                switch (_alignmentType)
                {
                    case AlignmentType.Top:
                        double top = 0.0;
                        if (_alignToItems)
                        {
                            // The smallest Top in the selection becomes the shared top edge.
                            top = drawingItemsVm.OrderBy(s => s.Top).FirstOrDefault().Top;
                        }
                        else
                        {
                            top = drawingVm.WorkingSpace.Top + pageMargin.Top;
                        }

                        foreach (var drawingItemVm in drawingItemsVm)
                        {
                            // The position command takes the top value first and the left value
                            // second; each case keeps the coordinate it does not align.
                            commands.Add(new SetDrawingItemPositionCommand(this.Facade, drawingItemVm.Toy, top, drawingItemVm.Left));
                        }
                        break;
                    case AlignmentType.Left:
                        double left = 0.0;
                        if (_alignToItems)
                        {
                            left = drawingItemsVm.OrderBy(s => s.Left).FirstOrDefault().Left;
                        }
                        else
                        {
                            left = drawingVm.WorkingSpace.Left + pageMargin.Left;
                        }
                        foreach (var drawingItemVm in drawingItemsVm)
                        {
                            commands.Add(new SetDrawingItemPositionCommand(this.Facade, drawingItemVm.Toy, drawingItemVm.Top, left));
                        }
                        break;
                    case AlignmentType.Middle:
                        double middle = 0.0;
                        if (_alignToItems)
                        {
                            var topOfTopmostItem = drawingItemsVm.OrderBy(s => s.Top).FirstOrDefault();
                            var bottomOfBottomMostItem = drawingItemsVm.OrderByDescending(s => s.Top + s.Height).FirstOrDefault();
                            // Midpoint of the selection's vertical span; for items at top 10
                            // height 20 and top 50 height 30, the span runs from 10 to 80, so
                            // middle is 45.
                            middle = (topOfTopmostItem.Top + bottomOfBottomMostItem.Top + bottomOfBottomMostItem.Height) / 2.0;
                        }
                        else
                        {
                            // The page middle is the working-space top plus half the page height,
                            // with no margin applied.
                            middle = drawingVm.WorkingSpace.Top + drawingVm.PageHeight / 2.0;
                        }

                        foreach (var drawingItemVm in drawingItemsVm)
                        {
                            // This reduces to middle minus half the height, an absolute new top
                            // that centers the item on middle; with middle 45 and height 20 the
                            // new top is 35.
                            var delta = drawingItemVm.Top + middle - (drawingItemVm.Top + drawingItemVm.Height / 2.0);
                            commands.Add(new SetDrawingItemPositionCommand(this.Facade, drawingItemVm.Toy, delta, drawingItemVm.Left));
                        }
                        break;
                    case AlignmentType.Center:
                        double center = 0.0;
                        if (_alignToItems)
                        {
                            var leftmostItem = drawingItemsVm.OrderBy(s => s.Left).FirstOrDefault();
                            var rightmostItem = drawingItemsVm.OrderByDescending(s => s.Left + s.Width).FirstOrDefault();


                            // Midpoint of the selection's horizontal span, from the leftmost left
                            // edge to the largest right edge.
                            center = (leftmostItem.Left + rightmostItem.Left + rightmostItem.Width) / 2.0;
                        }
                        else
                        {
                            center = drawingVm.WorkingSpace.Left + drawingVm.PageWidth / 2.0;
                        }

                        foreach (var drawingItemVm in drawingItemsVm)
                        {
                            // This reduces to center minus half the width, an absolute new left;
                            // with center 100 and width 40 the new left is 80.
                            var delta = drawingItemVm.Left + center - (drawingItemVm.Left + drawingItemVm.Width / 2.0);
                            commands.Add(new SetDrawingItemPositionCommand(this.Facade, drawingItemVm.Toy, drawingItemVm.Top, delta));
                        }
                        break;
                    case AlignmentType.Bottom:
                        double bottom = 0.0;
                        if (_alignToItems)
                        {
                            var bottomMostItem = drawingItemsVm.OrderByDescending(s => s.Top + s.Height).FirstOrDefault();
                            // The lowest bottom edge in the selection, found by top plus height.
                            bottom = bottomMostItem.Top + bottomMostItem.Height;
                        }
                        else
                        {
                            bottom = drawingVm.WorkingSpace.Top + drawingVm.PageHeight - pageMargin.Bottom;
                        }
                        foreach (var drawingItemVm in drawingItemsVm)
                        {
                            // The new top places the item's bottom edge on the target; with bottom
                            // 80 and height 30 the new top is 50.
                            var moveTo = bottom - drawingItemVm.Height;
                            commands.Add(new SetDrawingItemPositionCommand(this.Facade, drawingItemVm.Toy, moveTo, drawingItemVm.Left));
                        }
                        break;

                    case AlignmentType.Right:
                        double right = 0.0;
                        if (_alignToItems)
                        {
                            var rightMostItem = drawingItemsVm.OrderByDescending(s => s.Left + s.Width).FirstOrDefault();
                            right = rightMostItem.Left + rightMostItem.Width;
                        }
                        else
                        {
                            // The right page edge is the working-space left plus the page width,
                            // less the right margin.
                            right = drawingVm.WorkingSpace.Left + drawingVm.PageWidth - pageMargin.Right;
                        }

                        foreach (var drawingItemVm in drawingItemsVm)
                        {
                            // The new left places the item's right edge on the target line.
                            var moveTo = right - drawingItemVm.Width;
                            commands.Add(new SetDrawingItemPositionCommand(this.Facade, drawingItemVm.Toy, drawingItemVm.Top, moveTo));
                        }
                        break;
                }

                // All position commands are grouped under one description, so the alignment is
                // done and undone as a single step.
                this._finalCommand = MultiCommand.CreateForUnexecutedCommands(commands, CommonCommandStrings.Align_Drawing_Items);

                this.DoNestedCommand(this._finalCommand, cancelToken);
            }
        }

        /// <summary>
        /// Undos this instance.
        /// </summary>
        public override void Undo()
        {
            // When Do moved nothing, there is no multi-command and Undo does nothing.
            this._finalCommand?.Undo();
        }

        /// <summary>
        /// Parameter to identify command in logger
        /// </summary>
        public override string Description
        {
            get { return CommonCommandStrings.Align_Drawing_Items; }
            set { }
        }
    }
}
