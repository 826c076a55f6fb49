/*
 * Exposes a caliper feature toy's settings, input sources, and nominal and actual lengths as
 * display properties, arranged into groups by attributes. Each property is created on first read
 * and cached in a field. It reads the toy through a data source, is usually disabled while the toy
 * is locked, and turns a user edit into a command. The two buttons do not return a command; they
 * start prompt workflows whose steps get the toy through a ToyHolder.
 * OnViewModelCreatedWithinPrompt sets DisableForPrompt, which turns those buttons off, and
 * criteria and callout helpers are built lazily around this view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Geometry;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps.Caliper;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys
{
    [Blur("CaliperFeatureToyViewModel")]
    public class CaliperFeatureToyViewModel : ToyViewModel<CaliperFeatureToy>, ICriteria, ICalloutProvider, IRespondToRename
    {
        /// <summary>
        /// Backing fields for the lazily built display values; each stays null until its property
        /// is first read, and is reused afterwards.
        /// </summary>
        private LengthValue _firstPadRadiusDisplay;
        private BoolValue _lockPadRadiusDisplay;
        private LengthValue _secondPadRadiusDisplay;
        private LengthValue _searchLengthDisplay;
        private TextValue _caliperType;
        private SelectableValue<CaliperMode> _firstPadCaliperMode;
        private SelectableValue<CaliperMode> _secondPadCaliperMode;

        private ButtonValue _setLocationsInput;
        private ButtonValue _directionFeature;
        private TextValue _firstNominalInput;
        private TextValue _firstActualInput;
        private TextValue _secondNominalInput;
        private TextValue _secondActualInput;
        private LengthValue _nominalDisplay;
        private LengthValue _actualDisplay;

        #region Settings Group

        /// <summary>
        /// The settings container starts expanded; it and the inputs container share order 75.
        /// </summary>
        [Container(Group.Settings, Group.None, 1000, Order = 75)]
        public ContainerDetail SettingsContainer { get; } = new() { IsExpanded = true };

        /// <summary>
        /// The three CaliperLockedRadius properties, ordered 5, 6 and 7, put the lock toggle
        /// between the two radii. An edit here raises SetCaliperPadRadiusCommand with true, and the
        /// second radius passes false.
        /// </summary>
        [Property(Group.Settings, order: 5, Composite = CompositeGroup.CaliperLockedRadius)]
        public LengthValue FirstPadRadiusDisplay => _firstPadRadiusDisplay ??= new(
            () => Facade,
            () => PropertyStrings.First)
        {
            DataSource = () => Toy.FirstPadRadius,
            EnabledCheck = () => !Toy.Locked,
            CommandWhenChanged = v => new SetCaliperPadRadiusCommand(Facade, Toy, true, v)
        };
        
        /// <summary>
        /// The toggle sends the toy to the lock command as a one-item list from YieldList.
        /// </summary>
        [Property(Group.Settings, order: 6, Composite = CompositeGroup.CaliperLockedRadius)]
        public BoolValue LockPadRadiusDisplay => _lockPadRadiusDisplay ??= new(() => PropertyStrings.Pad_Radius)
        {
            DataSource = () => Toy.LockPadRadii,
            EnabledCheck = () => !Toy.Locked,
            CommandWhenChanged = state => new LockOrUnlockCaliperPadRadiusCommand(Facade, Toy.YieldList(), state)
        };
        
        /// <summary>
        /// Beyond the toy lock, this field is also disabled while the pad radii are locked, so at
        /// that time only the first radius can be typed in.
        /// </summary>
        [Property(Group.Settings, order: 7, Composite = CompositeGroup.CaliperLockedRadius)]
        public LengthValue SecondPadRadiusDisplay => _secondPadRadiusDisplay ??= new(
            () => Facade,
            () => PropertyStrings.Second)
        {
            DataSource = () => Toy.SecondPadRadius,
            EnabledCheck = () => !Toy.LockPadRadii && !Toy.Locked,
            CommandWhenChanged = v => new SetCaliperPadRadiusCommand(Facade, Toy, false, v)
        };
        
        /// <summary>
        /// The member is named by nameof, so renaming SearchLength keeps the generic set command
        /// pointed at the right member.
        /// </summary>
        [Property(Group.Settings, preferedTemplate: nameof(DisplayProperty.TextEntryLabelLeft), order: 8)]
        public LengthValue SearchLengthDisplay => _searchLengthDisplay ??= new(
            () => Facade,
            () => PromptingStrings.Search_Length,
            DisplayPropertyTooltip.CaliperSearchLength)
        {
            DataSource = () => Toy.SearchLength,
            EnabledCheck = () => !Toy.Locked,
            CommandWhenChanged = v => new SetPropertyOrFieldCommand(Facade, Toy.Yield(), nameof(CaliperFeatureToy.SearchLength), v, Toy.Yield())
        };

        /// <summary>
        /// Shows the translated name of the caliper type instead of the raw enum value. Order 15
        /// places it after the two pad modes, which are 10 and 11.
        /// </summary>
        [Property(Group.Settings, isReadOnly: true, Order = 15, Intersectable = false, PreferedTemplate = nameof(DisplayProperty.TextReadOnlyLabelLeft))]
        public TextValue CaliperType => _caliperType ??= new(
            () => Facade,
            () => Strings.Type,
            isReadOnly: true)
        {
            DataSource = () => Toy.CaliperType.GetLocalizationKey().Translate(),
            EnabledCheck = () => !Toy.Locked
        };
        
        [Property(Group.Settings, isReadOnly: true, Order = 10, Intersectable = false, Composite = CompositeGroup.CaliperMode)]
        public SelectableValue<CaliperMode> FirstPadCaliperMode
        {
            // The selector is built only on the first get; later reads return the cached instance
            // with its command and enabled check already attached.
            get
            {
                if (_firstPadCaliperMode is null)
                {
                    // Every CaliperMode value is offered as a choice, and the current choice is
                    // read from the toy's first-pad mode.
                    _firstPadCaliperMode =
                        new SelectableValue<CaliperMode>(false, () => Enum.GetValues(typeof(CaliperMode)).Cast<CaliperMode>(), () => Toy.FirstPadCaliperMode,
                            () => PropertyStrings.First);
                    // A new mode is written to FirstPadCaliperMode through the generic set
                    // command, with the member named by nameof.
                    _firstPadCaliperMode.CommandWhenChanged = val =>
                        new SetPropertyOrFieldCommand(Facade, Toy.Yield(), nameof(CaliperFeatureToy.FirstPadCaliperMode), val, Toy.Yield());
                    _firstPadCaliperMode.EnabledCheck = () => !Toy.Locked;
                }
                
                return _firstPadCaliperMode;
            }
        }
        
        [Property(Group.Settings, isReadOnly: true, Order = 11, Intersectable = false, Composite = CompositeGroup.CaliperMode)]
        public SelectableValue<CaliperMode> SecondPadCaliperMode
        {
            // Mirrors the first-pad selector, but reads and writes SecondPadCaliperMode.
            get
            {
                if (_secondPadCaliperMode is null)
                {
                    _secondPadCaliperMode =
                        new SelectableValue<CaliperMode>(false, () => Enum.GetValues(typeof(CaliperMode)).Cast<CaliperMode>(), () => Toy.SecondPadCaliperMode,
                            () => PropertyStrings.Second);
                    _secondPadCaliperMode.CommandWhenChanged = val =>
                        new SetPropertyOrFieldCommand(Facade, Toy.Yield(), nameof(CaliperFeatureToy.SecondPadCaliperMode), val, Toy.Yield());
                    _secondPadCaliperMode.EnabledCheck = () => !Toy.Locked;
                }
                
                return _secondPadCaliperMode;
            }
        }
        
        #endregion
        
        #region Inputs Group

        [Container(Group.Inputs, Group.None, 1000, Order = 75)]
        public ContainerDetail InputsContainer { get; } = new() { IsExpanded = true };

        /// <summary>
        /// The two label arguments are the same localized string.
        /// </summary>
        [Property(Group.Inputs, preferedTemplate: nameof(DisplayProperty.ButtonNoLabel), order: 10)]
        public ButtonValue SetLocationsInput => _setLocationsInput ??= new(
            () => PropertyStrings.Redefine_Pad_Locations,
            () => PropertyStrings.Redefine_Pad_Locations)
        {
            OnUserClicked = () =>
            {
                // The holder gives the prompt step access to this toy.
                var prompt = new ToyHolder<CaliperFeatureToy> { Toy = Toy };
                
                var promptSteps = new List<IPromptStep>
                {
                    new RedefineCaliperPadLocationsStep(Facade, prompt)
                };
                Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, promptSteps, () => PromptingStrings.Select_Caliper_Input));
                return null;
            },
            EnabledCheck = () => !Toy.Locked && !DisableForPrompt
        };
        
        /// <summary>
        /// The label shows the first direct child of the first-pad direction bucket that implements
        /// IDirection and has a valid direction, or None when the bucket is null or holds no such
        /// child. The button is hidden for Center calipers.
        /// </summary>
        [Property(Group.Inputs, preferedTemplate: nameof(DisplayProperty.CapsuleLabelLeft), order: 10)]
        public ButtonValue DirectionFeatureValue => _directionFeature ??= new(
            () => PropertyStrings.Direction_Feature,
            () =>
            {
                var directionFeatureBucket = Toy.GetFirstPadDirectionBucket();
                var directionFeature = directionFeatureBucket?.GetDirectChildToys().FirstOrDefault(t => t is IDirection d && d.GetDirection().IsValid());
                return directionFeature?.Name ?? Strings.None;
            })
        {
            // Every click starts with the direction step. For Edge calipers, a location step is
            // added only when the first-pad reference bucket has a point toy.
            OnUserClicked = () =>
            {
                var prompt = new ToyHolder<CaliperFeatureToy> { Toy = Toy };
                
                var promptSteps = new List<IPromptStep>
                {
                    new AddCaliperDirectionStep(Facade, prompt),
                };
                
                var firstPadNominals = Toy.GetFirstPadReferenceBucket().GetDirectChildToys().ToList();
                if (Toy.CaliperType == GARSALIA.Data.Metrology.MetrologyBuilding_Toys.CaliperType.Edge)
                {
                    // Example for an Edge caliper: a point plus any child that is an
                    // IProjectionTarget adds the nominal location step; a point with no such child
                    // adds the actual location step; with no point, no extra step is added. Other
                    // caliper types get only the direction step.
                    var hasPoint = firstPadNominals.Any(t => t is PointToyBase);
                    var hasPointCapable = firstPadNominals.Any(t => t is IProjectionTarget);
                    if (hasPoint)
                    {
                        if (hasPointCapable)
                            promptSteps.Add(new AddCaliperNominalLocationStep(Facade, prompt, true));
                        else
                            promptSteps.Add(new AddCaliperActualLocationStep(Facade, prompt, true));
                    }
                }
                
                Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, promptSteps, () => PromptingStrings.Select_Caliper_Input));
                return null;
            },
            EnabledCheck = () => !Toy.Locked && !DisableForPrompt,
            VisibilityCheck = () => Toy.CaliperType != GARSALIA.Data.Metrology.MetrologyBuilding_Toys.CaliperType.Center
        };
        
        [Property(Group.Inputs, preferedTemplate: nameof(DisplayProperty.TextReadOnlyLabelLeft), order: 11)]
        public TextValue FirstNominalInput => _firstNominalInput ??= new(
            () => Facade,
            () => PropertyStrings.First_Pad_Nominal,
            isReadOnly: true)
        {
            DataSource = () =>
            {
                // Point toys are skipped even when they are projection targets, so a point added
                // as a location is not shown as the first-pad nominal.
                var toy = Toy.GetFirstPadReferenceBucket()
                        .GetDirectChildToys()
                        .FirstOrDefault(t => t is IProjectionTarget && t is not PointToyBase);
                if (toy is null)
                    return Strings.None;
                return toy.Name;
            }
        };
        
        [Property(Group.Inputs, preferedTemplate: nameof(DisplayProperty.TextReadOnlyLabelLeft), order: 12)]
        public TextValue FirstActualInput => _firstActualInput ??= new(
            () => Facade,
            () => PropertyStrings.First_Pad_Actual,
            isReadOnly: true)
        {
            DataSource = () =>
            {
                // Only clouds, meshes and point groups count as measured data, gathered in that
                // type order.
                var toys = Toy.GetFirstPadActualBucket().GetChildToysAndDrillContainers();
                var measuredThings = new List<Toy>();
                measuredThings.AddRange(toys.OfType<Cloud>());
                measuredThings.AddRange(toys.OfType<MeshToy>());
                measuredThings.AddRange(toys.OfType<PointGroupToy>());

                // With none, the text is None; with one, its name is shown; with two or more, for
                // example a cloud and a mesh, the multiple watermark is shown.
                if (measuredThings.Count == 0)
                    return Strings.None;

                if (measuredThings.Count == 1)
                    return measuredThings.First().Name;

                return DisplayProperty.MultipleWatermark;
            }
        };
        
        [Property(Group.Inputs, preferedTemplate: nameof(DisplayProperty.TextReadOnlyLabelLeft), order: 13)]
        public TextValue SecondNominalInput => _secondNominalInput ??= new(
            () => Facade,
            () => PropertyStrings.Second_Pad_Nominal,
            isReadOnly: true)
        {
            DataSource = () =>
            {
                // Same rule as the first-pad nominal, applied to the second-pad reference bucket.
                var toy = Toy.GetSecondPadReferenceBucket()
                        .GetDirectChildToys()
                        .FirstOrDefault(t => t is IProjectionTarget && t is not PointToyBase);
                if (toy is null)
                    return Strings.None;
                return toy.Name;
            }
        };
        
        [Property(Group.Inputs, preferedTemplate: nameof(DisplayProperty.TextReadOnlyLabelLeft), order: 14)]
        public TextValue SecondActualInput => _secondActualInput ??= new(
            () => Facade,
            () => PropertyStrings.Second_Pad_Actual,
            isReadOnly: true)
        {
            DataSource = () =>
            {
                // Same counting as the first-pad actual, applied to the second-pad actual bucket.
                var toys = Toy.GetSecondPadActualBucket().GetChildToysAndDrillContainers();
                var measuredThings = new List<Toy>();
                measuredThings.AddRange(toys.OfType<Cloud>());
                measuredThings.AddRange(toys.OfType<MeshToy>());
                measuredThings.AddRange(toys.OfType<PointGroupToy>());

                if (measuredThings.Count == 0)
                    return Strings.None;

                if (measuredThings.Count == 1)
                    return measuredThings.First().Name;

                return DisplayProperty.MultipleWatermark;
            }
        };
        
        #endregion

        #region Nominal Group
        
        /// <summary>
        /// The Nominal (150) and Actual (200) containers come after Settings and Inputs (75).
        /// </summary>
        [Container(Group.Nominal, Group.None, 1000, Order = 150)]
        public ContainerDetail NominalGroup { get; } = new() { IsExpanded = true };
        
        /// <summary>
        /// This value is read-only; null-conditionals make it empty when there is no caliper toy or
        /// it has no nominal.
        /// </summary>
        [Property(Group.Nominal, composite: CompositeGroup.None, preferedTemplate: nameof(DisplayProperty.TextEntryLabelLeft),
            order: 5)]
        public LengthValue NominalDisplay => _nominalDisplay ??= new(
            () => Facade,
            () => Strings.Length,
            readOnly: true)
        {
            DataSource = () => Toy.GetCaliperToy()?.Nominal?.Length,
            EnabledCheck = () => !Toy.Locked
        };
        
        #endregion
        
        #region Measured Group
        
        [Container(Group.Actual, Group.None, 1000, Order = 200)]
        public ContainerDetail ActualGroup { get; } = new() { IsExpanded = true };
        
        /// <summary>
        /// This matches the nominal length, but reads the caliper toy's actual instead.
        /// </summary>
        [Property(Group.Actual, composite: CompositeGroup.None, preferedTemplate: nameof(DisplayProperty.TextEntryLabelLeft),
            order: 5)]
        public LengthValue ActualDisplay => _actualDisplay ??= new(
            () => Facade,
            () => Strings.Length,
            readOnly: true)
        {
            DataSource = () => Toy.GetCaliperToy()?.Actual?.Length,
            EnabledCheck = () => !Toy.Locked
        };
        
        /// <summary>
        /// Adds the view model of the toy's caliper toy to the base set of view models affected by
        /// this one.
        /// </summary>
        public override HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety safety = null)
        {
            var set = base.GraphicItemsIAffect(safety);
            var caliperViewModel = Facade.ViewModelManager.ViewModelForToy(Toy.GetCaliperToy());
            set.Add(caliperViewModel);
            return set;
        }
        
        #endregion

        /// <summary>
        /// This is built once, with this view model, the frame method and the active criteria.
        /// </summary>
        [Refreshable]
        public ITolerancedCriteriaSetProvider CriteriaSetProvider => _criteriaSetProvider ??= new TolerancedCriteriaSetProvider(this, GetFrameOfReference, ActiveCriteria);

        /// <summary>
        /// Uses the reporting frame's transform when the toy has a reporting frame, and the
        /// building's working frame otherwise. It is passed as a method, so the provider can ask
        /// for the frame again rather than keep a fixed value.
        /// </summary>
        private NTransform GetFrameOfReference()
        {
            return Toy.ReportingFrame?.Transform ?? Facade.Building.Converter.WorkingFrame;
        }

        /// <summary>
        /// Only the caliper length criterion is active, and it is switched on by default.
        /// </summary>
        public ActiveCriteria ActiveCriteria => _activeCriteria ??= new ActiveCriteria(new Dictionary<GARSALIA.Data.Metrology.Criteria, bool>{{GARSALIA.Data.Metrology.Criteria.Length, true}});

        /// <summary>
        /// Callout information is created once, around this view model, and then cached.
        /// </summary>
        public ICalloutInformation CalloutInfo => _calloutInfo ??= new CaliperFeatureCalloutInformation(this);

        /// <summary>
        /// This is null when the toy has no reporting frame.
        /// </summary>
        public string ReportingFrame => Toy.ReportingFrame?.Name;

        /// <summary>
        /// Explicit interface implementation that exposes the same toy as an
        /// IToyWithTolerancedCriteriaSet.
        /// </summary>
        IToyWithTolerancedCriteriaSet IToyViewModel<IToyWithTolerancedCriteriaSet>.Toy => Toy;
        
        private ITolerancedCriteriaSetProvider _criteriaSetProvider;
        private ActiveCriteria _activeCriteria;
        /// <summary>
        /// Constructors: from a serializer, from a toy and facade, and from another view model of
        /// the same toy type.
        /// </summary>
        protected CaliperFeatureToyViewModel(BlurSerializer s) : base(s) { }
        public CaliperFeatureToyViewModel(CaliperFeatureToy toy, IFacade facade) : base(toy, facade) { }
        public CaliperFeatureToyViewModel(ToyViewModel<CaliperFeatureToy> source) : base(source) { }
        public override string IconResource => "CaliperIcon";
        
        private ICalloutInformation _calloutInfo;

        /// <summary>
        /// Only OnViewModelCreatedWithinPrompt sets this, and both prompt-launching buttons check
        /// it in their enabled checks.
        /// </summary>
        public bool DisableForPrompt { get; private set; }
        /// <summary>
        /// The flag is set before the refreshes, so the buttons re-evaluate their enabled checks
        /// against the new prompt state.
        /// </summary>
        public override void OnViewModelCreatedWithinPrompt(bool promptIsActive = true)
        {
            base.OnViewModelCreatedWithinPrompt(promptIsActive);
            
            DisableForPrompt = promptIsActive;
            DirectionFeatureValue.ProcessorRefresh();
            SetLocationsInput.ProcessorRefresh();
            CaliperType.ProcessorRefresh();
        }

        /// <summary>
        /// On a rename, the base helper is asked to rename the prescribed caliper direction child,
        /// and it gets the running list of renamed toys.
        /// </summary>
        public void OnToyRenamed(List<Toy> runningListOfRenamedToys)
        {
            RenamePrescribedChildIfApplicable(PrescribedChild.CaliperDirection, runningListOfRenamedToys);
        }
    }
}
