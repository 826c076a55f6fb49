/*
 * Prompt for a CAD file without units that exposes CAD settings. Continue reports whether the user
 * chose OK, and stays false after Cancel or any other close.
 */
using System.Windows.Input;
using Prism.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels;

public class UnitlessCadPromptViewModel : ViewBoss
{
    public CADSettingsViewModel Settings { get; } = new();

    public UnitlessCadPromptViewModel() : base(new WindowParameters(null, true, null, true, true)) { }

    public override string Title => PropertyStrings.Unitless_CAD;

    public string FileName { get; set; }

    public ICommand OnOk => new DelegateCommand(() => { Continue = true; ForceClose(); });

    public ICommand OnCancel => new DelegateCommand(ForceClose);

    public bool Continue { get; private set; }
}
