using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection.Services.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
  /// <summary>
  /// Prompts user for items whose points are exported to a file
  /// </summary>
  public class SelectExportPointsItemsStep : SelectionStep
  {
    /// <summary>
    /// Ctor
    /// </summary>
    public SelectExportPointsItemsStep(IFacade facade) : base(facade, () => PromptingStrings.Select_Items_to_Export)
    {
    }

    /// <summary>
    /// Copy Constructor, which also works where you need another instance of this step.
    /// </summary>
    protected override IPromptStep OnMakeCopy()
    {
      return new SelectExportPointsItemsStep(Facade);
    }

    public override bool AllowMultipleSelection => true;
    public override SelectionManager.SelectionModes AllowedSelectionModes { get { return SelectionManager.SelectionModes.Object; } }

    protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors =>
      AmbiguityResolutionBehavior.ProvideConstructionAndOutputsAsOptions
    | AmbiguityResolutionBehavior.ProvidePointGroupAndPointsAsOptions;

    /// <summary>
    /// Basic mode uses the same ambiguity options as advanced mode.
    /// </summary>
    protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AdvancedPromptingBehaviors;

    protected override bool IsSelectable(Toy toy)
    {
      // Toys without a holder have no view model to check and are rejected.
      var holder = toy.GetFirstHolderOfMe();
      if (holder == null) return false;
      var vm = Facade.ViewModelManager.ViewModelForCubby(holder);
      return vm != null && ExportPointsCommand.IsValidChild(vm);
    }

    /// <summary>
    /// Runs an exports toys command for the passed toys
    /// </summary>
    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
    {
      var toys = selectedObjects.Select(s => ((IToyViewModel)s).GetToy()).ToList();

      // The export settings and path are asked for before anything is written; the result is
      // awaited synchronously.
      var (info, filePath) = ExportPointsUserAction.GetExportedPointsInfo(toys, Facade).Result; // get the user info first
      
      // If either the settings or the path is missing, nothing is exported and the folder is not
      // opened.
      if (info == null || filePath == null)
        return null;

      var cmd = new ExportPointsCommand(Facade, filePath, toys, info);
      cmd.Run().Wait();

      SaveFileServiceHelpers.OpenFolderInExplorer(filePath);

      return null;
    }
  }
}
