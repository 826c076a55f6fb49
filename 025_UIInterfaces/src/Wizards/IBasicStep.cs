/*
 * A wizard step with prompt and error text, predicates that test whether it can complete and
 * whether it is complete, and an action for when it becomes active.
 */
using System.ComponentModel;

namespace UI.Interfaces.Wizards;

public interface IBasicStep : IWizardStep, INotifyPropertyChanged
{
    bool HasError { get; set; }
    string Prompt { get; set; }
    string ErrorPrompt { get; set; }
    Predicate<IBasicStep> CanStepComplete { get; set; }
    Predicate<IBasicStep> IsStepComplete { get; set; }

    Action OnStepActive { get; set; }
}
