/*
 * Sets a drawing item's width and height through its view model and keeps the previous size for
 * Undo. For line annotations, one end point on each axis is moved to follow the size, and Do and
 * Undo use the same helper for this. Both paths then raise the size notification, mark the item
 * dirty and request a sweep.
 */
using System;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands;

public class SetDrawingItemSizeCommand : CommandBase
{
    private double _newWidth;
    private double _oldWidth;
    private double _newHeight;
    private double _oldHeight;
    private readonly DrawingItemBase _drawingItem;

    /// <summary>
    /// Do throws this for a locked item before it changes anything; Undo makes no such check.
    /// </summary>
    public override Exception CanExecuteException => _drawingItem.Locked ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

    public SetDrawingItemSizeCommand(IFacade facade, DrawingItemBase drawingItem, double newWidth, double newHeight) : base(facade)
    {
        _newWidth = newWidth;
        _newHeight = newHeight;
        _drawingItem = drawingItem;
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null)
            throw CanExecuteException;

        DrawingItemBaseToyViewModel VM = (DrawingItemBaseToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_drawingItem);
        // The old size is read from the view model when Do runs, not when the command is built.
        _oldWidth = VM.Width;
        _oldHeight = VM.Height;
        VM.Width = _newWidth;
        VM.Height = _newHeight;

        // Update start/end points for lines;
        UpdateLinePointsIfNeeded(VM, _newWidth, _newHeight);

        VM.OnSizeChanged();
        Building.ComputeEngine.MarkDirty(_drawingItem);

        RequestDirtSweep();
    }

    public override void Undo()
    {
        DrawingItemBaseToyViewModel VM = (DrawingItemBaseToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_drawingItem);
        // Undo passes the old size through the same helper, which moves only the end point that is
        // currently larger on each axis.
        VM.Width = _oldWidth;
        VM.Height = _oldHeight;

        // Update start/end points for lines;
        UpdateLinePointsIfNeeded(VM, _oldWidth, _oldHeight);

        VM.OnSizeChanged();
        Building.ComputeEngine.MarkDirty(_drawingItem);

        RequestDirtSweep();
    }

    private void UpdateLinePointsIfNeeded(DrawingItemBaseToyViewModel drawingItemVm, double width, double height)
    {
        if (drawingItemVm is DrawingAnnotationToyViewModel annotationVM)
        {
            if (annotationVM.AnnotationVm is LineAnnotationViewModel lineVm)
            {
                // On each axis, the end point that lies further along takes the new extent. For
                // example, X1 = 0, X2 = 50 and width 80 gives X2 = 80. When X2 equals X1 or is
                // smaller, X1 is moved instead.
                if (lineVm.X2 > lineVm.X1)
                    lineVm.X2 = width;
                else
                    lineVm.X1 = width;

                if (lineVm.Y2 > lineVm.Y1)
                    lineVm.Y2 = height;
                else
                    lineVm.Y1 = height;
            }
        }
    }

    public override string Description
    {
        get => CommandStrings.Change_Drawing_Item_Size;
        set { }
    }
}
