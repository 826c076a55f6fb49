/*
 * Configures and runs a playback step that sets a measurement profile on the instrument chosen
 * through the base class. The user picks an acquisition mode from a list and types a profile name;
 * both go through SetViewModelPropertyCommand setters and are saved after the base data.
 * SetAvailablePresets takes the mode from the live instrument when none is set, then filters the
 * stored presets for the instrument model by that mode. It runs on construction and on each
 * ProcessorRefresh. GetPlay passes the selected instrument, mode and name to
 * SetMeasurementProfileAndSetProfileParametersCommand.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Instruments;
using GARSALIA.Meshing;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Injection.Services.Interfaces;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using ToyStrings = UI.Localization.Strings;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

[Blur("PlaySetMeasurementProfileViewModel", 0)]
public class PlaySetMeasurementProfileViewModel : PlayToyWithSingleInstrumentViewModelBase<PlaySetMeasurementProfile>
{
    private AcType _actionType;
    private List<InstrumentActionPreset> _availablePresets = new();
    private SelectableValue<AcType>? _availableAcquisitionModes;
    private string _profileName;
    private TextValue? _measurementProfileName;

    public PlaySetMeasurementProfileViewModel(PlaySetMeasurementProfile toy, IFacade facade)
        : base(toy, facade)
    {
        SetAvailablePresets();
    }

    /// <summary>
    /// Only the new-step constructor calls SetAvailablePresets, so a loaded step has an empty
    /// preset list until ProcessorRefresh runs.
    /// </summary>
    protected PlaySetMeasurementProfileViewModel(BlurSerializer s)
        : base(s)
    {
        _actionType = s.Read<AcType>();
        _profileName = s.ReadString()!;
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_actionType);
        s.Write(_profileName);
    }

    private void SetAvailablePresets()
    {
        // A NotApplicable mode is replaced by the live instrument's current profile mode when a
        // live instrument view model exists; otherwise it stays NotApplicable.
        if (_actionType == AcType.NotApplicable)
        {
            if (InstrumentToyVm?.LiveInstrumentVM != null)
                _actionType = InstrumentToyVm?.LiveInstrumentVM.CurrentProfile.InstActionType ?? AcType.NotApplicable;
        }

        if (ModelId != null)
        {
            List<InstrumentActionPreset> presetsItems;
            // If the model has no entry, TryGetValue leaves the list null and the empty list below
            // is used; otherwise only presets whose action type matches the mode are kept.
            if (OverwriteSettingsProfile<InstrumentConfigurationProfileSettings>.Instance.InstrumentActionPresets.TryGetValue(ModelId, out presetsItems))
                presetsItems = presetsItems.Where(actionPreset => actionPreset.InstrumentAction.actionType == _actionType).ToList();

            _availablePresets.Synchronize(presetsItems ?? new List<InstrumentActionPreset>());
        }
    }

    /// <summary>
    /// Looked up from the data toy on every access; null when no data toy is set.
    /// </summary>
    private InstrumentToyViewModel? InstrumentToyVm => DataToy?.GetViewModel<InstrumentToyViewModel>(Facade);

    private string? ModelId => InstrumentToyVm?.InstrumentModelId;

    [Property(preferedTemplate: "SelectableValueLabelLeft")]
    public SelectableValue<AcType>? AvailableAcquisitionModes
    {
        get
        {
            if (_availableAcquisitionModes == null)
            {
                // The list is built once; its items are the acquisition modes that have a
                // non-empty localization key, and its empty-list text depends on the instrument
                // state.
                _availableAcquisitionModes = new SelectableValue<AcType>(true,
                    () => InstrumentAction.AcquisitionModes.Where(e => e.GetLocalizationKey() != string.Empty),
                    () => _actionType,
                    () => PropertyStrings.Acquisition_Mode,
                    namer: instActionVm => instActionVm.GetLocalizationKey(),
                    noItemsString: () => GetNoItemsString(PropertyStrings.No_Acquisition_Modes));
                _availableAcquisitionModes.OnUserChanged = () => GetSetAcquisitionModesCommand(_availableAcquisitionModes.CurrentSelection);
                _availableAcquisitionModes.EnabledCheck = () => !Toy.Locked;
            }
            return _availableAcquisitionModes;
        }
    }

    public SetViewModelPropertyCommand GetSetAcquisitionModesCommand(AcType newValue)
    {
        return new SetViewModelPropertyCommand(Facade, ReflectionExtensions.GetPropOrField(this, nameof(_actionType)), Toy, toyVm => toyVm, newValue)
        {
            // After the mode changes, the facade is asked to refresh this view model.
            ExtraRefreshAction = () => Facade.RequestRefresh(this)
        };
    }

    private string GetNoItemsString(string noCollectionItems)
    {
        // Checks run in order: no instrument toy gives No_Instrument, a disconnected one gives
        // Connect_To_Instrument, and only a connected instrument shows the given text.
        if (InstrumentToyVm == null) return ToyStrings.No_Instrument;
        if (!InstrumentToyVm.Connected) return ToyStrings.Connect_To_Instrument;
        return noCollectionItems;
    }

    [Property(preferedTemplate: "TextEntryLabelLeft")]
    public TextValue? MeasurementProfileName
    {
        get
        {
            if (_measurementProfileName == null)
            {
                _measurementProfileName = new TextValue(() => Facade, () => "Profile Name", DisplayPropertyTooltip.None, false);
                _measurementProfileName.DataSource = () => _profileName;
                _measurementProfileName.CommandWhenChanged = GetSetProfileNameCommand;
                _measurementProfileName.EnabledCheck = () => !Toy.Locked;
            }
            return _measurementProfileName;
        }
    }

    public SetViewModelPropertyCommand GetSetProfileNameCommand(string newValue) => new(Facade, ReflectionExtensions.GetPropOrField(this, nameof(_profileName)), Toy, toyVm => toyVm, newValue);

    protected override ICommandBase GetPlay()
    {
        return new SetMeasurementProfileAndSetProfileParametersCommand(Facade, DataToy!, _actionType, _profileName);
    }

    protected override string PickInstrumentStepLabel => PromptingStrings.Select_the_Target_Instrument;

    public override void ProcessorRefresh()
    {
        // Presets are rebuilt before the base refresh, so they follow any instrument or mode
        // change since the last refresh.
        SetAvailablePresets();
        base.ProcessorRefresh();
    }
}
