/*
 * Online activation step of the wizard, shared as one instance. Its form data lives in the
 * injected license data, cast to the online type. The activate command checks that all five fields
 * are filled, then starts the license service on a thread-pool task. Success moves the static
 * wizard step to the success view, while failures become alert title and message text, with
 * separate wording for expired licenses and missing internet. Checking marks the background
 * attempt, and AppRunning, which the shell sets, switches the cancel button text.
 */
using System;
using System.Composition;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using System.Windows.Input;
using GARSALIA.Licensing;
using GARSALIA.Logging;
using Prism.Commands;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Base;
using UI.Localization;
using UI.Interfaces.Managers;

namespace UI.Licensing.ViewModels
{
    [Export]
    [Shared]
    public class NalpeironUserInfoViewModel : WizardViewModelBase
    {
        private readonly ILicensingManager _licenseManager;

        [ImportingConstructor]
        public NalpeironUserInfoViewModel(ILicensingManager manager, GARSALIA.Core.Interfaces.IGarsaliaUserLicenseData license)
        {
            _licenseManager = manager;
            // A different license data type yields null here, and the activate command would then
            // throw NullReferenceException on its first field check.
            LicenseData = license as NalpeironUserLicenseData;
        }

        #region Backing Fields

        private bool _noInternet;
        private DelegateCommand _onActivate;

        #endregion

        public NalpeironUserLicenseData LicenseData { get; }
        public bool NoInternet
        {
            get => _noInternet;
            set
            {
                if (value == _noInternet)
                {
                    return;
                }
                _noInternet = value;
                RaisePropChangedSpecial(nameof(NoInternet));
            }
        }

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("UserInfoViewModel");

        public bool Activated { get; set; }
        public ICommand OnActivate {
            get
            {
                if (_onActivate == null)
                {
                    _onActivate = new DelegateCommand(() =>
                                                      {
                                                          // Whitespace-only input counts as empty. Any missing
                                                          // field stops the attempt and sets only the alert
                                                          // title, leaving an earlier alert message in place.
                                                          if (string.IsNullOrWhiteSpace(LicenseData.SerialNumber) ||
                                                              string.IsNullOrWhiteSpace(LicenseData.Company) ||
                                                              string.IsNullOrWhiteSpace(LicenseData.Email) ||
                                                              string.IsNullOrWhiteSpace(LicenseData.FullName) ||
                                                              string.IsNullOrWhiteSpace(LicenseData.Phone))
                                                          {
                                                              AlertTitle = PropertyStrings.All_fields_are_required_;
                                                              return;
                                                          }

                                                          // Clears alerts from a previous attempt first, so
                                                          // stale text does not carry over into this result.
                                                          Reset();
                                                          Checking = true;
                                                          // The task is not awaited: the command returns at
                                                          // once, and results reach the UI through the
                                                          // property setters called on the worker thread.
                                                          Task.Run(() =>
                                                                   {
                                                                       try
                                                                       {
                                                                           if (_licenseManager.InitializeLicenseService())
                                                                           {
                                                                               CurrentStep = Step.Successful;
                                                                               // Activated is a plain auto-property and raises no
                                                                               // change notification.
                                                                               Activated = true;
                                                                           }
                                                                           else
                                                                           {
                                                                               // The service refused without an exception.
                                                                               AlertTitle = PropertyStrings.Cannot_Activate_License;
                                                                           }
                                                                       }
                                                                       catch (GarsaliaLicenseException nlx)
                                                                       {
                                                                           // Reset runs before the failure details are set, so
                                                                           // AlertTitle is empty when
                                                                           // SetInfoOnLicenseActivationFailure checks it. The
                                                                           // converted message therefore becomes the title
                                                                           // unless an expiry case sets one first.
                                                                           Reset();
                                                                           var msg = SA.AppLicenseManager.GetMessageFromLicenseException(nlx);
                                                                           SetInfoOnLicenseActivationFailure(nlx, msg);
                                                                       }
                                                                       catch (Exception ex)
                                                                       {
                                                                           Reset();
                                                                           logger.Error("License activation failed for new user", ex);
                                                                           AlertTitle = PropertyStrings.Cannot_Activate_License;
                                                                       }
                                                                       finally
                                                                       {
                                                                           // Runs on every path, so the busy flag is cleared
                                                                           // whether activation succeeded, was refused or
                                                                           // threw.
                                                                           Checking = false;
                                                                       }
                                                                   });
                                                      });
                }
                return _onActivate;
            }
        }

        /// <summary>
        /// Chooses alert text from the exact exception type, compared with == so subclasses do not
        /// match. A maintenance, lease or subscription exception gives an expired-license title
        /// with msg as the message. Any other type with an empty title gets msg as the title. An
        /// internet exception then overrides both alerts and sets NoInternet, which every other
        /// type, including a null exception, resets to false.
        /// </summary>
        public void SetInfoOnLicenseActivationFailure(Exception licenseException, string msg)
        {
            var exType = licenseException?.GetType();
            if (typeof(GarsaliaLicenseMaintenanceException) == exType ||
                typeof(GarsaliaLicenseLeaseException) == exType ||
                typeof (GarsaliaLicenseSubscriptionException) == exType)
            {
                AlertTitle = UI.Localization.Strings.Expired_License;
                AlertMessage = msg;
            }
            if (string.IsNullOrWhiteSpace(AlertTitle))
            {
                AlertTitle = msg;
            }

            NoInternet = typeof(GarsaliaLicenseInternetException) == exType;
            if (NoInternet)
            {
                AlertTitle = PropertyStrings.Cannot_Activate_License;
                AlertMessage = PropertyStrings.Unable_to_connect_to_the_internet_;
            }
        }

        /// <summary>
        /// Clears result state only and leaves the form fields in LicenseData untouched; the shell
        /// calls this whenever the wizard returns to the first step.
        /// </summary>
        public void Reset()
        {
            Activated = false;
            Checking = false;
            AlertTitle = null;
            AlertMessage = null;
        }

        public ICommand OnManual
        {
            get
            {
                return new DelegateCommand(() =>
                                           {
                                               // Changing the static step lets the shell switch to
                                               // the manual view. Unlike the manual step's back
                                               // command, this does not publish through the
                                               // aggregator, so IsVisible on the wizard view models
                                               // is not updated.
                                               CurrentStep = Step.ManualActivation;
                                           });
            }
        }

        protected override void OnIsValidChanged()
        {
            base.OnIsValidChanged();
            // Refreshes the activate button's can-execute state, although the command was created
            // without a can-execute predicate and so is always enabled.
            _onActivate?.RaiseCanExecuteChangedOnUi();
        }

        private bool _appRunning;
        public bool AppRunning
        {
            get => _appRunning;
            set
            {
                _appRunning = value;
                // Only CancelText is notified, since it is the value derived from this flag; there
                // is no equality check, so every set raises the notification.
                RaisePropChangedSpecial(nameof(CancelText));
            }
        }

        /// <summary>
        /// While the application is not running, the cancel button offers viewer mode instead of a
        /// plain cancel.
        /// </summary>
        public string CancelText => !AppRunning ? PropertyStrings.RunViewerMode : Strings.Cancel;

        public ICommand OnCancel
        {
            get
            {
                return new DelegateCommand(AllDone);
            }
        }

        public override string Title => PropertyStrings.License_Activation;

        protected override Step ThisStep => Step.UserInfo;

        private string _alertTitle;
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

        private string _alertMessage;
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

        private bool _checking;
        public bool Checking
        {
            get => _checking;
            set
            {
                if (value == _checking)
                {
                    return;
                }
                _checking = value;
                RaisePropChangedSpecial(nameof(Checking));
            }
        }
    }
}
