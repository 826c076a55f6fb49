/*
 * Wraps one ToolingDefinition as a view model for the tooling menu and the tooling settings panel.
 * It exposes menu state (header, description, active, enabled) and a set of lazily built editable
 * values. When the user changes one of those values, it produces a Set*Command that works on the
 * active instrument, and most of them then ask the facade to refresh this bindable. A subscription
 * to changes of the definition's ToolingDefinitionType calls ProcessorRefresh, which raises change
 * notices for the computed properties. The static GetSerializedTooling builds the full list of
 * bindables from the saved tooling profiles, with a None entry at the top.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;

using Prism.Commands;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;

using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Settings.Instruments;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using UI.Settings.SettingsModels;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class ToolingDefinitionBindable : RefreshableVmBase, IHudTargetAndToolingMenuItemProps
    {
        protected readonly IFacade _facade;
        private readonly Func<Instrument> _instrument;

        public LiveInstrumentViewModel LiveInstrumentVm
        {
            get
            {
                // Looks up the view model that the facade holds for the current instrument; the
                // result is null if there is none or if it is not an InstrumentToyViewModel.
                InstrumentToyViewModel instVM = BuildingExtensionMethods.GetViewModel(GetActiveInstrument, _facade) as InstrumentToyViewModel;
                return instVM?.LiveInstrumentVM;
            }
        }
        /// <summary>
        /// Calls the supplied delegate on each access, so every command works on whatever
        /// instrument is current at that moment.
        /// </summary>
        private Instrument GetActiveInstrument => _instrument.Invoke();

        private DisplayOnlyLengthValue _radialOffsetValue;
        private DisplayOnlyLengthValue _planarOffsetValue;
        private TextValue _profileName;
        private readonly IDisposable _toolingDefinitionTypeChangedToken;
        private LabelValue _toolingUnitsLabel;
        private LabelValue _unitsLabel;
        private BoolValue _usingInches;
        private BoolValue _usingMillimeters;
        private SelectableValue<RadiusWithUnits> _radiusOptions;
        private RetroProbeToolingTypeViewModel _retroProbeToolingTypeViewModel;

        public ToolingDefinition ToolingDefinition { get; }

        List<ToolingType> _toolingTypes;

        public bool ShowTargetIconInHud => ToolingDefinition.ToolingDefinitionType is not RetroProbeToolingType;

        public ToolingDefinitionBindable(IFacade facade, ToolingDefinition toolingDefinition, Func<Instrument> instrument = null)
        {
            _facade = facade;
            _instrument = instrument;
            // With no delegate supplied, the instrument is the primary HUD model's Toy, looked up
            // again on each call and possibly null.
            _instrument ??= () => facade.InstManager.PrimaryHudModel?.Toy;
            ToolingDefinition = toolingDefinition;
            // Only a change of ToolingDefinitionType triggers ProcessorRefresh; changes to other
            // properties on the definition do not. The token is disposed in OnDispose.
            _toolingDefinitionTypeChangedToken = ToolingDefinition.ObservePropertyChanged()
                .Where(args => args.EventArgs.PropertyName == nameof(ToolingDefinition.ToolingDefinitionType))
                .Subscribe(_ => ProcessorRefresh());
        }


        public ICommand SetAsActive
        {
            get
            {
                // A new DelegateCommand is created on every get, and each run builds a fresh
                // SetToolingCommand through SetActiveCmd.
                return new DelegateCommand(async () =>
                {
                    await SetActiveCmd.Run();
                });
            }
        }

        protected ICommandBase SetActiveCmd => new SetToolingCommand(_facade, GetActiveInstrument, ToolingDefinition);

        #region IHudTargetAndToolingMenuItemProps
        public string MenuHeader => ToolingDefinition.DisplayName;

        public string MenuDescription => ToolingDefinition.ToolingDefinitionType.Name.Translate();

        public bool Active
        {
            // The None entry counts as active when the instrument has no active tooling; any other
            // entry is active when it is the instrument's active tooling. Without a live
            // instrument view model, ActiveTooling reads as null, so only the None entry shows as
            // active.
            get =>
                (
                    ToolingDefinition.ToolingDefinitionType is NoneToolingType &&
                    LiveInstrumentVm?.ActiveTooling == null
                )
                || LiveInstrumentVm?.ActiveTooling == ToolingDefinition;
        }

        public bool Enabled { get => CheckIfToolingUsable(LiveInstrumentVm, ToolingDefinition); }

        public static bool CheckIfToolingUsable(LiveInstrumentViewModel liveInstrumentVm, ToolingDefinition toolingDefinition)
        {
            // Returns false when there is no live instrument. Returns true for a null or None
            // definition, since choosing no tooling needs no matching probe.
            if (liveInstrumentVm == null)
                return false;
            if (toolingDefinition == null || toolingDefinition.ToolingDefinitionType is NoneToolingType)
                return true;
            // A missing current tip counts as unusable, just like a target whose
            // canAccommodateTooling is false.
            bool toolingUsable = liveInstrumentVm.CurrentTip?.SelectableTarget.targAtt.canAccommodateTooling ?? false;
            if (!toolingUsable)
                return false;
            double instrumentRadius = liveInstrumentVm.CurrentTip.SelectableTarget.radialOffset;
            // The tip's radial offset is converted into inches before the comparison with
            // ForProbeRadius, which is therefore kept in inches. For example, with millimetre
            // units the offset is converted first and then compared.
            if (liveInstrumentVm.InstUnits.LengthUnits != UnitOfLength.UnitType.Inches)
                instrumentRadius = UnitOfLength.Convert(instrumentRadius, liveInstrumentVm.InstUnits.LengthUnits, UnitOfLength.UnitType.Inches);
            return CheckRadiusMatch(instrumentRadius, toolingDefinition.ForProbeRadius);
        }

        private static bool CheckRadiusMatch(double first, double second)
        {
            // Both radii are quantized to a 1E-05 step before the tolerance check, so tiny
            // conversion noise does not cause a mismatch.
            double roundedValueFirst = first.Quantize(1E-05);
            double roundedValueSecond = second.Quantize(1E-05);
            return roundedValueFirst.IsEqualWithinTolerance(roundedValueSecond);
        }

        public bool IsSetInProgress => false;
        #endregion

        public bool IsVisible => LiveInstrumentVm?.CanSelectAcqProfile ?? false;

        /// <summary>
        /// Built once, on first access, and then cached. Later changes to the definition's type do
        /// not rebuild the list.
        /// </summary>
        public List<ToolingType> ToolingTypes => _toolingTypes ?? (_toolingTypes = GetToolingTypes());

        /// <summary>
        /// Lists the four tooling types in a fixed order: pin, edge, flat, retro probe. Where the
        /// definition already uses one of these types, its own instance is reused, so the list
        /// holds the exact object the selector's data source returns. The other types get new
        /// default instances.
        /// </summary>
        protected virtual List<ToolingType> GetToolingTypes()
        {
            List<ToolingType> types = new List<ToolingType>();
            if (ToolingDefinition.ToolingDefinitionType is PinNestToolingType)
                types.Add(ToolingDefinition.ToolingDefinitionType);
            else
                types.Add(new PinNestToolingType(0.125, 1.0));
            if (ToolingDefinition.ToolingDefinitionType is EdgeNestToolingType)
                types.Add(ToolingDefinition.ToolingDefinitionType);
            else
                types.Add(new EdgeNestToolingType(1.0));
            if (ToolingDefinition.ToolingDefinitionType is FlatNestToolingType)
                types.Add(ToolingDefinition.ToolingDefinitionType);
            else
                types.Add(new FlatNestToolingType(1.0));
            if (ToolingDefinition.ToolingDefinitionType is RetroProbeToolingType)
                types.Add(ToolingDefinition.ToolingDefinitionType);
            else
                types.Add(new RetroProbeToolingType(0.11811023622047245, 0.11811023622047245));
            return types;
        }

        #region Properties

        [Property(PreferedTemplate = "SelectableValueLabelLeft", Order = 30)]
        public SelectableValue<ToolingType> ToolingType
        {
            get
            {
                // The selector takes its options from ToolingTypes and reads its current value
                // from the definition. A user pick builds a SetToolingTypeCommand carrying the new
                // selection and a refresh callback.
                return _toolingType ??= new SelectableValue<ToolingType>(
                    false,
                    optionSource: () => ToolingTypes,
                    dataSource: () => ToolingDefinition.ToolingDefinitionType,
                    label: () => Strings.Tooling,
                    tooltip: DisplayPropertyTooltip.None,
                    namer: t => t?.Name
                )
                {
                    OnUserChanged = () => new SetToolingTypeCommand(
                        _facade,
                        GetActiveInstrument,
                        ToolingDefinition,
                        _toolingType.CurrentSelection,
                        () => _facade.RequestRefresh(this))
                };
            }
        }
        SelectableValue<ToolingType> _toolingType;

        [Property(PreferedTemplate = "RetroProbeToolingTypeTemplate", Order = 40)]
        public RetroProbeToolingTypeViewModel RetroProbeToolingTypeViewModel
        {
            get
            {
                // First() always finds a retro probe entry, because GetToolingTypes always adds
                // one. The delegate tells the panel whether the definition is currently a retro
                // probe.
                _retroProbeToolingTypeViewModel ??= new RetroProbeToolingTypeViewModel(_facade,
                    this,
                    GetActiveInstrument,
                    ToolingTypes.OfType<RetroProbeToolingType>().First(),
                    () => ToolingDefinition.ToolingDefinitionType is RetroProbeToolingType);
                return _retroProbeToolingTypeViewModel;
            }
        }

        [Property(PreferedTemplate = "TextEntryLabelLeft", Order = 60)]
        public DisplayOnlyLengthValue RadialOffsetValue
        {
            get
            {
                // Read-only display of the current type's radial offset, shown in the definition's
                // DisplayAs unit. It is hidden for retro probe tooling even when that type affects
                // the radial offset.
                _radialOffsetValue ??= new DisplayOnlyLengthValue(
                    facade: () => _facade,
                    label: () => Strings.Radial_Offset,
                    lengthUnitFunc: () => ToolingDefinition.DisplayAs,
                    toolTip: DisplayPropertyTooltip.None,
                    readOnly: true)
                {
                    DataSource = () => ToolingDefinition.ToolingDefinitionType.RadialOffset,
                    OnUserChanged = () => new SetToolingRadialOffsetCommand(
                        _facade,
                        instrument: GetActiveInstrument,
                        toolingDefinition: ToolingDefinition,
                        _radialOffsetValue.BuildingValue,
                        () => _facade.RequestRefresh(this)),
                    VisibilityCheck = () => ToolingDefinition.ToolingDefinitionType.AffectsRadialOffset && ToolingDefinition.ToolingDefinitionType is not RetroProbeToolingType
                };
                return _radialOffsetValue;
            }
        }

        [Property(PreferedTemplate = "TextEntryLabelLeft", Order = 50)]
        public DisplayOnlyLengthValue PlanarOffsetValue
        {
            get
            {
                // Same setup as RadialOffsetValue, but visibility depends only on
                // AffectsPlanarOffset.
                _planarOffsetValue ??= new DisplayOnlyLengthValue(
                    facade: () => _facade,
                    label: () => Strings.Planar_Offset,
                    lengthUnitFunc: () => ToolingDefinition.DisplayAs,
                    toolTip: DisplayPropertyTooltip.None,
                    readOnly: true)
                {
                    DataSource = () => ToolingDefinition.ToolingDefinitionType.PlanarOffset,
                    OnUserChanged = () => new SetToolingPlanarOffsetCommand(
                        _facade,
                        instrument: GetActiveInstrument,
                        toolingDefinition: ToolingDefinition,
                        _planarOffsetValue.BuildingValue,
                        () => _facade.RequestRefresh(this)),
                    VisibilityCheck = () => ToolingDefinition.ToolingDefinitionType.AffectsPlanarOffset
                };
                return _planarOffsetValue;
            }
        }

        [Refreshable]
        public TextValue ProfileName
        {
            get
            {
                // ValidChange returns an error string, or null when the new name is accepted.
                _profileName ??= new TextValue(() => _facade, () => null, DisplayPropertyTooltip.None, false)
                {
                    DataSource = () => ToolingDefinition.ProfileName,
                    OnUserChanged = () => new SetToolingProfileNameCommand(_facade, GetActiveInstrument, ToolingDefinition, _profileName.BuildingValue),
                    ValidChange = (newName) =>
                    {
                        // General name rules come first. The duplicate check runs only when the
                        // name really changes and an InvalidName callback is set, so keeping the
                        // current name never counts as a clash with itself.
                        string valid = RenameToyUserAction.IsValidName(newName);
                        if (valid != null)
                            return valid;
                        if (newName != ToolingDefinition.ProfileName && InvalidName != null)
                        {
                            bool valueExists = InvalidName(newName);
                            if (valueExists)
                                return  PropertyStrings.Duplidate_profile_name;
                        }

                        return null;
                    }
                };
                return _profileName;
            }
        }

        /// <summary>
        /// Set by the owner; it should return true when another profile already uses the given
        /// name.
        /// </summary>
        public Func<string, bool> InvalidName { get; set; }

        [Refreshable]
        public LabelValue ToolingUnitsLabel => _toolingUnitsLabel ??= new LabelValue(() => XamlStrings.Tooling_Units);

        [Refreshable]
        public LabelValue UnitsLabel => _unitsLabel ??= new LabelValue(() => ToolingDefinition.DisplayAs.GetLocalizationKey(true).Translate());

        [Refreshable]
        public BoolValue UsingInches
        {
            get
            {
                // Only checking the box produces a command. Unchecking returns null, so the unit
                // is switched only by checking the other option.
                _usingInches ??= new BoolValue(() => XamlStrings.Imperial__in_, DisplayPropertyTooltip.None)
                {
                    DataSource = () => ToolingDefinition.DisplayAs == UnitOfLength.UnitType.Inches ? true : false,
                    OnUserChanged = () => _usingInches.BuildingValue ? new SetToolingOffsetsUnitsCommand(_facade, GetActiveInstrument, ToolingDefinition, UnitOfLength.UnitType.Inches, () => _facade.RequestRefresh(this)) : null
                };
                return _usingInches;
            }
        }

        [Refreshable]
        public BoolValue UsingMillimeters
        {
            get
            {
                // Works like UsingInches, but it is also hidden for the None tooling type.
                _usingMillimeters ??= new BoolValue(() => XamlStrings.Metric__mm_, DisplayPropertyTooltip.None)
                {
                    DataSource = () => ToolingDefinition.DisplayAs == UnitOfLength.UnitType.Millimeters ? true : false,
                    OnUserChanged = () => _usingMillimeters.BuildingValue ? new SetToolingOffsetsUnitsCommand(_facade, GetActiveInstrument, ToolingDefinition, UnitOfLength.UnitType.Millimeters, () => _facade.RequestRefresh(this)) : null,
                    VisibilityCheck = () => !UsingNone
                };
                return _usingMillimeters;
            }
        }

        private bool UsingNone => ToolingDefinition.ToolingDefinitionType is NoneToolingType;

        public RadiusWithUnits SelectedProbeRadius
        {
            get
            {
                // Picks the first static radius option whose radius, converted to inches, matches
                // ForProbeRadius within tolerance, or the default value if none matches.
                return RadiusWithUnits.StaticRadiusOptions.FirstOrDefault(rad => UnitOfLength.Convert(rad.Radius, rad.Unit, UnitOfLength.UnitType.Inches).IsEqualWithinTolerance(ToolingDefinition.ForProbeRadius));
            }
        }

        [Property(PreferedTemplate = "SelectableValueLabelLeft", Order = 20)]
        public SelectableValue<RadiusWithUnits> RadiusOptions
        {
            get
            {
                if (_radiusOptions == null)
                {
                    _radiusOptions = RadiusWithUnits.GetDiameterOptions(() => SelectedProbeRadius);
                    // Converts the chosen radius into inches before building the command, which
                    // keeps ForProbeRadius stored in inches, the unit that CheckIfToolingUsable
                    // and SelectedProbeRadius compare against.
                    _radiusOptions.OnUserChanged = () =>
                    {
                        double value = _radiusOptions.CurrentSelection.Radius;
                        if (_radiusOptions.CurrentSelection.Unit != UnitOfLength.UnitType.Inches)
                            value = UnitOfLength.Convert(value, _radiusOptions.CurrentSelection.Unit, UnitOfLength.UnitType.Inches);
                        return new SetToolingProbeRadiusCommand(_facade, GetActiveInstrument, ToolingDefinition, value, () => _facade.RequestRefresh(this));
                    };
                    _radiusOptions.VisibilityCheck = () => !UsingNone;
                }
                return _radiusOptions;
            }
        }
        #endregion

        #region Static Methods

        public static List<ToolingDefinitionBindable> GetSerializedTooling(IFacade facade)
        {
            List<ToolingDefinitionBindable> result = new List<ToolingDefinitionBindable>();
            // Each saved profile is wrapped as a MakeCopy result, with a null instrument so that
            // it falls back to the primary HUD Toy.
            foreach (ToolingDefinition serializedToolingDefinition in OverwriteSettingsProfile<ToolingSettings>.Instance.ToolingProfiles.ToList())
            {
                result.Add(new ToolingDefinitionBindable(facade, serializedToolingDefinition.MakeCopy(), null));
            }
            // The profiles are sorted by ProfileName first, and the None entry is inserted at
            // index 0 afterwards, so it stays at the top and is not part of the sort.
            result = result.OrderBy(t => t.ToolingDefinition.ProfileName).ToList();
            result.Insert(0, new ToolingDefinitionBindable(facade, new ToolingDefinition() { ToolingDefinitionType = new NoneToolingType() }, null));
            return result;
        }

        #endregion

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            // Raises change notices for the computed menu and state properties, which depend on
            // the definition and the live instrument.
            RaisePropertyChanged(nameof(Active));
            RaisePropertyChanged(nameof(UnitsLabel));
            RaisePropertyChanged(nameof(Enabled));
            RaisePropertyChanged(nameof(MenuHeader));
            RaisePropertyChanged(nameof(MenuDescription));
            RaisePropertyChanged(nameof(SelectedProbeRadius));
            RaisePropertyChanged(nameof(ShowTargetIconInHud));
        }

        public override void OnCultureChanged()
        {
            // Only the header and the translated type description depend on the culture here.
            RaisePropertyChanged(nameof(MenuHeader));
            RaisePropertyChanged(nameof(MenuDescription));
        }

        protected override void OnDispose()
        {
            // Ends the type-change subscription and disposes the retro probe view model if it was
            // ever built, before the base cleanup.
            _toolingDefinitionTypeChangedToken.Dispose();
            _retroProbeToolingTypeViewModel?.Dispose();
            base.OnDispose();
        }
    }
}
