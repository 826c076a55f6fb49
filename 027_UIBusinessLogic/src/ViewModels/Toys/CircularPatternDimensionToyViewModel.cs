/*
 * Presents a circular pattern dimension toy in the property panel and keeps its tolerance criteria
 * across saves. Settings and input properties are built lazily on first access. They write changes
 * back to the toy through property-setting commands, while the features and origin inputs start
 * prompt workflows. The active criteria feed the criteria set provider, which measures in the
 * toy's reporting frame or the working frame. The runtime constructor builds the frozen-display
 * property at once; a deserialized instance does so only in OnFacadeAssigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
#pragma warning disable IDE0060 // Remove unused parameter

namespace UI.BusinessLogic.ViewModels.Toys
{
    using Criteria = GARSALIA.Data.Metrology.Criteria;

    /// <summary>
    /// Saved schema is 1. The deserializing constructor reads anything older in the settings-based
    /// criteria format.
    /// </summary>
    [Blur(nameof(CircularPatternDimensionToyViewModel), 1)]
    public class CircularPatternDimensionToyViewModel : ToyViewModel<CircularPatternDimensionToy>,
        ICriteria, ICalloutProvider
    {
        #region Fields
        private ContainerDetail? _patternInputs;
        private ContainerDetail? _dimensionSettingsContainer;
        private BoolValue? _shouldClosePattern;
        private BoolValue? _dimensionFromPrevious;
        private UnitlessIterator? _radiusFactor;
        private PromptInputsWrapper? _featuresInputWrapper;
        private ButtonValue? _originInputSelected;
        private CircularPatternDimensionCalloutInformation? _calloutInfo;
        private ITolerancedCriteriaSetProvider? _criteriaSetProvider;
        private ActiveCriteria? _activeCriteria;
        #endregion

        #region Constructors
        public CircularPatternDimensionToyViewModel(CircularPatternDimensionToy toy, IFacade facade) : base(toy, facade)
        {
            CommonInit();
        }

        /// <summary>
        /// Schema 0 stored criteria as ActiveCriteriaSettings, which are converted here. Schema 1
        /// and later store ActiveCriteria directly, matching what Serialize writes.
        /// </summary>
        protected CircularPatternDimensionToyViewModel(BlurSerializer s) : base(s)
        {
            if (s.GetSavedSchema<CircularPatternDimensionToyViewModel>(this) < 1)
            {
                var settings = (ActiveCriteriaSettings?)s.ReadObject();
                _activeCriteria = settings?.ToActiveCriteria();
            }
            else
            {
                _activeCriteria = (ActiveCriteria?)s.ReadObject();
            }

            // Gives any default criterion missing from the saved set a starting state. When
            // nothing was saved this is skipped, and ActiveCriteria builds fresh defaults on first
            // access.
            _activeCriteria?.SetOrAddActiveStartingStates(GetDefaultCriteria());
        }
        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            // The deserializing constructor does not call CommonInit, so for restored instances
            // the frozen-display property is created here.
            CommonInit();
        }

        private void CommonInit()
        {
            IsFrozenDisplay = GetFrozenDisplayProperty();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            // Written after the base data, in the order the schema 1 constructor reads it back.
            s.Write((object?)_activeCriteria);
        }


        #endregion

        #region View Model Properties

        [Container(Group.PatternInputs, Group.None, Order = 50)]
        public ContainerDetail PatternInputs => _patternInputs ??= new ContainerDetail() { IsExpanded = true, IsContentLocked = () => Toy.Locked, };

        [Container(Group.Settings, Group.None, Order = 100)]
        public ContainerDetail DimensionSettingsContainer => _dimensionSettingsContainer ??= new ContainerDetail() { IsExpanded = true, IsContentLocked = () => Toy.Locked, };

        public override string IconResource => "PatternDimensionIcon";
        /// <summary>
        /// Adds the affected graphics of the features bucket, origin bucket and dimension node to
        /// the base set. A view model already seen by the RecursionSafety returns an empty set,
        /// which stops cycles. This one is pushed before recursing and popped before returning.
        /// </summary>
        public override HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety? safety = null)
        {
            if (safety == null)
            {
                safety = new RecursionSafety();
            }
            else if (safety.HaveBeenHereBefore(this))
            {
                return new HashSet<IToyViewModel>();
            }

            safety.Push(this);

            var set = base.GraphicItemsIAffect(safety);

            if (Facade.ViewModelManager.ViewModelForToy(Toy.GetFeaturesBucket()) is { } fb)
            {
                set.UnionWith(fb.GraphicItemsIAffect(safety));
            }

            if (Facade.ViewModelManager.ViewModelForToy(Toy.GetOriginBucket()) is { } ob)
            {
                set.UnionWith(ob.GraphicItemsIAffect(safety));
            }

            if (Facade.ViewModelManager.ViewModelForToy(Toy.GetDimensionNode()) is { } pattern)
            {
                set.UnionWith(pattern.GraphicItemsIAffect(safety));
            }

            safety.Pop();
            return set;
        }



        #endregion
        #region Container Properties

        [Property(Group.None, true, 5, null, CompositeGroup.None, false, false, PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue IsFrozenDisplay { get; private set; }

        /// <summary>
        /// Closing the circle is editable only when each hole is dimensioned from the previous one
        /// and the toy is unlocked.
        /// </summary>
        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Group = Group.Settings, PreferedTemplate = "BoolEntryLabelLeft", Intersectable = true, Order = 10)]
        public BoolValue ShouldClosePattern => _shouldClosePattern ??= new(() => PropertyStrings.Close_Pattern, DisplayPropertyTooltip.None)
        {
            DataSource = () => Toy.CloseCircle,
            OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy, nameof(Toy.CloseCircle), _shouldClosePattern.BuildingValue, Toy),
            EnabledCheck = () => Toy.RelativeAngleDimensions && !Toy.Locked
        };

        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Group = Group.Settings, PreferedTemplate = "BoolEntryLabelLeft", Intersectable = true, Order = 15)]
        public BoolValue DimensionFromPrevious => _dimensionFromPrevious ??= new(() => PropertyStrings.Dimension_Each_Hole_from_Previous, DisplayPropertyTooltip.None)
        {
            DataSource = () => Toy.RelativeAngleDimensions,
            OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy, nameof(Toy.RelativeAngleDimensions), _dimensionFromPrevious.BuildingValue, Toy),
            EnabledCheck = () => !Toy.Locked
        };

        /// <summary>
        /// Keeps RadiusFactorForDimensions between 0.1 and 10. The inner value issues a command
        /// when edited, and the iterator's own callback runs the same command directly with Do().
        /// </summary>
        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Group = Group.Settings, PreferedTemplate = "UpDownLabelLeft", Intersectable = true, Order = 18)]
        public UnitlessIterator DimensionRadiusFactor => _radiusFactor ??= new(() => Facade, new(() => Facade, () => PropertyStrings.Dimension_Radius_Factor, DisplayPropertyTooltip.None, readOnly: false, lengthPrecision: -1) 
        { 
            DataSource = () => Toy.RadiusFactorForDimensions,
            CommandWhenChanged = (value) => new SetPropertyOrFieldCommand(Facade, Toy, nameof(Toy.RadiusFactorForDimensions), value, Toy),
            MinValue = .1,
            MaxValue = 10,
            EnabledCheck = () => !Toy.Locked
        }, value => new SetPropertyOrFieldCommand(Facade, Toy, nameof(Toy.RadiusFactorForDimensions), value, Toy).Do())
        {
            // The step is a fixed 0.005 whatever the current value, so going from 1.00 to 1.01
            // takes two steps.
            StepSizeFunction = value => .005,
        };

        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Group = Group.Settings, PreferedTemplate = "ButtonNoLabelIgnoreLock", Intersectable = true, Order = 20)]
        public MultiCriteriaButtonValue ShowCriteriaSet => GetShowCriteriaSetButtonValue();

        /// <summary>
        /// The only source is this toy, mapped to its features bucket, and the single prompt step
        /// is built over the same sources. Picking is allowed only outside an active prompt and
        /// when every source toy is unlocked.
        /// </summary>
        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Group = Group.PatternInputs, Intersectable = true, Order = 10, PreferedTemplate = "WrappedPhysicalToyInputsDataTemplateWithoutXYZ")]
        public PromptInputsWrapper FeaturesInputWrapper => _featuresInputWrapper ??= new PromptInputsWrapper(Facade, () => Toy.Yield(), 
            (sourceData) => sourceData.Cast<CircularPatternDimensionToy>().Select(ct => ct.GetFeaturesBucket()), sourceData =>
            {
                return new CircularPatternDimensionFeaturesStep(Facade, ()=> sourceData.Cast<CircularPatternDimensionToy>()).YieldList();
            }, () => Strings.Features,  () => PromptingStrings.Pick_the_pattern_features, 
                sourceData =>
                {
                    return !DisableForPrompt && sourceData.All(t => !t.Locked);
                });

        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Group = Group.PatternInputs, Intersectable = true, Order = 20, PreferedTemplate = "CapsuleLabelLeft")]
        public ButtonValue OriginInputSelector => _originInputSelected ??= new(() => PropertyStrings.Origin, ecp, DisplayPropertyTooltip.None, HorizontalAlignment.Stretch)
        {
            OnUserClicked = () =>
            {
                // The origin bucket is cleared before the origin step runs, so a new pick replaces
                // the earlier origin rather than adding to it.
                var steps = new List<IPromptStep>
                {
                    new ClearInputBucketStep(Facade, () => Toy.GetOriginBucket().Yield()),
                    new CircularPatternDimensionOriginStep(Facade, ()=>Toy)
                };
                Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, ()=> PropertyStrings.SelectPatternDimensionOrigin));
                // No command is returned; the change comes from the prompt workflow started above.
                return null;
            },
            EnabledCheck = () => !DisableForPrompt && !Toy.Locked
        };

        public bool DisableForPrompt { get; set; }
        public override void OnViewModelCreatedWithinPrompt(bool promptIsActive = true)
        {
            base.OnViewModelCreatedWithinPrompt(promptIsActive);
            // The flag is set before the refreshes so that both enabled checks, which read it, are
            // re-evaluated with the new value.
            DisableForPrompt = promptIsActive;
            FeaturesInputWrapper.ProcessorRefresh();
            OriginInputSelector.ProcessorRefresh();
        }


        public ICalloutInformation CalloutInfo => _calloutInfo ??= new CircularPatternDimensionCalloutInformation(this);

        public string? ReportingFrame => Toy.ReportingFrame?.Name;

        protected override void OnDispose()
        {
            // The lazy property supplies an instance even if the provider was never used before
            // disposal.
            CriteriaSetProvider.Dispose();
            base.OnDispose();
        }
        [Refreshable]
        public ITolerancedCriteriaSetProvider CriteriaSetProvider => _criteriaSetProvider ??= new TolerancedCriteriaSetProvider(this, GetFrameOfReference, ActiveCriteria);
        /// <summary>
        /// Falls back to the building's working frame when the toy has no reporting frame.
        /// </summary>
        private NTransform GetFrameOfReference() => Toy.ReportingFrame?.Transform ?? Facade.Building.Converter.WorkingFrame;


        public ActiveCriteria ActiveCriteria => _activeCriteria ??= new ActiveCriteria(GetDefaultCriteria());


        public bool InFeaturesPrompt { get; set; }
        public bool InOriginPrompt { get; set; }

        /// <summary>
        /// Starts from all GD&amp;T criteria active and turns on seven more. Dictionary.Add throws
        /// if the base set already holds one of these keys, so they must stay out of it.
        /// </summary>
        private Dictionary<Criteria, bool> GetDefaultCriteria()
        {
            var dict = ActiveCriteriaDefaults.AllGDTCriteriaActive;
            dict.Add(Criteria.GDTAngularity, true);
            dict.Add(Criteria.PatternAngles, true);
            dict.Add(Criteria.LinearRunoutFIM, true);
            dict.Add(Criteria.AngularRunoutFIM, true);
            dict.Add(Criteria.PatternRadii, true);
            dict.Add(Criteria.CircularLocation, true);
            dict.Add(Criteria.CustomMetric, true);
            return dict;
        }
        /// <summary>
        /// Exposes the same toy through the criteria-set interface.
        /// </summary>
        IToyWithTolerancedCriteriaSet IToyViewModel<IToyWithTolerancedCriteriaSet>.Toy => Toy;

        /// <summary>
        /// Label text for the origin capsule. It uses the view model name of the first toy under
        /// the origin bucket. When the bucket is missing or empty it falls back to the pick text.
        /// </summary>
        private string ecp()
        {
            var firstToy = Toy.GetOriginBucket()?.GetDescendentToysOfType<Toy>().FirstOrDefault();
            if (firstToy is not null)
            {
                return firstToy.GetViewModel(Facade).Name.BindableText;
            }
            return $"{Strings.Pick}";
        }

        #endregion
    }
}
