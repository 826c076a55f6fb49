/*
 * Offline activation step of the wizard. GenerateCertificate asks the license wrapper for an
 * activation request certificate built from the user license data, then copies the activation URL
 * and certificate to the clipboard. The user pastes the reply into ActivationResponse, which is
 * required and drives validation. The activate command applies the reply and initializes the
 * license service, moving the wizard to the success step, and shows any exception in the alert
 * properties.
 */
using System;
using System.Composition;
using System.ComponentModel.DataAnnotations;
using System.Windows.Input;
using GARSALIA.Licensing;
using GARSALIA.Logging;
using Prism.Commands;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Injection;

namespace UI.Licensing.ViewModels
{
    [Export]
    public class NalpeironManualActivationViewModel : WizardViewModelBase
    {
        private readonly NalpeironLicenseWrapper _license;
        private readonly GARSALIA.Core.Interfaces.IGarsaliaUserLicenseData _userData;
        private DelegateCommand _onActivate;

        [ImportingConstructor]
        public NalpeironManualActivationViewModel(GARSALIA.Core.Interfaces.IGarsaliaLicensing manager, GARSALIA.Core.Interfaces.IGarsaliaUserLicenseData user)
        {
            // The cast expects the injected licensing service to be the wrapper type; any other
            // implementation throws InvalidCastException during construction.
            _license = (NalpeironLicenseWrapper)manager;
            _userData = user;
        }

        [Required(ErrorMessage="Activation response must be provided.")]
        public string ActivationResponse
        {
            get => _activationResponse;
            set
            {
                // Null is ignored, so the value cannot be reset to null once set. Other values are
                // trimmed before storing; for example, "  ABC \n" is stored as "ABC".
                if (value == null || value == _activationResponse)
                {
                    return;
                }
                _activationResponse = value.Trim();
                RaisePropChangedSpecial(nameof(ActivationResponse));
            }
        }

        public override string Title => PropertyStrings.Manual_License_Activation;

        public string ActivationRequestCertificate { get; private set; }

        public void GenerateCertificate()
        {
            ActivationRequestCertificate = _license.GenerateOfflineLicenseActivationCertificate(_userData);
            // The clipboard is left untouched when no certificate was produced, but the change
            // notification is still raised so the view shows the null value.
            if (ActivationRequestCertificate != null)
            {
                IoC.GetInstance<IClipboardService>().SetTextAsUnicode(NalpeironLicenseWrapper.ActivationURL + Environment.NewLine + ActivationRequestCertificate);
            }
            RaisePropChangedSpecial(nameof(ActivationRequestCertificate));
        }

        protected override Step ThisStep => Step.ManualActivation;

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ManualActivationViewModel");

        private string _activationResponse;
        private string _alertTitle;
        private string _alertMessage;

        public string AlertTitle
        {
            get => _alertTitle;
            set
            {
                if (value == _alertTitle)
                {
                    return;
                }
                _alertTitle = value;
                RaisePropChangedSpecial(nameof(AlertTitle));
            }
        }

        public string AlertMessage
        {
            get => _alertMessage;
            set
            {
                if (value == _alertMessage)
                {
                    return;
                }
                _alertMessage = value;
                RaisePropChangedSpecial(nameof(AlertMessage));
            }
        }

        #region Commands
        public string ActivationURL => NalpeironLicenseWrapper.ActivationURL;

        public ICommand OnBack
        {
            get
            {
                // Going back publishes the first step through the aggregator, so each wizard view
                // model updates its visibility as well as the static current step.
                return new DelegateCommand(() => Aggregator.GetEvent<ShowWizardStep>().Publish(Step.UserInfo));
            }
        }
        public ICommand OnActivate
        {
            get
            {
                // The command is cached so that OnIsValidChanged can refresh the can-execute state
                // of this same instance.
                if (_onActivate == null)
                {
                    _onActivate = new DelegateCommand(async () =>
                                                      {
                                                          try
                                                          {
                                                              // Both calls must succeed for the wizard to advance;
                                                              // if either returns false without throwing, the step
                                                              // stays as it is and no alert is shown.
                                                              bool success = _license.ActivateOfflineCertificate(_userData.SerialNumber, ActivationResponse);
                                                              if (success)
                                                              {
                                                                  success = _license.InitializeService(_userData.CurrentBuildDate);
                                                                  if (success)
                                                                  {
                                                                      // Setting the static step raises CurrentStepChanged,
                                                                      // which makes the shell show the success view.
                                                                      CurrentStep = Step.Successful;
                                                                  }
                                                              }
                                                          }
                                                          catch (Exception ex)
                                                          {
                                                              logger.Error("Unable to verify offline license", ex);
                                                              AlertTitle = PropertyStrings.Unable_to_verify_offline_license;
                                                              AlertMessage = ex.Message;
                                                          }
                                                      }, () => IsValid);
                }
                return _onActivate;
            }
        }

        public ICommand OnCancel
        {
            get
            {
                return new DelegateCommand(AllDone);
            }
        }
        #endregion

        #region Overrides

        protected override void OnIsValidChanged()
        {
            base.OnIsValidChanged();
            // Re-evaluates the activate button whenever validity changes; the field is still null
            // until the command is first read.
            _onActivate?.RaiseCanExecuteChangedOnUi();
        }
        #endregion
    }
}
