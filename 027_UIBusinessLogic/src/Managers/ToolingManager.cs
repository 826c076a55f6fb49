/*
 * Keeps the list of tooling definitions shown in the UI in step with the saved tooling settings
 * profile. The list is loaded lazily from the serialized settings on first read. Each add, remove
 * or full replace first updates and saves the profile and then changes the bound collection.
 * Refresh requests are fanned out to each listed definition.
 */
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Bindables.Instruments;
using UI.Interfaces.InstrumentInterfaces;
using UI.Interfaces.Data;
using UI.Injection;
using UI.Settings;
using UI.Settings.Base;
using UI.Settings.SettingsModels;
using UI.Interfaces.Settings.Instruments;
using UI.BusinessLogic.ViewModels.Base;

namespace UI.BusinessLogic.Managers
{
    public class ToolingManager : RefreshableVmBase, IToolingManager, IRefreshable
    {
        private readonly IFacade _facade;

        private SafeObservableCollection<IHudTargetAndToolingMenuItemProps> _definedTooling;

        public ToolingManager(IFacade facade)
        {
            _facade = facade;
        }

        #region IToolingManager interface

        public IList<IHudTargetAndToolingMenuItemProps> DefinedTooling
        {
            get
            {
                if (_definedTooling == null)
                {
                    // Built on first read, so the getter never returns null.
                    _definedTooling = new SafeObservableCollection<IHudTargetAndToolingMenuItemProps>(){NeverOnUiThread=false};
                    _definedTooling.AddRange(ToolingDefinitionBindable.GetSerializedTooling(_facade));
                }
                return _definedTooling;
            }
        }

        public void SetToolingDefinitions(IList<IHudTargetAndToolingMenuItemProps> toolingDefinitions)
        {
            // Only ToolingDefinitionBindable items whose definition type is not NoneToolingType
            // are saved. The bound collection below is synchronized with the whole list, those
            // entries included.
            OverwriteSettingsProfile<ToolingSettings>.Instance.ToolingProfiles = (from t in toolingDefinitions.OfType<ToolingDefinitionBindable>() where !(t.ToolingDefinition.ToolingDefinitionType is NoneToolingType) select t.ToolingDefinition).ToList();
            OverwriteSettingsProfile<ToolingSettings>.Save();
            _definedTooling.Synchronize(toolingDefinitions);
        }

        public void AddNewToolingDefinition(IHudTargetAndToolingMenuItemProps toolingDefinitionBindable)
        {
            // The cast throws InvalidCastException for any item that is not a
            // ToolingDefinitionBindable.
            OverwriteSettingsProfile<ToolingSettings>.Instance.ToolingProfiles.Add(((ToolingDefinitionBindable)toolingDefinitionBindable).ToolingDefinition);
            OverwriteSettingsProfile<ToolingSettings>.Save();
            _definedTooling.Add(toolingDefinitionBindable);
        }

        public void RemoveToolingDefinition(IHudTargetAndToolingMenuItemProps toolingDefinitionBindable)
        {
            OverwriteSettingsProfile<ToolingSettings>.Instance.ToolingProfiles.Remove(((ToolingDefinitionBindable)toolingDefinitionBindable).ToolingDefinition);
            OverwriteSettingsProfile<ToolingSettings>.Save();
            _definedTooling.Remove(toolingDefinitionBindable);
        }
        #endregion

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            if (DefinedTooling != null)
                foreach (IRefreshable toolingDefinition in DefinedTooling)
                {
                    _facade.RequestRefresh(toolingDefinition);
                }
        }

        protected override void OnDispose()
        {
            _definedTooling?.OfType<ToolingDefinitionBindable>().ForEach(t=>t?.Dispose());

            base.OnDispose();
        }
    }
}
