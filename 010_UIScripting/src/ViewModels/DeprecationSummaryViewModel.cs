/*
 * Backs a dialog summarizing script deprecations. The renamed, replaced and removed counts come
 * straight from the shared deprecation manager, and the details command opens a
 * DeprecationDetailsViewModel over that same manager. Closing clears the manager's deprecations,
 * so details only reflect this summary while the dialog is open. The suppress checkbox is stored
 * inverted in application settings.
 */
using System.Windows.Input;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Scripting.Interfaces.Services;
using UI.Settings;
using UI.Settings.Base;
using static System.IO.Path;

namespace UI.Scripting.ViewModels;

public class DeprecationSummaryViewModel : ViewBoss
{
    private readonly IGarsaliaWindow         _parentWindow;
    private readonly IDeprecationManager _preProcessor;

    public string ImportedModulePath { get; set; } = string.Empty;

    /// <summary>
    /// Stays Cancel unless the OK command runs.
    /// </summary>
    public DialogButton DialogResult { get; set; } = DialogButton.Cancel;

    public DeprecationSummaryViewModel(IGarsaliaWindow parentWindow, IDeprecationManager preProcessor) : base(new WindowParameters(null, true, parentWindow, true, true))
    {
        _parentWindow  = parentWindow;
        _preProcessor = preProcessor;
    }

    /// <summary>
    /// False for any runner other than a MainScriptingViewModel whose EditorWindow is set.
    /// </summary>
    public bool EditorOpen => Injector.GetInstance<IScriptRunner>() is MainScriptingViewModel {EditorWindow: not null};

    public int RenamedDeprecationItemCount => _preProcessor.RenamedCount;
    public int ReplacedDeprecationItemCount => _preProcessor.ReplacedCount;
    public int RemovedDeprecationItemCount => _preProcessor.RemovedCount;

    public string Operation => XamlStrings.Continue;

    public string FilePath { get; set; }
    public bool IsImportedModule { get; set; }

    public new ICommand OnOkClicked => new AsyncDelegateCommand(async _ =>
    {
        DialogResult = DialogButton.OK;
        ForceClose();
    });

    public override bool Closing()
    {
        _preProcessor.ClearDeprecations();
        return base.Closing();
    }

    /// <summary>
    /// The cases differ only in the reason passed; the path prefers ImportedModulePath and falls
    /// back to FilePath when it is null or empty. Any other reason opens nothing.
    /// </summary>
    public ICommand OnDetailsClicked => new AsyncDelegateCommand<DeprecationReason>(async detailType =>
    {
        switch (detailType)
        {
            case DeprecationReason.Rename:
                new DeprecationDetailsViewModel(_parentWindow, DeprecationReason.Rename, _preProcessor, IsImportedModule, string.IsNullOrEmpty(ImportedModulePath) ? FilePath : ImportedModulePath).Show();
                break;
            case DeprecationReason.Replaced:
                new DeprecationDetailsViewModel(_parentWindow, DeprecationReason.Replaced, _preProcessor, IsImportedModule , string.IsNullOrEmpty(ImportedModulePath) ? FilePath : ImportedModulePath).Show();
                break;
            case DeprecationReason.Removed:
                new DeprecationDetailsViewModel(_parentWindow, DeprecationReason.Removed, _preProcessor,IsImportedModule, string.IsNullOrEmpty(ImportedModulePath) ? FilePath : ImportedModulePath).Show();
                break;
        }
    });

    public bool SuppressWarning
    {
        get => !OverwriteSettingsProfile<ApplicationSettings>.Instance.ShowScriptDeprecationWarning; 
        set
        {
            // Writes only on change: with the warning shown, setting true makes !true differ from
            // true, so the stored setting becomes false.
            if (!value == OverwriteSettingsProfile<ApplicationSettings>.Instance.ShowScriptDeprecationWarning)
            {
                return;
            }

            OverwriteSettingsProfile<ApplicationSettings>.Instance.ShowScriptDeprecationWarning = !value;
        }
    }

    /// <summary>
    /// The module name wins over the file name: ImportedModulePath "lib/helpers.txt" gives the
    /// summary text plus " - helpers.txt". With both blank only the summary text remains, or an
    /// empty title if that text is null.
    /// </summary>
    public override string Title => (PropertyStrings.Deprecation_Summary ?? "") +
                                    (!string.IsNullOrWhiteSpace(ImportedModulePath) ? " - " + GetFileName(ImportedModulePath) :
                                        (!string.IsNullOrWhiteSpace(FilePath) ? " - " + GetFileName(FilePath) : ""));
}
