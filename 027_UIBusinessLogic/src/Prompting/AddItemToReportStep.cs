/*
 * Runs a repeating object-selection prompt that adds each picked toy to a report section. Both the
 * section and an optional report-creation command are supplied as functions and evaluated on each
 * use, so the step follows whatever they currently return. A toy is selectable only when
 * AddReportItemCommand finds something reportable in it for the section's owning report. After
 * adding, the toy's holder is also recorded on the creation command when one is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting {
  public class AddItemToReportStep : SelectionStep {

    readonly Func<ReportSectionToy> _reportSectionToy;
    /// <summary>
    /// May be null or return null; OnSelected uses null-conditional calls, so that bookkeeping is
    /// then skipped.
    /// </summary>
    readonly Func<CommandWithToyResult<ReportToy>> _createReportCmd;

    public AddItemToReportStep(IFacade facade, Func<CommandWithToyResult<ReportToy>> createReportCmd, Func<ReportSectionToy> reportSectionToy ) : base(facade, () => PromptingStrings.Select_Items_to_Add) {
      _reportSectionToy = reportSectionToy;
      _createReportCmd = createReportCmd;
    }
    protected override IPromptStep OnMakeCopy() {
      return new AddItemToReportStep(Facade, _createReportCmd, _reportSectionToy);
    }

    public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

    protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => (AmbiguityResolutionBehavior.AssumeConstructions | AmbiguityResolutionBehavior.AssumePointGroup | AmbiguityResolutionBehavior.AssumeOutputMeshFromMeshMaker);
    protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => (AmbiguityResolutionBehavior.ProvideConstructionAndOutputsAsOptions | AmbiguityResolutionBehavior.ProvidePointGroupAndPointsAsOptions | AmbiguityResolutionBehavior.ProvideMeshMakerAndMeshAsOptions);

    protected override bool RepeatAfterSelection => true;
    protected override bool IsSelectable(Toy toy) {
      // Finds the first ReportToy on the path from the section to the root and asks whether any
      // reportable toys come from this single toy.
      return AddReportItemCommand.GetReportableToys(toy.Yield(), Facade, _reportSectionToy().GetFirstInstanceOfTypeInFirstPathToRoot<ReportToy>()).Any();
    }

    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource) {
      var reportSection = _reportSectionToy();
        // Only the first selected object is added per selection.
        Toy toyToAdd = ((IToyViewModel)selectedObjects[0]).GetToy();
        new AddReportItemCommand(Facade, reportSection, toyToAdd.Yield()).Run().Wait();
        ((CreateReportCommand)_createReportCmd?.Invoke())?.CubbiesToReport.Add(toyToAdd.GetFirstHolderOfMe());

      return null;
    }
  }
}
