/*
 * Merges several SettingsProfileContainerDetail values held in Values into one bindable container.
 * Details are filtered by type and combined through Define. When that yields no view model, a new
 * one of their shared runtime type is built from all of them. The checkbox variant merges checkbox
 * state, tooltip and content visibility, and sends checkbox edits back as a command run on a
 * worker thread. Each UpdatePropertyValues raises change notifications for the derived properties
 * after the base refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using GARSALIA.Core;

namespace UI.BusinessLogic.Mapping
{
    public class SettingsProfileContainerDisplay : ContainerDisplay
    {
        private IManageSettingsProfilesViewModel _menuViewModel;

        public SettingsProfileContainerDisplay(object item, PropertyInfo info, ContainerAttribute definition)
            : base(item, info, definition)
        {

        }

        public virtual bool IsContentVisible => true;

        /// <summary>
        /// Entries of Values that are not SettingsProfileContainerDetail are ignored here.
        /// </summary>
        private IEnumerable<SettingsProfileContainerDetail> RealValues => Values.OfType<SettingsProfileContainerDetail>();

        public override void UpdatePropertyValues()
        {
            base.UpdatePropertyValues();
            RaisePropertyChanged(nameof(MenuViewModel));
        }

        public IManageSettingsProfilesViewModel MenuViewModel
        {
            get
            {
                // Once a non-null model has been obtained it is cached in _menuViewModel, so
                // Define and the fallback below run only while it is still null.
                _menuViewModel ??= RealValues.Define(v => v.MenuViewModel);
                if (_menuViewModel == null)
                {
                    // Fallback: collect every detail's model. If the first is non-null and each
                    // one has exactly that runtime type, a new instance is created through the
                    // constructor taking the whole array. A null entry or an empty Values leaves
                    // the model null, and it is retried on the next read.
                    var r = RealValues.Select(c => c.MenuViewModel).ToArray();
                    var firstType = r.FirstOrDefault()?.GetType();
                    if (firstType != null && r.All(v => v?.GetType() == firstType))
                        _menuViewModel = Activator.CreateInstance(firstType, new object[] { r }) as IManageSettingsProfilesViewModel;
                }
                return _menuViewModel;
            }
        }
    }

    public class SettingsProfileContainerDisplayWithCheckBox : SettingsProfileContainerDisplay
    {
        public SettingsProfileContainerDisplayWithCheckBox(object item, PropertyInfo info, ContainerAttribute definition) : base(item, info, definition) { }

        /// <summary>
        /// Merges the per-detail tooltips with Define.
        /// </summary>
        public string CheckBoxToolTip => RealValues.Define(v => v.CheckBoxToolTip);

        public override bool IsContentVisible
        {
            get
            {
                // When the merged flag is set, visibility follows the merged checkbox state, and
                // an undetermined (null) state counts as hidden.
                if (RealValues.Define(v => v.OnlyShowContentWhenChecked))
                    return IsChecked ?? false;
                return true;
            }
        }

        public bool? IsChecked
        {
            // Merges each detail's DisplayValue; a detail without a BoolValue contributes null.
            get => RealValues.Define(v => v.IsChecked?.DisplayValue);
            set
            {
                var defineLocalCommand = RealValues.Define(v => v.IsChecked);
                // If Define yields no BoolValue, one is built by the IMultiWrapper factory over
                // all checkbox details for the detail's IsChecked property. A factory result that
                // is not a BoolValue ends the setter with no effect.
                defineLocalCommand ??= IoC.Current.Container.GetInstance<IMultiWrapper>().Factory(null, typeof(SettingsProfileContainerDetailWithCheckBox).GetProperty(nameof(IsChecked)), new GarsaliaThreadSafeList<object>(RealValues), () => GarsaliaLightVmBase.Injector.GetInstance<IFacade>().PropertyPanelViewModel) as BoolValue;
                if (defineLocalCommand == null)
                    return;

                // A null value is sent as false.
                var cmd = defineLocalCommand.CommandWhenChanged(value ?? default);
                cmd.Facade = GarsaliaLightVmBase.Injector.GetInstance<IFacade>();
                // The command runs on the thread pool and the setter returns at once. The
                // IsChecked notification is raised only after the command completes, on that
                // worker thread.
                Task.Run(async () =>
                {
                    await cmd.Run();
                    RaisePropertyChanged("IsChecked");
                });
                // The expansion follows the requested value immediately, before the command has
                // finished.
                if (RealValues.Define(v => v.OnlyShowContentWhenChecked))
                    IsExpanded = value ?? false;
            }
        }

        /// <summary>
        /// Keeps only checkbox details. This property is separate from the base class's private
        /// RealValues of the same name.
        /// </summary>
        private IEnumerable<SettingsProfileContainerDetailWithCheckBox> RealValues => Values.OfType<SettingsProfileContainerDetailWithCheckBox>();

        public override void UpdatePropertyValues()
        {
            base.UpdatePropertyValues();
            // Both properties derive from the details, so both are re-announced after the base
            // refresh.
            RaisePropertyChanged(nameof(IsChecked));
            RaisePropertyChanged(nameof(IsContentVisible));
        }
    }
}
