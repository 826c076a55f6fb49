/*
 * Records a drag that the view model has already applied to a drawing item, so that the drag can
 * be undone and redone. Do copies the item's current values and its Old* values into paired
 * fields, adding the line end points for line annotations, and then only raises change
 * notifications. Undo writes the old set back and Redo writes the new set, and each then marks the
 * item dirty and requests a sweep. Do must run before Undo or Redo because it fills every field
 * they use.
 */
using System;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands;

public class SetDrawingItemPositionAndSizeAfterDragCommand : CommandBase
{
    private double _newTop;
    private double _oldTop;
    private double _newLeft;
    private double _oldLeft;
    private double _newWidth;
    private double _oldWidth;
    private double _newHeight;
    private double _oldHeight;
    private double _newAngle;
    private double _oldAngle;
    /// <summary>
    /// Line end points are filled only when the item is a line annotation and read back only under
    /// the same type test, so for other items they stay zero and unused.
    /// </summary>
    private double _newX1;
    private double _oldX1;
    private double _newY1;
    private double _oldY1;
    private double _newX2;
    private double _oldX2;
    private double _newY2;
    private double _oldY2;
    private readonly DrawingItemBase _drawingItem;

    /// <summary>
    /// Both flags are set once in Do by tolerance comparisons, and Undo and Redo reuse them
    /// unchanged, because reverting a drag touches the same properties.
    /// </summary>
    private bool _sizeChanged;
    private bool _positionChanged;

    /// <summary>
    /// For a locked item, Do throws this before it reads anything.
    /// </summary>
    public override Exception CanExecuteException => _drawingItem.Locked ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

    public SetDrawingItemPositionAndSizeAfterDragCommand(UI.Interfaces.Data.IFacade facade, DrawingItemBase item)
        : base(facade)
    {
        _drawingItem = item;
    }
    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null)
            throw CanExecuteException;

        // The drag has already changed the view model, so its current values are the new state and
        // its Old* values are the state from before the drag.
        DrawingItemBaseToyViewModel VM = (DrawingItemBaseToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_drawingItem);
        _newTop = VM.Top;
        _newLeft = VM.Left;
        _newWidth = VM.Width;
        _newHeight = VM.Height;
        _newAngle = VM.Angle;

        _oldTop = VM.OldTop;
        _oldLeft = VM.OldLeft;
        _oldWidth = VM.OldWidth;
        _oldHeight = VM.OldHeight;
        _oldAngle = VM.OldAngle;

        // A difference that falls within the tolerance counts as no change, so it leaves the flag
        // false and skips the matching notification.
        _sizeChanged = !_newWidth.IsEqualWithinTolerance(_oldWidth) || !_newHeight.IsEqualWithinTolerance(_oldHeight);
        _positionChanged = !_newTop.IsEqualWithinTolerance(_oldTop) || !_newLeft.IsEqualWithinTolerance(_oldLeft);

        if (VM is DrawingAnnotationToyViewModel { AnnotationVm: LineAnnotationViewModel lineAnnotationViewModel })
        {
            _newX1 = lineAnnotationViewModel.X1;
            _newY1 = lineAnnotationViewModel.Y1;
            _newX2 = lineAnnotationViewModel.X2;
            _newY2 = lineAnnotationViewModel.Y2;

            _oldX1 = lineAnnotationViewModel.OldX1;
            _oldY1 = lineAnnotationViewModel.OldY1;
            _oldX2 = lineAnnotationViewModel.OldX2;
            _oldY2 = lineAnnotationViewModel.OldY2;
        }

        // Do sets no values and does not mark the item dirty; it only raises the notifications for
        // what the drag changed.
        NotifyPositionAndSizeChanges(VM);
    }

    public override void Undo()
    {
        DrawingItemBaseToyViewModel VM = (DrawingItemBaseToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_drawingItem);
        // Angle is restored but has no flag of its own, so a rotation alone raises no
        // notification.
        VM.Top = _oldTop;
        VM.Left = _oldLeft;
        VM.Width = _oldWidth;
        VM.Height = _oldHeight;
        VM.Angle = _oldAngle;

        if (VM is DrawingAnnotationToyViewModel { AnnotationVm: LineAnnotationViewModel lineAnnotationViewModel })
        {
            lineAnnotationViewModel.X1 = _oldX1;
            lineAnnotationViewModel.Y1 = _oldY1;
            lineAnnotationViewModel.X2 = _oldX2;
            lineAnnotationViewModel.Y2 = _oldY2;
        }

        NotifyPositionAndSizeChanges(VM);
        // Marking the item dirty and requesting a sweep happens only here and in Redo, after
        // values are written back.
        Building.ComputeEngine.MarkDirty(_drawingItem);
        RequestDirtSweep();
    }
    public override void Redo()
    {
        DrawingItemBaseToyViewModel VM = (DrawingItemBaseToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_drawingItem);
        VM.Top = _newTop;
        VM.Left = _newLeft;
        VM.Width = _newWidth;
        VM.Height = _newHeight;
        VM.Angle = _newAngle;

        if (VM is DrawingAnnotationToyViewModel { AnnotationVm: LineAnnotationViewModel lineAnnotationViewModel })
        {
            lineAnnotationViewModel.X1 = _newX1;
            lineAnnotationViewModel.Y1 = _newY1;
            lineAnnotationViewModel.X2 = _newX2;
            lineAnnotationViewModel.Y2 = _newY2;
        }

        NotifyPositionAndSizeChanges(VM);
        Building.ComputeEngine.MarkDirty(_drawingItem);
        RequestDirtSweep();
    }

    /// <summary>
    /// Position and size are notified independently, so a drag that both moved and resized the item
    /// raises both, position first.
    /// </summary>
    private void NotifyPositionAndSizeChanges(DrawingItemBaseToyViewModel drawingItemVm)
    {
        if (_positionChanged)
            drawingItemVm.OnPositionChanged();

        if (_sizeChanged)
            drawingItemVm.OnSizeChanged();
    }

    public override string Description
    {
        get => CommandStrings.Drawing_Item_Position;
        set { }
    }
}
