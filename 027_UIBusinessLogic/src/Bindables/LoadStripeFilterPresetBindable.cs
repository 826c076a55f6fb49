/*
 * Turns a chosen stripe filter preset into a configuration from the cloud operations provider and
 * applies it to every held scan pass. The applying is done through a
 * ChangeStripeFilterSettingCommand. The enabled state is recomputed from the scan passes' lock and
 * measuring flags, and ProcessorRefresh is what pushes that recomputed value to bindings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GARSALIA.CloudOperations;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Logging;
using Prism.Commands;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Clouds;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;

namespace UI.BusinessLogic.Bindables
{
    public class LoadStripeFilterPresetBindable : GarsaliaLightVmBase, IRefreshable
    {
        public readonly IFacade Facade;
        public List<ScanPassToy> ScanPassToys { get; }

        public LoadStripeFilterPresetBindable(IFacade facade, List<ScanPassToy> scanPassToys)
        {
            Facade = facade;
            ScanPassToys = scanPassToys;
        }

        /// <summary>
        /// Each read of this property builds a new DelegateCommand. The argument must be a boxed
        /// StripeFilterOption. Any value not matched by a case, as well as Normal itself, falls
        /// through to the normal configuration.
        /// </summary>
        public ICommand SetStripeConfigFromDefault => new DelegateCommand<object>(arg =>
        {
            ICloudOperations.StripeFilterConfiguration config;
            switch ((StripeFilterOption)arg)
            {
                case StripeFilterOption.Fast:
                    config = ProviderStubHub.CloudOperations.GetFastSmoothedStripeFilterConfiguration();
                    break;
                case StripeFilterOption.HighDensity:
                    config = ProviderStubHub.CloudOperations.GetHighDensityStripeFilterConfiguration();
                    break;
                case StripeFilterOption.Accurate:
                    config = ProviderStubHub.CloudOperations.GetSlowAndDetailedStripeFilterConfiguration();
                    break;
                case StripeFilterOption.Normal:
                default:
                    config = ProviderStubHub.CloudOperations.GetNormalStripeFilterConfiguration();
                    break;
            }
            // The same scan pass list held by this bindable is handed to the command, so the
            // chosen configuration targets all of them at once.
            var command = new ChangeStripeFilterSettingCommand(Facade, ScanPassToys, config);
            command.Run();
        });

        public bool IsEnabled
        {
            get
            {
                // Enabled only when at least one pass is unlocked and every pass is done
                // measuring. Example: two passes, one locked and one not, both done, gives true.
                // An empty list gives false, because TrueForAll on an empty list is true.
                if (!ScanPassToys.TrueForAll(toy => toy.Locked))
                {
                    return ScanPassToys.All(toy => toy.DoneMeasuring);
                }
                return false;
            }
        }

        public void ProcessorRefresh()
        {
            // IsEnabled has no backing field, so bindings only see a new value after this
            // notification.
            RaisePropertyChanged(nameof(IsEnabled));
        }
    }
}
