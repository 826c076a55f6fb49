/*
 * Presents one saved instrument action preset with an editable name and a delete button. Renaming
 * writes the new name straight into the preset object. Deletion is handed to a command along with
 * the preset and the parameters dialog view model.
 */
using System.Diagnostics;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.Bindables.Instruments
{
    [DebuggerDisplay("{Preset.Name}")]
    public class InstrumentActionPresetViewModel : RefreshableVmBase
    {
        private readonly IFacade _facade;
        /// <summary>
        /// Passed to DeleteInstrumentPresetCommand on each delete click.
        /// </summary>
        private readonly SetInstrumentActionParametersViewModel _refreshable;
        protected TextValue _name;

        public InstrumentActionPreset Preset { get; }

        public InstrumentActionPresetViewModel(IFacade facade, InstrumentActionPreset preset, SetInstrumentActionParametersViewModel refreshable)
        {
            _facade = facade;
            _refreshable = refreshable;
            Preset = preset;
        }


        [Refreshable]
        public ITextValue Name => _name ?? (_name = new TextValue(
                () => _facade, () => PropertyStrings.Preset_Name, DisplayPropertyTooltip.None, false)
            {
                DataSource = () => Preset.Name,
                CommandWhenChanged = newValue =>
                {
                    // The edit takes effect on the preset immediately, and returning null means no
                    // command follows.
                    Preset.Name = newValue;
                    return null;
                },
            });

        private ButtonValue _deleteSelectedPreset;
        /// <summary>
        /// Enabled only for non-default presets, so the default preset cannot be deleted here; each
        /// click builds a new delete command.
        /// </summary>
        [Refreshable]
        public ButtonValue DeleteSelectedPreset => _deleteSelectedPreset ??
            (_deleteSelectedPreset = new ButtonValue(() => "DeletePreset", () => "DeletePreset", DisplayPropertyTooltip.None,
                HorizontalAlignment.Center)
            {
                OnUserClicked = () => new DeleteInstrumentPresetCommand(_facade, Preset, _refreshable),
                EnabledCheck = () => !Preset.IsDefault,
            });
    }
}
