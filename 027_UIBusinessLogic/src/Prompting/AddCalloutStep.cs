/*
 * Drives a repeating object-selection prompt that adds a callout for each picked object into a
 * shared callout group node. The step is built with the group holder and a function that yields
 * the target graphics pane. Each selection runs AddCalloutCommand synchronously with that pane's
 * graphic settings and, for mouse clicks, the last mouse point as a placement hint. Confirming
 * with nothing selected cancels the prompt only while the group is still empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting {
  public class AddCalloutStep : SelectionStep {
    /// <summary>
    /// Evaluated on each use, so the pane is looked up when it is needed rather than fixed at
    /// construction.
    /// </summary>
    protected readonly Func<IGraphicsPaneViewModel> _paneVmFunc;
    protected ToyHolder<Node> CalloutGroup { get; }

    public AddCalloutStep(IFacade facade, ToyHolder<Node> calloutGroup, Func<IGraphicsPaneViewModel> paneVmFunc)
      : base(facade, () => PromptingStrings.SelectObjectsToCallOutPrompt) {
      CalloutGroup = calloutGroup;

      _paneVmFunc = paneVmFunc;
    }

    /// <summary>
    /// Copies share the same group holder and pane function, so repeated prompts keep adding to one
    /// group.
    /// </summary>
    protected override IPromptStep OnMakeCopy() {
      return new AddCalloutStep(Facade, CalloutGroup, _paneVmFunc);
    }


    public override IGraphicsPaneViewModel TargetedGraphicsPaneViewModel => _paneVmFunc();


    /// <summary>
    /// When the callout group has no children, the prompt is cancelled and a fresh copy of this
    /// step is returned; once at least one callout exists, null is returned instead.
    /// </summary>
    public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection() {
      if (!CalloutGroup.Toy.Children.Any()) {
        Facade.PromptingManager.CancelPrompt();
        return MakeCopy().Yield();
      }

      return null;

    }

    public override SelectionManager.SelectionModes AllowedSelectionModes =>
      SelectionManager.SelectionModes.Object;


    protected override AmbiguityResolutionBehavior BasicPromptingBehaviors {
      get { return (AmbiguityResolutionBehavior.AssumeConstructions | AmbiguityResolutionBehavior.AssumeOutputMeshFromMeshMaker); }
    }


    protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors {
      get { return (AmbiguityResolutionBehavior.ProvideConstructionAndOutputsAsOptions | AmbiguityResolutionBehavior.ProvideMeshMakerAndMeshAsOptions); }
    }

    protected override bool RepeatAfterSelection => true;

    /// <summary>
    /// Only objects whose view model provides callouts qualify, excluding regional-value callout
    /// and intersector view models; a toy without such a view model gives null from the cast and is
    /// rejected.
    /// </summary>
    protected override bool IsSelectable(Toy toy) {
      var viewModel = Facade.ViewModelManager.ViewModelForToy(toy) as ICalloutProvider;
      if (viewModel != null &&
          !(viewModel is CalloutRegionalValueToyViewModel) &&
          !(viewModel is IntersectorViewModel))
        return true;
      return false;
    }
    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource) {
      var pane = _paneVmFunc();
      // Only a mouse-click selection passes the pane's last mouse point; any other source passes
      // NVector3.Invalid.
      NVector3 pickedPoint = selectionSource == SelectionSource.MouseClick ? pane.LastMousePoint : NVector3.Invalid;

      // The cast requires the first selected object to be a toy view model; any further selected
      // objects are ignored.
      var toy = ((IToyViewModel)selectedObjects[0]).GetToy();

      // Blocks until the command completes, so the group's children include the new callout before
      // this method returns.
      new AddCalloutCommand(Facade, toy.YieldList(), (GraphicSettings)pane.GraphicSettings, pickedPoint, CalloutGroup.Toy).Run().Wait();

      return null;
    }

  }
}
