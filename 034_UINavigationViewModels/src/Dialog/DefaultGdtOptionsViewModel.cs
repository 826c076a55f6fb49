/*
 * Hosts a GDT options editor that works directly on the shared GDTSettings profile. Apply only
 * closes the dialog. Cancel asks the editor to revert, runs the base cancel handling, and then
 * force-closes.
 */
using Prism.Commands;
using System.Windows.Input;
using UI.BusinessLogic.ViewModels.Base;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.Navigation.ViewModels.Dialog;

public class DefaultGdtOptionsViewModel : ViewBoss
{
    public DefaultGdtOptionsViewModel() : base(new WindowParameters(null), null, true, true, true)
    {
        Options = new GDTOptionsViewModel(OverwriteSettingsProfile<GDTSettings>.Instance, false);
    }

    protected override void OnDispose()
    {
        // The editor is created and owned here, so it is disposed before the base cleanup runs.
        Options.Dispose();
        base.OnDispose();
    }

    public override void OnUserCanceled()
    {
        Options.OnCancel();
        base.OnUserCanceled();
        ForceClose();
    }

    public GDTOptionsViewModel Options { get; }
    public override string Title => Strings.Defaults;
    public ICommand OnApply => new DelegateCommand(ForceClose);
    public ICommand OnCancel => new DelegateCommand(OnUserCanceled);
}
