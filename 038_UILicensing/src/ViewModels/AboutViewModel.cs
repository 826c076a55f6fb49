/*
 * View model for a non-resizable about window that shows license state, holder, serial number,
 * version and expiration, with commands to view the license agreement and to activate or
 * deactivate. License-type flags and the expiration date come from the licensing manager, and
 * holder details come from the user license data. The licensed flag comes from a static license
 * state; the constructor subscribes to its change event and OnDispose unsubscribes.
 */
using System;
using System.Reflection;
using System.Composition;
using System.Windows.Input;
using GARSALIA.Core.Interfaces;
using GARSALIA.Licensing;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Managers;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.Licensing.ViewModels
{
    [Export(typeof(IAboutViewModel))]
    public class AboutViewModel : ViewBoss, IAboutViewModel
    {
        private readonly ILicensingManager _manager;
        private readonly IGarsaliaUserLicenseData _licenseData;
        public bool SupportActivationDeactivation { get; }

        [ImportingConstructor]
        public AboutViewModel(ILicensingManager manager, IGarsaliaUserLicenseData license)
            :base(new WindowParameters
                  {
                     IsResizable = false,
                     SizeToContent = true
                  })
        {
            _manager = manager;
            _licenseData = license;
            // Activation and deactivation are offered only when the injected license data is the
            // online-activation type; any other implementation turns them off.
            SupportActivationDeactivation = license is NalpeironUserLicenseData;
            Inspire.OnLicenseStateChanged += InspireOnOnLicenseStateChanged;
        }

        private void InspireOnOnLicenseStateChanged(bool islicensed)
        {
            // Only the notification is raised, because the getter rereads the static state and the
            // event argument is not needed.
            RaisePropertyChanged(nameof(IsLicensed));
        }

        protected override void OnDispose()
        {
            Inspire.OnLicenseStateChanged -= InspireOnOnLicenseStateChanged;
            base.OnDispose();
        }

        public bool IsLicensed => Inspire.IsLicensed;
        public string Version
        {
            get
            {
                Assembly asm = Assembly.GetEntryAssembly();
                if (asm != null)
                {
                    return "v" + asm.GetName().Version;
                }
                // Falls back to a fixed string when there is no entry assembly, as happens when
                // the process was started from unmanaged code.
                return "v1.0.0.0";
            }
        }
        public string LicensedTo => _licenseData.LicensedTo;
        public string SerialNumber => _licenseData.SerialNumber;
        public bool ProbingOnlyVisible => _manager.IsProbeOnlyLicense;
        public bool AnalysisOnlyVisible => _manager.IsAnalysisOnlyLicense;
        public string InspireWebsite => string.Format(Strings._0__Website, "Inspire");
        public DateTime ExpirationDate => _manager.ExpirationDate;

        public ICommand ShowEula
        {
            get
            {
                return new AsyncDelegateCommand(async _ =>
                {
                    // The window is held through a weak reference; if it has been collected,
                    // window stays null and is passed as the agreement's parent.
                    _window.TryGetTarget(out IGarsaliaWindow window);
                    EulaViewModel vm = new EulaViewModel(window);
                    await vm.Show();
                });
            }
        }

        public ICommand OnDeactivate
        {
            get
            {
                return new AsyncDelegateCommand(async _ =>
                {
                    // The about window closes only when deactivation reports success; a false
                    // result leaves it open.
                    if (await _manager.DeactivateLicense(Facade))
                    {
                        ForceClose();
                    }
                });
            }
        }
        public ICommand OnActivate
        {
            get
            {
                return new AsyncDelegateCommand(async _ =>
                {
                    if (await _manager.ActivateLicense())
                    {
                        ForceClose();
                    }
                });
            }
        }

        public override string Title => PropertyStrings.About_Inspire;
    }
}
