using System.ComponentModel;

namespace UI.Interfaces.Wizards;

/// <summary>
/// A bindable wizard step with an optional flag and an async completion action that receives the
/// step.
/// </summary>
public interface IWizardStep : INotifyPropertyChanged
{
    Func<IWizardStep, Task> OnCompleteAction { get; set; }
    bool Optional { get; set; }
}
