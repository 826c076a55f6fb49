/*
 * Extends the callout prompt for drawings: each selected object gets a callout created without
 * graphic settings, which is then positioned on a drawing graphic and added to the drawing. The
 * pane is resolved through the view model of the graphic anchor toy. The static helper projects
 * the callout's 3D anchor into the graphic's view coordinates, derives a clamped relative left and
 * top, and builds the drawing command.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Drawings;
using GARSALIA.Logging;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting {
  public class AddDrawingCalloutStep : AddCalloutStep {
    private readonly ToyHolder<DrawingGraphicalBase> _graphicAnchor;

    public AddDrawingCalloutStep(IFacade facade, 
      ToyHolder<Node> calloutGroup,
      ToyHolder<DrawingGraphicalBase> graphicAnchor)
      : base(facade, calloutGroup, () => ((DrawingGraphicalBaseToyViewModel)facade.ViewModelManager.ViewModelForToy(graphicAnchor.Toy))?.GraphicsPaneViewModel) {
      _graphicAnchor = graphicAnchor;
    }

    protected override IPromptStep OnMakeCopy() {
      return new AddDrawingCalloutStep(Facade, CalloutGroup, _graphicAnchor);
    }

    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource) {
      var toy = ((IToyViewModel)selectedObjects[0]).GetToy();

      // Unlike the base step, the last mouse point is used whatever the selection source.
      var pickedPoint = _paneVmFunc().LastMousePoint;

      var addCalloutCommand = new AddCalloutCommand(Facade, toy.YieldList(), null, pickedPoint, CalloutGroup.Toy);

      addCalloutCommand.Run().Wait();

      // Runs after the first command has completed, so NewToy holds the created callout.
      GetDrawingCalloutcommand(Facade, addCalloutCommand.NewToy, _graphicAnchor.Toy).Run().Wait();


      return null;
    }

    public static ICommandBase GetDrawingCalloutcommand(IFacade facade, CalloutToy calloutToy, DrawingGraphicalBase graphicsToy) {

      // The casts require a callout view model for the callout and a drawing graphic view model
      // for the graphic.
      CalloutToyViewModelBase calloutToyViewModel = (CalloutToyViewModelBase)facade.ViewModelManager.WaitForToyToBeWrapped(calloutToy);
      DrawingGraphicalBaseToyViewModel graphicsToyViewModel = (DrawingGraphicalBaseToyViewModel) facade.ViewModelManager.WaitForToyToBeWrapped(graphicsToy);

      NVector2D relativeAnchor = null;
      var anchorViewModel = graphicsToyViewModel.GraphicsPaneViewModel;

      var anchor = calloutToyViewModel.GetAnchor();

      // A valid anchor is projected from world to window, then into view coordinates of the anchor
      // pane; an invalid anchor falls back to (0, 0).
      if (anchor.IsValid())
        relativeAnchor = ViewHelper.ConvertWindowPosToViewCoordinates(anchorViewModel.GraphicsPane.ConvertWorldToWindow(anchor), anchorViewModel.Width, anchorViewModel.Height);
      else
        relativeAnchor = new NVector2D(0, 0);

      // Example: a non-regional callout anchored at view x 500 in a graphic 1000 wide gets left
      // (500 - 200) / 1000 = 0.3; an anchor at x 100 gives -0.1, clamped to 0.
      var initialRadius = calloutToy is CalloutRegionalValueToy ? 50 : 200;
      calloutToyViewModel.ViewRelativeLeft = ClrExtensions.Clamp((relativeAnchor.x - initialRadius) / graphicsToyViewModel.Width, 0d, 1d);
      calloutToyViewModel.ViewRelativeTop = ClrExtensions.Clamp((relativeAnchor.y - initialRadius) / graphicsToyViewModel.Height, 0d, 1d);
      // The command targets the drawing found above the graphic and the graphic itself.
      return new AddDrawingCalloutsCommand(facade, calloutToy.YieldList(), graphicsToy.FindDrawingAncestor(), graphicsToy);
    }
  }
}
