/*
 * Modal window that shows a given manual deactivation code next to the deactivation URL from the
 * license wrapper, with a cancel command that only closes the window.
 */
using System.Windows.Input;
using Prism.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.Licensing.ViewModels
{
    public class NalpeironManualDeactivationViewModel : ViewBoss
    {

        public NalpeironManualDeactivationViewModel(string code)
            : base(new WindowParameters(modal: true))
        {
            DeactivationCode = code;
        }

        public override string Title => Strings.License_Deactivation;

        public string DeactivationURL => GARSALIA.Licensing.NalpeironLicenseWrapper.DeactivationURL;
        public string DeactivationCode { get; }

        public ICommand OnCancel
        {
            get
            {
                return new DelegateCommand(ForceClose);
            }
        }
    }
}
