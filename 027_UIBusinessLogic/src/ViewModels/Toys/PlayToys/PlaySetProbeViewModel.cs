/*
 * View model for a play-toy step that sets a probe's target type and radius on an instrument, and
 * exposes target, preset diameter and custom diameter choices to the UI. Each edit is made through
 * a SetViewModelPropertyCommand on Settings, and GetPlay turns Settings into a
 * SetPlayProbeCommand. Once a facade is assigned, and again on each ProcessorRefresh, it
 * subscribes through InstrumentObservables to the live instrument's target list and requests a
 * refresh when that list changes. Each refresh also shows or clears a toast when the connected
 * instrument does not offer the chosen target.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    /// <summary>
    /// Schema 1 stores a nested PlaySetProbeSettings object, while schema 0 stored the target type
    /// and radius as loose values.
    /// </summary>
    [Blur("PlaySetProbeViewModel", 1)]
    public class PlaySetProbeViewModel : PlayToyWithSingleInstrumentViewModelBase<GARSALIA.Data.Metrology.Play_Toys.PlaySetProbe>
    {
        /// <summary>
        /// GetSetDiameterOptionCommand replaces this object as a whole, so the UI properties read
        /// it through lambdas each time instead of keeping a reference.
        /// </summary>
        public PlaySetProbeSettings Settings { get; private set; } = new PlaySetProbeSettings();

        private SelectableValue<targetType> _targetTypeSelectableValue;
        private SelectableValue<object> _diameterOptions;
        private LengthValue _diameterDisplayValue;
        private TargetNotSelectableToast _warningToast;
        /// <summary>
        /// Subscription from WhenTargetsChange. It is disposed before each re-subscribe and in
        /// OnDispose.
        /// </summary>
        private IDisposable _instrumentObserver;

        public PlaySetProbeViewModel(GARSALIA.Data.Metrology.Play_Toys.PlaySetProbe toy, IFacade facade) : base(toy, facade)
        {
            // With an instrument connected, a new step defaults to the first target it supports
            // rather than the default reflector; First throws if that list is empty.
            if (TargetInstrumentIsConnected(out var _))
                Settings.SelectedTargetType = GetSelectableTargets().First();
        }

        protected PlaySetProbeViewModel(BlurSerializer s) : base(s)
        {
            // Schema 0 data is wrapped into new settings as a preset radius, which leaves the
            // manual flag false.
            if (s.GetSavedSchema(this) < 1)
            {
                var selectedTargetType = s.Read<targetType>();
                var selectedRadius = (RadiusWithUnits)s.ReadObject();

                Settings = new()
                {
                    SelectedTargetType = selectedTargetType,
                };

                Settings.SetDesiredPreselectedRadius(selectedRadius);
            }
            else
            {
                Settings = (PlaySetProbeSettings)s.ReadObject();
            }
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            ObserveInstrumentChanges();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            // Written after the base data, which matches the read order in the serializing
            // constructor.
            s.Write(Settings);
        }

        protected override ICommandBase GetPlay()
        {
            // A manual radius is held in building units, while the command takes inches.
            var radiusInInches = Settings.RadiusIsDefinedManually
                ? UnitOfLength.Convert(Settings.GetDesiredRadii(), Facade.Building.Converter.BuildingUnits.LengthUnits, UnitOfLength.UnitType.Inches)
                : Settings.GetDesiredRadii();
            // A preset radius is passed unconverted, while a manual radius of 25.4 in millimetre
            // building units becomes 1 inch.
            return new SetPlayProbeCommand(Facade, Toy, Settings.SelectedTargetType, radiusInInches);
        }

        /// <summary>
        /// Built once and cached. The list comes from GetSelectableTargets, and a selection is
        /// applied through GetSetTargetTypeCommand. The control is disabled while the toy is
        /// locked.
        /// </summary>
        [Property(PreferedTemplate = "SelectableValueLabelLeft", Order = 30)]
        public SelectableValue<targetType> TargetTypeSelectableValue => _targetTypeSelectableValue ??= new SelectableValue<targetType>(
                true,
                GetSelectableTargets,
                () => Settings.SelectedTargetType,
                () => Strings.Probe_Reflector)
            {
                CommandWhenChanged = GetSetTargetTypeCommand,
                NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate(),
                EnabledCheck = () => !Toy.Locked
            };

        /// <summary>
        /// Starts from every target not marked as never selectable. With a live instrument, the
        /// list is narrowed to the targets the instrument reports, and the current selection is put
        /// first if it is missing. For example, if the instrument offers A and B and C is selected,
        /// the result is C, A, B. A null list from the instrument leaves only the current
        /// selection.
        /// </summary>
        private List<targetType> GetSelectableTargets()
        {
            var targets = TargetAttributes.SelectableTargetsFilteringOutNeverSelectable;

            if (TargetInstrumentIsConnected(out var liveInstVm))
            {
                var availableTargets = liveInstVm.SelectableTargetsViewModels?
                    .Select(sTargetVm => sTargetVm.SelectableTarget.targAtt.targType);

                targets = targets.Where(s => availableTargets?.Contains(s) == true).ToList();

                if (!targets.Contains(Settings.SelectedTargetType))
                    targets.Insert(0, Settings.SelectedTargetType);
            }

            return targets;
        }

        /// <summary>
        /// True only when the toy's instrument view model is an InstrumentToyViewModel that has a
        /// non-null LiveInstrumentVM. In every other case liveInstVm is null.
        /// </summary>
        private bool TargetInstrumentIsConnected(out LiveInstrumentViewModel liveInstVm)
        {
            var facadeInstVM = Toy.GetData().GetViewModel(Facade) as InstrumentToyViewModel;
            liveInstVm = facadeInstVM?.LiveInstrumentVM;

            return liveInstVm != null;
        }

        /// <summary>
        /// When run, the accessor resolves the Settings of the toy's current view model, so the
        /// command edits that object rather than the instance captured here.
        /// </summary>
        public SetViewModelPropertyCommand GetSetTargetTypeCommand(targetType newValue)
        {
            return new(
                Facade,
                Settings.GetPropOrField(nameof(Settings.SelectedTargetType)),
                Toy,
                toyVm => ((PlaySetProbeViewModel)toyVm).Settings,
                newValue);
        }

        /// <summary>
        /// Preset diameter chooser, built once from SelectableRadiiSettings. It is hidden for
        /// targets that have no selectable radius.
        /// </summary>
        [Property(PreferedTemplate = "SelectableValueLabelLeft", Order = 40)]
        public SelectableValue<object> DiameterOptions
        {
            get
            {
                if (_diameterOptions != null)
                    return _diameterOptions;

                var settings = new SelectableRadiiSettings(
                    () => Settings,
                    GetSetDiameterOptionCommand);

                _diameterOptions = SelectableValueBuilder.Create<object>(settings);

                _diameterOptions.VisibilityCheck = () =>
                {
                    return Settings.SelectedTargetType.DoesTargetHaveSelectableRadius();
                };

                return _diameterOptions;
            }
        }

        /// <summary>
        /// Sets this view model's whole Settings property, resolved via the identity accessor, so
        /// one command can change both the preset radius and the manual flag.
        /// </summary>
        public SetViewModelPropertyCommand GetSetDiameterOptionCommand(PlaySetProbeSettings newSettings)
        {
            return new(
                Facade,
                this.GetPropOrField(nameof(Settings)),
                Toy,
                toyVm => toyVm,
                newSettings);
        }

        [Property(PreferedTemplate = "TextEntryLabelLeft", Order = 60)]
        public LengthValue DiameterDisplayValue
        {
            get
            {
                if (_diameterDisplayValue != null)
                    return _diameterDisplayValue;

                _diameterDisplayValue = new LengthValue(
                    () => Facade,
                    () => Strings.CustomDiameter);

                _diameterDisplayValue.CommandWhenChanged = GetSetRadiusManuallyCommand;
                // Settings hold a radius, so the displayed diameter is double it: a radius of 5
                // shows as 10.
                _diameterDisplayValue.DataSource = () => Settings.ManuallyDefinedRadius * 2.0;
                _diameterDisplayValue.VisibilityCheck = () =>
                {
                    // Shown only in manual mode and only for a target with a selectable radius.
                    return Settings.RadiusIsDefinedManually && Settings.SelectedTargetType.DoesTargetHaveSelectableRadius();
                };

                return _diameterDisplayValue;
            }
        }

        /// <summary>
        /// Halves the entered diameter before storing it, so an entry of 12 stores a radius of 6.
        /// </summary>
        public SetViewModelPropertyCommand GetSetRadiusManuallyCommand(double newDiameter)
        {
            return new(
                Facade,
                Settings.GetPropOrField(nameof(Settings.ManuallyDefinedRadius)),
                Toy,
                toyVm => ((PlaySetProbeViewModel)toyVm).Settings,
                newDiameter / 2.0);
        }

        protected override string PickInstrumentStepLabel => PromptingStrings.Select_the_Target_Instrument;

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            ObserveInstrumentChanges();
            CheckAndShowTargetNotSelectableToast();
        }

        private void ObserveInstrumentChanges()
        {
            // Disposing first keeps repeated refreshes from stacking callbacks on the same
            // instrument.
            _instrumentObserver?.Dispose();

            _instrumentObserver = InstrumentObservables.WhenTargetsChange(Toy, Facade, () =>
            {
                Facade.RequestRefresh(this);
            });
        }

        /// <summary>
        /// Keeps at most one toast. It is shown when the instrument's target list lacks the
        /// selection, and disposed once the target is offered, the list is null or no instrument is
        /// connected.
        /// </summary>
        private void CheckAndShowTargetNotSelectableToast()
        {
            if (TargetInstrumentIsConnected(out LiveInstrumentViewModel liveInstVm))
            {
                var availableTargets = liveInstVm.SelectableTargetsViewModels?
                    .Select(sTargetVm => sTargetVm.SelectableTarget.targAtt.targType)
                    .ToList();

                if (availableTargets?.Contains(Settings.SelectedTargetType) == false)
                {
                    if (_warningToast == null)
                        _warningToast = TargetNotSelectableToast.Show(Settings.SelectedTargetType);
                }
                else
                {
                    _warningToast?.Dispose();
                    _warningToast = null;
                }
            }
            else
            {
                _warningToast?.Dispose();
                _warningToast = null;
            }
        }

        /// <summary>
        /// Releases the toast and the instrument subscription.
        /// </summary>
        protected override void OnDispose()
        {
            _warningToast?.Dispose();
            _instrumentObserver?.Dispose();
        }
    }
}
