/*
 * Modal shell window for the activation wizard that switches between three injected step views.
 * Step changes arrive through the static CurrentStepChanged event on the wizard base class, and
 * the shell maps each step to its view. When the wizard returns to the first step, the shell also
 * resets the user-info view model. The wizard's static CloseMe event closes the shell.
 */
using System.Composition;
using DryIoc;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.Licensing.ViewModels
{
    [Export]
    public class NalpeironActivationShellViewModel : ViewBoss
    {
        private bool _appRunning;
        private readonly INalpeironUserInfoView _userInfoView;
        private readonly INalpeironManualActivationView _manualActivationView;
        private readonly INalpeironActivationSuccessfulView _activationSuccessfulView;

        [ImportingConstructor]
        public NalpeironActivationShellViewModel(INalpeironUserInfoView userInfoView,
                                                 INalpeironManualActivationView manualActivationView,
                                                 INalpeironActivationSuccessfulView activationSuccessfulView)
            : base(new WindowParameters(modal: true))
        {
            _activationSuccessfulView = activationSuccessfulView;
            _manualActivationView = manualActivationView;
            _userInfoView = userInfoView;
            WizardViewModelBase.CloseMe += OnCloseMe;
            WizardViewModelBase.CurrentStepChanged += (s, e) =>
            {
                // Steps not listed in this switch leave the current view unchanged.
                switch (WizardViewModelBase.CurrentStep)
                {
                    case Step.UserInfo:
                        IoC.Current.Container.GetInstance<NalpeironUserInfoViewModel>().Reset();
                        CurrentView = _userInfoView;
                        break;
                    case Step.ManualActivation:
                        CurrentView = _manualActivationView;
                        break;
                    case Step.Successful:
                        CurrentView = _activationSuccessfulView;
                        break;
                }
            };
            // Publishing the first step makes every subscribed wizard view model mark only the
            // user-info step visible. The view is also set directly, because CurrentStepChanged
            // fires only when the static step value actually changes.
            Aggregator.GetEvent<ShowWizardStep>().Publish(Step.UserInfo);
            CurrentView = _userInfoView;
        }

        private void OnCloseMe(object sender, System.EventArgs e)
        {
            // Unsubscribing first means a later CloseMe raised by another wizard step does not try
            // to close this shell again.
            WizardViewModelBase.CloseMe -= OnCloseMe;
            ForceClose();
        }

        public bool IsAppRunning
        {
            get => _appRunning;
            set
            {
                // Passes the flag to the shared user-info view model, which uses it to choose its
                // cancel button text.
                Injector.GetInstance<NalpeironUserInfoViewModel>().AppRunning = value;
                _appRunning = value;
            }
        }
        /// <summary>
        /// Uses the title of the current view's view model when the view exposes one, and otherwise
        /// a generic product activation title.
        /// </summary>
        public override string Title => (CurrentView as IViewWithTitle)?.ViewModel?.Title ?? PropertyStrings.Product_Activation;

        public bool Successful => CurrentView == _activationSuccessfulView;

        private object _currentView;
        public object CurrentView
        {
            get => _currentView;
            set
            {
                if (value == _currentView)
                {
                    return;
                }
                _currentView = value;
                RaisePropertyChanged(nameof(CurrentView));
                RaisePropertyChanged(nameof(Title));
            }
        }
    }
}
