/*
 * Shows a titled wizard over a sequence of steps, returning a task to await.
 */
namespace UI.Interfaces.Wizards;

public interface IBasicWizard : IDisposable
{
    Task ShowWizard(IEnumerable<IWizardStep> steps, string title);
}
