/*
 * A view model exposes a cylinder behavior's fit settings as bindable values for an
 * attribute-driven settings panel. Each property getter builds its value object on first access
 * and caches it in a backing field. Each value reads the current setting through a `DataSource`
 * delegate. On user edit it returns a `SetPropertyOrFieldCommand` that names the settings member
 * to write and passes `Toy`. The shown enabled checks turn editing off while `Toy` is locked, and
 * the locked radius also needs its toggle on.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting.Geometry;
using System.Collections.Generic;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings
{
    [Blur]
    public class CylinderBehaviorSettingsViewModel : GeometryBehaviorSettingsViewModel<CylinderBehavior>
    {
        /// <summary>
        /// Built once by `RadialSettings` and reused after that.
        /// </summary>
        private RadialSettingsBindable _radialSettings;

        private BoolValue _reverseDirection;

        /// <summary>
        /// Selector for `DesiredFitAlgorithm`; its choices come from `_fitTypes` through a
        /// delegate, so the list is read again each time the selector asks for it.
        /// </summary>
        private SelectableValue<CylinderFit.FitType> _fitType;
        private List<CylinderFit.FitType> _fitTypes;

        private BoolValue _matchNominalDirectionDisplay;

        private LabelValue _lockRadiusLabel;
        private BoolValue _useLockedRadius;
        private LengthValue _lockedRadius;

        private BoolValue _useExhaustiveSearch;

        /// <summary>
        /// Constructor that takes a `BlurSerializer`, matching the `[Blur]` attribute on the class;
        /// it only forwards to the base.
        /// </summary>
        protected CylinderBehaviorSettingsViewModel(BlurSerializer s) : base(s) { }
        
        public CylinderBehaviorSettingsViewModel(IFacade facade, Construction toy, CylinderBehavior beh) : base(facade, toy, beh)
        {
        }

        /// <summary>
        /// Caches in the inherited `_cloudExtractionSettingsBindable` field. `Toy as
        /// GeometryConstruction` passes null when `Toy` is not a `GeometryConstruction`.
        /// </summary>
        [Drillable(Group.None)]
        public override IGeometryConstructionCloudExtractionSettingsBindable CloudExtractionSettingsBindable => _cloudExtractionSettingsBindable ?? (_cloudExtractionSettingsBindable =
            new CylinderGeometryConstructionCloudExtractionSettingsBindable(_facade, Toy as GeometryConstruction));

        /// <summary>
        /// The delegate is evaluated by the bindable, so it reaches whatever `Radial` object the
        /// settings hold at that moment instead of a copy taken now.
        /// </summary>
        [Drillable(Group.Geomfit_Settings)]
        public RadialSettingsBindable RadialSettings => _radialSettings ?? (_radialSettings =
            new RadialSettingsBindable(_facade, Toy, () => Behavior.CylinderBehaviorSettings.Radial));

        /// <summary>
        /// Unlike the other toggles, this one uses `CommandWhenChanged`, which receives the new
        /// value as `val` instead of reading `BuildingValue` from the backing field.
        /// </summary>
        [Property(Group.Output, true, 1000, null,
            CompositeGroup.None, false, false, PreferedTemplate = "BoolEntryLabelLeft", Order = 1)]
        public BoolValue MatchNominalDirectionDisplay =>
            _matchNominalDirectionDisplay ?? (_matchNominalDirectionDisplay = new BoolValue(
                () => Strings.MatchNominalDirection, DisplayProperties.DisplayPropertyTooltip.MatchNominalDirectionTooltip) {
                DataSource = () => Behavior.CylinderBehaviorSettings.MatchNominalDirection,
                CommandWhenChanged = val => new SetPropertyOrFieldCommand(_facade, Behavior.TypedSettings, nameof(CylinderBehaviorSettings.MatchNominalDirection), val, Toy),
                EnabledCheck = () => !Toy.Locked
            });

        /// <summary>
        /// The `OnUserChanged` lambda reads `_reverseDirection`, which is already assigned when a
        /// user change runs it, since that happens after the getter has stored the object.
        /// </summary>
        [Property(Group.Output, true, 1000, null,
            CompositeGroup.None, false, false, PreferedTemplate = "BoolEntryLabelLeft", Order = 2)]
        public BoolValue ReverseDirection =>
            _reverseDirection ?? (_reverseDirection = new BoolValue(() => Strings.Reverse_Direction) {
                DataSource = () => Behavior.CylinderBehaviorSettings.ReverseDirection,
                OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, Behavior.TypedSettings, nameof(CylinderBehaviorSettings.ReverseDirection), _reverseDirection.BuildingValue, Toy),
                EnabledCheck = () => !Toy.Locked
            });

        /// <summary>
        /// Shares `CompositeGroup.LockedRadius` with `LockedRadius`, so the toggle and the radius
        /// are grouped as one composite entry.
        /// </summary>
        [Property(Group.Geomfit_Settings, true, 50, null, CompositeGroup.None, false, false, Composite = CompositeGroup.LockedRadius)]
        public BoolValue UseLockedRadius => _useLockedRadius ?? (_useLockedRadius =
                                                new BoolValue(() => PropertyStrings.UseLockRadius)
                                                {
                                                    DataSource = () => Behavior.CylinderBehaviorSettings.UseLockedRadius,
                                                    OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, Behavior.CylinderBehaviorSettings, nameof(CylinderBehaviorSettings.UseLockedRadius), _useLockedRadius.BuildingValue, Toy),
                                                    EnabledCheck = () => !Toy.Locked
                                                });
            
        /// <summary>
        /// `EnabledCheck` reads `UseLockedRadius.BuildingValue`, so the radius box follows the
        /// toggle's pending value, not only the saved setting. `MinValue = 1e-14` puts zero and
        /// negative radii below the allowed range.
        /// </summary>
        [Property(Group.Geomfit_Settings, true, 50, null, CompositeGroup.None, false, false, Composite = CompositeGroup.LockedRadius)]
        public LengthValue LockedRadius => _lockedRadius ?? (_lockedRadius =
                                               new LengthValue(() => _facade, () => PropertyStrings.LockRadius, DisplayProperties.DisplayPropertyTooltip.None,
                                                   false) {
                                                   DataSource = () => Behavior.CylinderBehaviorSettings.LockedRadius,
                                                   OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, Behavior.CylinderBehaviorSettings, nameof(CylinderBehaviorSettings.LockedRadius), _lockedRadius.BuildingValue, Toy),
                                                   EnabledCheck = () => !Toy.Locked && UseLockedRadius.BuildingValue,
                                                   MinValue = 1e-14
                                               });

        [Property(Group.Geomfit_Settings, true, 55, null, CompositeGroup.None, false, false, PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue UseExhaustiveSearch => _useExhaustiveSearch ?? (_useExhaustiveSearch =
            new BoolValue(() => PropertyStrings.UseExhaustiveSearch) {
                DataSource = () => Behavior.CylinderBehaviorSettings.UseExhaustiveSearch,
                OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, Behavior.CylinderBehaviorSettings, nameof(CylinderBehaviorSettings.UseExhaustiveSearch), _useExhaustiveSearch.BuildingValue, Toy),
                EnabledCheck = () => !Toy.Locked
            });

        /// <summary>
        /// Each choice is shown by translating its localization key. A change writes
        /// `_fitType.CurrentSelection` into `DesiredFitAlgorithm` and raises
        /// `SelectedItemChangedEvent`, as listed in `GenerateEvents`.
        /// </summary>
        [Property(Group.Geomfit_Settings, true, 52, null, CompositeGroup.None, false, false,
            GenerateEvents = new[] {typeof(SelectedItemChangedEvent)}, PreferedTemplate = "ComboBoxLabelLeft")]
        public SelectableValue<CylinderFit.FitType> FitType => _fitType ?? (_fitType = new SelectableValue<CylinderFit.FitType>(false, () => _fitTypes, () => Behavior.CylinderBehaviorSettings.DesiredFitAlgorithm,
            () => Strings.Fit_Type, DisplayPropertyTooltip.None, () => !Toy.Locked, (x) => x.GetLocalizationKey().Translate())
            {
                OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, Behavior.TypedSettings, nameof(CylinderBehaviorSettings.DesiredFitAlgorithm),
                    _fitType.CurrentSelection, Toy)
            });
    }
}
