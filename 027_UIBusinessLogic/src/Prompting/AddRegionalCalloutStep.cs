/*
 * Drives a repeating component-selection prompt that places a regional callout at a picked point
 * on a cloud, mesh or vector group. Mouse clicks are set to return individual cloud points and the
 * closest mesh vertex, and only toys that can hold regional values accept component selection.
 * Each selection becomes an AddRegionalCalloutCommand with the point, the pane's graphic settings
 * and the optional callout group, run synchronously.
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
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting {
  public class AddRegionalCalloutStep : SelectionStep {
    /// <summary>
    /// Settable and may be null; the command then receives a null group through CalloutGroup?.Toy.
    /// </summary>
    public ToyHolder<Node> CalloutGroup { get; set; }

    private readonly Func<IGraphicsPaneViewModel> _paneVmFunc;

    public AddRegionalCalloutStep(IFacade facade, Func<IGraphicsPaneViewModel> paneVmFunc, ToyHolder<Node> calloutGroup )
      : base(facade, () => PromptingStrings.CreateRegionalCalloutPrompt) {
      _paneVmFunc = paneVmFunc;
      CalloutGroup = calloutGroup;
    }

    protected override IPromptStep OnMakeCopy() {
      return new AddRegionalCalloutStep(Facade, _paneVmFunc, CalloutGroup);
    }

    public override IGraphicsPaneViewModel TargetedGraphicsPaneViewModel => _paneVmFunc();

    public override SelectionManager.SelectionModes AllowedSelectionModes =>
      SelectionManager.SelectionModes.CloudComponent | SelectionManager.SelectionModes.VectorComponent |
      SelectionManager.SelectionModes.MeshComponent;

    public override SelectionModeFeatures MouseClickSelectionFeatures {
      get {
        // Starts from the base features and switches on two options; the rest keep the base
        // values.
        var vals = base.MouseClickSelectionFeatures;
        vals.CloudSelectionReturnIndividualPoints = true;
        vals.MeshGetClosestVertex = true;
        return vals;
      }
    }

    public override bool IsToyValidForComponentSelection(Toy toy) {
      // Toys that do not implement IRegionalValues are rejected through the null fallback.
      return (toy as IRegionalValues)?.CanHaveRegionalValues() ?? false;
    }

    /// <summary>
    /// Component selections of all three kinds are accepted here without further checks.
    /// </summary>
    protected override bool IsSelectable(CloudSelection cloudSelection) {
      return true;
    }

    protected override bool IsSelectable(MeshSelection meshSelection) {
      return true;
    }

    protected override bool IsSelectable(VectorSelection vectorSelection) {
      return true;
    }

    protected override bool RepeatAfterSelection => true;

    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource) {
      // A null command, from an unsupported selection or an invalid cloud point, is skipped by the
      // null-conditional call.
      GetCalloutCommand(selectedObjects[0])?.Run().Wait();
      return null;
    }


    /// <summary>
    /// Returns null for selections of none of the three kinds and for cloud picks without a valid
    /// point. With forDrawing true no graphic settings are passed and the pane function is not
    /// called.
    /// </summary>
    protected AddRegionalCalloutCommand GetCalloutCommand(object selectedObject, bool forDrawing = false) {
      MetrologyBuildingToy toy;
      NVector3 selectedPoint;
      int measIndex;
      var cloudSel = selectedObject as CloudSelection;
      if (cloudSel != null) {
        toy = cloudSel.Cloud;
        selectedPoint = cloudSel.SelectedPoint;
        // Only cloud points are validated; mesh points are passed on as given.
        if (!selectedPoint.IsValid())
          return null;
      } else {
        var meshSel = selectedObject as MeshSelection;
        if (meshSel != null) {
          toy = meshSel.MeshToy;
          selectedPoint = meshSel.SelectedPoint;
        } else {
          var vecSel = selectedObject as VectorSelection;
          if (vecSel != null) {
            toy = vecSel.VectorToy;
            // Uses the origin of the first selected vector; First throws when no index is
            // selected, and the cast requires the toy to be a VectorGroupToy.
            measIndex = vecSel.SelectedIndices.First();
            selectedPoint = ((VectorGroupToy)toy).Vectors[measIndex].Origin;
          }
          else
            return null;
        }
      }
      return new AddRegionalCalloutCommand(Facade, toy.YieldList(), selectedPoint.YieldList(), forDrawing ? null : (GraphicSettings)_paneVmFunc().GraphicSettings, CalloutGroup?.Toy);
    }
  }
}
