using System;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// Rescales the page and moves every item so it keeps the same relative position on the page. Do
/// and Undo share one body by swapping the stored page settings with the current ones.
/// </summary>
public class SetDrawingSizeAndOrientationCommand : CommandBase
{
    private readonly DrawingToy _drawingToy;
    private string _pageName;
    private PageOrientation _pageOrientation;
    private double _pageWidth;
    private double _pageHeight;

    public override Exception CanExecuteException => _drawingToy.Locked ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

    public SetDrawingSizeAndOrientationCommand(DrawingToy drawingToy, string pageName, PageOrientation pageOrientation, double width, double height, IFacade facade)
        : base(facade)
    {
        _drawingToy = drawingToy;
        _pageName = pageName;
        _pageOrientation = pageOrientation;
        _pageWidth = width;
        _pageHeight = height;
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null)
            throw CanExecuteException;

        DrawingToyViewModel drawingVm = (DrawingToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_drawingToy);

        double oldWidth = drawingVm.PageWidth;
        double oldHeight = drawingVm.PageHeight;

        // If the size has not changed, undo is turned off and nothing is swapped. An empty step is
        // not recorded.
        if (_pageHeight.IsEqualWithinTolerance(oldHeight) && _pageWidth.IsEqualWithinTolerance(oldWidth))
        {
            CanUndo = false;
            return;
        }

        // - X Ratio is used for diagram width and other horizontal things
        // - Y Ratio is used for diagram height and other vertical things
        double xRatio = _pageWidth / oldWidth;
        // Example: resizing from 200×100 to 300×50 gives xRatio 1.5 and yRatio 0.5.
        double yRatio = _pageHeight / oldHeight;

        // Getting old page properties
        string oldName = drawingVm.PageName;
        // Saved now because UpdatePageSizeAndOrientation replaces them. They become the target of
        // the next Do, which is Undo.
        PageOrientation oldOrientation = drawingVm.PageOrientation;

        // Update Page Size as soon as we can so the nested setDiagramItemCommands can use to calculate and set the the offset position.
        drawingVm.UpdatePageSizeAndOrientation(_pageName, _pageOrientation, _pageWidth, _pageHeight);

        // Update the position of all items as necessary.
        foreach (DrawingItemBaseToyViewModel drawingItem in drawingVm.DrawingItems)
        {
            // Scales the anchor point rather than the top-left corner. The offset is added before
            // scaling and taken away after, so each item's anchor is what keeps its relative
            // position.
            double anchorOffsetX = drawingItem.LeftAnchorOffset();
            double anchorOffsetY = drawingItem.TopAnchorOffset();

            double diagramItemLeft = drawingItem.Left + anchorOffsetX;
            double diagramItemTop = drawingItem.Top + anchorOffsetY;

            // Take item position and move it by the correct percentage (ratio) to move it proportionally around the page 
            double diagramItemNewLeftPos = (diagramItemLeft) * xRatio;
            double diagramItemNewTopPos = (diagramItemTop) * yRatio;

            // Set final x and y position for the items to the new ratio position
            double posX = diagramItemNewLeftPos - anchorOffsetX;
            double posY = diagramItemNewTopPos - anchorOffsetY;

            // The constructor takes top before left, which is why posY is passed ahead of posX.
            SetDrawingItemPositionCommand setItemCommand = new(Facade, drawingItem.Toy, posY, posX);
            DoNestedCommand(setItemCommand, cancelToken);
        }

        // Swaps the fields to the old values, so the next call to Do (from Undo) restores the
        // previous page and scales the items back by the inverse ratios.
        _pageName = oldName;
        _pageOrientation = oldOrientation;
        _pageWidth = oldWidth;
        _pageHeight = oldHeight;
    }

    public override void Undo()
    {
        // The behaviour of this command redo and undo will be always the same. Therefore just call do again to get the desired behaviour
        Do();
    }

    public override string Description
    {
        get => CommandStrings.Update_Document_Settings;
        set { }
    }
}
