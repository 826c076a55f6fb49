using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.Linq;
using UI.Injection.Services.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
  /// <summary>
  /// Prompts user for criteria to export to a csv file
  /// </summary>
  public class SelectExportCriteriaItemsStep : SelectionStep
  {
    /// <summary>
    /// Ctor
    /// </summary>
    public SelectExportCriteriaItemsStep(IFacade facade) : base(facade, () => PromptingStrings.Select_Items_to_Export)
    {
    }

    /// <summary>
    /// Copy Constructor, which also works where you need another instance of this step.
    /// </summary>
    protected override IPromptStep OnMakeCopy()
    {
      return new SelectExportCriteriaItemsStep(Facade);
    }

    public override bool AllowMultipleSelection => true;
    public override SelectionManager.SelectionModes AllowedSelectionModes { get { return SelectionManager.SelectionModes.Object; } }
    protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructions;
    protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructions;

    protected override bool IsSelectable(Toy toy)
    {
      // Selectability follows the export command's own child rule, applied to the toy's view
      // model.
      return ExportCriteriaToCsvFileCommand.IsValidChild(Facade.ViewModelManager.ViewModelForToy(toy));
    }

    /// <summary>
    /// Gets the file path from a save file dialog
    /// </summary>
    private string GetFilePath()
    {
      var dialog = GarsaliaLightVmBase.Injector.GetInstance<ISaveFileService>();
      dialog.DefaultExt = "csv";
      dialog.Filter = "CSV (*.csv)|*.csv";
      dialog.AddExtension = true;
      // The save dialog asks for confirmation before an existing file is replaced.
      dialog.OverwritePrompt = true;
      dialog.PromptTitle = PropertyStrings.ExportToCsv;
      bool? result = dialog.ShowDialog();

      // A cancelled or closed dialog gives null, and the caller then exports nothing.
      if (result != true) return null;

      return dialog.FileName;
    }

    /// <summary>
    /// Runs an exports toys command for the passed toys
    /// </summary>
    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
    {
      var toys = selectedObjects.Select(s => ((IToyViewModel)s).GetToy()).ToList();

      // With no selected toys the dialog is never shown.
      if (toys.Count == 0) return null;

      string filePath = GetFilePath();

      if (filePath == null) return null;

      
      var cmd = new ExportCriteriaToCsvFileCommand(Facade, filePath, toys);
      // The export must finish before the folder is opened, so the file already exists when it is
      // shown.
      cmd.Run().Wait();

      SaveFileServiceHelpers.OpenFolderInExplorer(filePath);

      return null;
    }
  }
}
