/*
 * Moves a drawing item to a given top and left through its view model and keeps the previous
 * position for Undo. Do and Undo each raise the position notification, mark the item dirty in the
 * compute engine and request a sweep.
 */
using System;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands;

public class SetDrawingItemPositionCommand : CommandBase
{
    private double _newTop;
    private double _oldTop;
    private double _newLeft;
    private double _oldLeft;
    private readonly DrawingItemBase _drawingItem;

    /// <summary>
    /// There is no lock check, so a locked item can still be moved; the page resize command runs
    /// this command as a nested step for each item.
    /// </summary>
    public override Exception CanExecuteException => null;

    public SetDrawingItemPositionCommand(IFacade facade, DrawingItemBase drawingItem, double newTop, double newLeft) : base(facade)
    {
        _newTop = newTop;
        _newLeft = newLeft;
        _drawingItem = drawingItem;
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        DrawingItemBaseToyViewModel VM = (DrawingItemBaseToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_drawingItem);

        // The old position is read when Do runs rather than at construction, so Undo returns the
        // item to wherever it was when the command executed.
        _oldTop = VM.Top;
        _oldLeft = VM.Left;

        VM.Top = _newTop;
        VM.Left = _newLeft;
        VM.OnPositionChanged();
        Building.ComputeEngine.MarkDirty(_drawingItem);

        RequestDirtSweep();
    }

    public override void Undo()
    {
        DrawingItemBaseToyViewModel VM = (DrawingItemBaseToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_drawingItem);
        VM.Top = _oldTop;
        VM.Left = _oldLeft;
        VM.OnPositionChanged();
        Building.ComputeEngine.MarkDirty(_drawingItem);

        RequestDirtSweep();
    }

    public override string Description
    {
        get => CommandStrings.Set_Drawing_Item_Position;
        set { }
    }
}
