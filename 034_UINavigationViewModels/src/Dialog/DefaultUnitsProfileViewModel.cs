/*
 * Hosts a units options editor that works directly on the shared application settings profile.
 * Apply only closes the dialog. Both cancel paths go through CancelClose, which reverts the editor
 * before closing.
 */
using Prism.Commands;
using System.Windows.Input;
using UI.BusinessLogic.ViewModels.Base;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.Navigation.ViewModels.Dialog;

public class DefaultUnitsProfileViewModel : ViewBoss
{
    public DefaultUnitsProfileViewModel() : base(new WindowParameters(null), null, true, true, true)
    {
        Options = new UnitsOptionsViewModel(OverwriteSettingsProfile<ApplicationSettings>.Instance, false);
    }

    public override void OnUserCanceled()
    {
        // Reverts and closes before the base cancel handling runs, which is the reverse of the
        // order in DefaultGdtOptionsViewModel.
        CancelClose();
        base.OnUserCanceled();
    }

    public UnitsOptionsViewModel Options { get; }
    public override string Title => Strings.Defaults;
    public ICommand OnApply => new DelegateCommand(ForceClose);
    /// <summary>
    /// This command calls CancelClose directly, so it skips the base OnUserCanceled handling.
    /// </summary>
    public ICommand OnCancel => new DelegateCommand(CancelClose);

    private void CancelClose()
    {
        Options.OnCancel();
        ForceClose();
    }

    protected override void OnDispose()
    {
        // The editor is created and owned here, so it is disposed before the base cleanup runs.
        Options.Dispose();
        base.OnDispose();
    }
}
