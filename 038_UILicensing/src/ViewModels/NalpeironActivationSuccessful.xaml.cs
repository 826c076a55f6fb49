/*
 * Final wizard step, shared as one instance; its OK command raises the wizard's close event
 * through AllDone, which closes the activation shell.
 */
using System.Composition;
using System.Windows.Input;
using Prism.Commands;
using UI.Localization;

namespace UI.Licensing.ViewModels
{
    [Shared]
    [Export]
    public class NalpeironActivationSuccessfulViewModel : WizardViewModelBase
    {
        public override string Title => Strings.Activation_Successful;

        protected override Step ThisStep => Step.Successful;

        public ICommand OnOk
        {
            get
            {
                return new DelegateCommand(AllDone);
            }
        }
    }
}
