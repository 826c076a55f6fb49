/*
 * Presents an RPS alignment toy to the UI. Bindables and display values are built lazily on first
 * read and read the toy's current state. Three view flags (error magnitude, overall weight and
 * advanced) live on this view model rather than on the toy. Each flag is shown through a BoolValue
 * whose DataSource reads the backing field, and a change produces a SetViewModelPropertyCommand
 * naming that field, so edits go through the command system instead of direct assignment. The
 * flags are persisted by the serializer pair and exposed to scripting through their field
 * attributes. ProcessorRefresh also announces the constraint situation and the weight column
 * visibility, and OnDeleted tears down iterative mode and the error set before the base cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Bindables.Single.Alignments;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.Alignments
{
    [Blur("RpsAlignmentViewModel")]
    public class RpsAlignmentViewModel : AlignmentToyViewModel
    {
        #region Builder

        /// <summary>
        /// A view model built this way starts with all three view flags false; only the serializing
        /// constructor restores them.
        /// </summary>
        public RpsAlignmentViewModel(Alignment toy, IFacade facade) : base(toy, facade)
        {
        }

        /// <summary>
        /// Reads the three flags after the base data, in the same order Serialize writes them:
        /// advanced, magnitude, overall weight. Reordering either side shifts every later value in
        /// stored data.
        /// </summary>
        protected RpsAlignmentViewModel(BlurSerializer s) : base(s)
        {
            _useAdvanced = s.ReadBool();
            _useShowMagnitude = s.ReadBool();
            _useShowOverallWeight = s.ReadBool();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_useAdvanced);
            s.Write(_useShowMagnitude);
            s.Write(_useShowOverallWeight);
        }

        #endregion

        private AlignmentFeaturePoints _behavior;

        private RpsAlignmentSettingsBindable _settingsBindable;

        private FitSummaryAlignmentBindable _fitSummaryAlignmentBindable;

        private AlignmentFitDetailsBindable _errorSet;

        private RpsAlignmentFeatures _rpsAlignmentFeatures;
        private BoolValue _enableAdvanced;
        private TextValue _statusMessage;
        private BoolValue _showMagnitude;
        private BoolValue _showOverallWeight;
        private RpsAdvancedOptionsBindable _advancedOptionsBindable;
        private IterativeRpsSettingsBindable _iterativeRpsSettingsBindable;
        private ContainerDetail _featuresContainer;
        private ButtonValue _referenceFrameButton;

        public override string IconResource => "RpsAlignmentIcon";

        public AlignmentFeaturePoints Behavior
        {
            get
            {
                // Casts the toy's behavior on first read and keeps it, so later reads return that
                // same instance. The explicit cast throws if the behavior is of another type.
                return _behavior ?? (_behavior = (AlignmentFeaturePoints)Toy.Behavior);
            }
        }

        /// <summary>
        /// Both buckets are fetched from the toy on every read, not cached.
        /// </summary>
        public InputBucket ActualBucket => Toy.GetActualInputBucket();
        public InputBucket NominalBucket => Toy.GetNominalInputBucket();

        /// <summary>
        /// IsContentLocked is a delegate, so the lock follows Toy.Locked each time it is checked
        /// rather than the value at creation.
        /// </summary>
        [Container(Group.Features, Group.None, 1000, Order = 10)]
        public ContainerDetail FeaturesContainer => _featuresContainer ?? (_featuresContainer = new ContainerDetail
        {
            IsExpanded = true,
            IsContentLocked = () => Toy.Locked
        });


        [Drillable(Group.None)]
        public RpsAlignmentSettingsBindable SettingsBindable
        {
            get { return _settingsBindable ?? (_settingsBindable = new RpsAlignmentSettingsBindable(Facade, Toy.YieldList())); }
        }

        [Refreshable]
        public AlignmentFitDetailsBindable ErrorSet
        {
            get
            {
                if (_errorSet == null)
                {
                    // Chart visibility is a delegate over ShowMagnitude, so it follows the
                    // magnitude flag's current value whenever it is evaluated, without rebuilding
                    // this bindable.
                    _errorSet = new AlignmentFitDetailsBindable(Facade, Toy)
                    {
                        ErrorChartVisibility = () => ShowMagnitude.BuildingValue
                    };
                }
                return _errorSet;
            }
        }

        [Property(Group.Summary, false, 20, Composite = CompositeGroup.RpsAlignmentFitSummaryWithStatus)]
        public FitSummaryAlignmentBindable FitSummaryAlignmentBindable
        {
            get
            {
                // Reading this property also creates ErrorSet if it was not made yet, since the
                // summary is built around it.
                return _fitSummaryAlignmentBindable ??
                       // Pass a function for Toy.LastFit because the Toy.LastFit gets set after this vm is made and then it is out of sync
                       (_fitSummaryAlignmentBindable =
                           new FitSummaryAlignmentBindable(Facade, Toy, ErrorSet, () => Toy.LastFitResults,
                               IsOutsideTolerance));
            }
        }

        [Refreshable]
        public ButtonValue ReferenceFrameButton
        {
            get
            {
                if (_referenceFrameButton == null)
                {
                    // The label shows the toy's frame of reference, or, when it has none, the name
                    // of the first WorldFrameToy under the building's data node.
                    _referenceFrameButton = new ButtonValue(() => PropertyStrings.Reference_Frame, () =>
                        Toy.GetFrameOfReference()?.Name ?? Facade.Building.DataNode.GetDescendentToysOfType<WorldFrameToy>().First().Name)
                    {
                        OnUserClicked = () =>
                        {
                            // Clicking does not set the frame here: it opens a prompt workflow
                            // that starts with the frame-selection step for this toy, and the
                            // handler returns null instead of a command.
                            var firstStep = new SelectAlignmentReferenceFrameStep(Facade, () => Toy.Yield());

                            var promptWorkflow = new PromptWorkflow(Facade, firstStep, () => Strings.SetAlignmentFrameText);
                            Facade.PromptingManager.BeginPrompt(promptWorkflow);

                            return null;
                        },
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                return _referenceFrameButton;
            }
        }

        /// <summary>
        /// Null gives an empty string, so the status text is blank when there is no situation;
        /// otherwise the situation's localization key is translated.
        /// </summary>
        public static string GetConstraintSituationText(AlignmentFeaturePoints.ConstraintSituation? constraintSituation)
        {
            if (constraintSituation == null)
            {
                return string.Empty;
            }
            return constraintSituation.Value.GetLocalizationKey().Translate(null);
        }

        [Property(Group.Summary, false, 10, Composite = CompositeGroup.RpsAlignmentFitSummaryWithStatus)]
        public AlignmentFeaturePoints.ConstraintSituation? LastConstraintSituation
        {
            get
            {
                // An invalid view model reports no situation, which StatusMessage turns into empty
                // text.
                if (!IsValid)
                {
                    return null;
                }
                return ((AlignmentFeaturePoints)Toy.Behavior)?.LastConstraintSituation;
            }
        }

        [Property(Group.Advanced, false, 30, "IterativeRpsSettingsTemplate")]
        public IterativeRpsSettingsBindable IterativeRpsSettingsBindable
        {
            get
            {
                return _iterativeRpsSettingsBindable ?? (_iterativeRpsSettingsBindable =
                    new IterativeRpsSettingsBindable(Facade, Toy));
            }
        }

        [Refreshable]
        public TextValue StatusMessage
        {
            get
            {
                if (_statusMessage == null)
                {
                    // The text is computed on each read from LastConstraintSituation, so it
                    // changes once ProcessorRefresh raises that property.
                    _statusMessage = new TextValue(() => Facade, () => Strings.Constraint_Situation, DisplayPropertyTooltip.None, true)
                    {
                        DataSource = () => GetConstraintSituationText(LastConstraintSituation)
                    };
                }

                return _statusMessage;
            }
        }

        [Property(Group.Features, template: "RpsAlignmentFeaturesTemplate")]
        public RpsAlignmentFeatures RpsAlignmentFeatures
        {
            get
            {
                return _rpsAlignmentFeatures ??
                       (_rpsAlignmentFeatures = new RpsAlignmentFeatures(this, Facade));
            }
        }

        [Property(Group.Advanced, false, 10, "RpsAdvancedOptionsTemplate")]
        public RpsAdvancedOptionsBindable AdavncedOptionsBindable
        {
            get
            {
                return _advancedOptionsBindable ?? (_advancedOptionsBindable = new RpsAdvancedOptionsBindable(Facade, Toy));
            }
        }

        /// <summary>
        /// The scripting name string and the nameof in the change command both name this field; a
        /// rename updates only the nameof.
        /// </summary>
        [ExposeFieldToScripting("_useShowMagnitude", "Show Error Magnitude", "Show Error Magnitude.")]
        private bool _useShowMagnitude;

        [Refreshable]
        public BoolValue ShowMagnitude
        {
            get
            {
                if (_showMagnitude == null)
                {
                    _showMagnitude = new BoolValue(() => PropertyStrings.ErrorMagnitude)
                    {
                        DataSource = () => _useShowMagnitude,
                        CommandWhenChanged = value =>
                        {
                            // GetPropOrField finds this field by name, and the command, not this
                            // lambda, writes the new value onto this view model.
                            var setPropertyCommand = new SetViewModelPropertyCommand(Facade,
                                this.GetPropOrField(nameof(_useShowMagnitude)), Toy, vm => vm, value);

                            return setPropertyCommand;
                        }
                    };
                }
                return _showMagnitude;
            }
        }
        
        /// <summary>
        /// True when either flag is on: magnitude off with overall weight on still gives true, and
        /// it is false only when both are off.
        /// </summary>
        public bool WeightColumnVisible => ShowMagnitude.BuildingValue || ShowOverallWeight.BuildingValue;

        [ExposeFieldToScripting("_useShowOverallWeight", "Show Overall Weight", "Show Overall Weight.")]
        private bool _useShowOverallWeight;

        [Refreshable]
        public BoolValue ShowOverallWeight
        {
            get
            {
                if (_showOverallWeight == null)
                {
                    _showOverallWeight = new BoolValue(() => PropertyStrings.Overall_Weight)
                    {
                        DataSource = () => _useShowOverallWeight,
                        CommandWhenChanged = value =>
                        {
                            var setPropertyCommand = new SetViewModelPropertyCommand(Facade,
                                this.GetPropOrField(nameof(_useShowOverallWeight)), Toy, vm => vm, value);

                            return setPropertyCommand;
                        }
                    };
                }
                return _showOverallWeight;
            }
        }

        [ExposeFieldToScripting("_useAdvanced", "Use Advanced", "Use Advanced.")]
        private bool _useAdvanced;

        [Refreshable]
        public BoolValue EnableAdvanced
        {
            get
            {
                if (_enableAdvanced == null)
                {
                    // Although this toggles _useAdvanced, it is labelled with the component weight
                    // string.
                    _enableAdvanced = new BoolValue(() => PropertyStrings.Component_Weight)
                    {
                        DataSource = () => _useAdvanced,
                        CommandWhenChanged = value =>
                        {
                            var setPropertyCommand = new SetViewModelPropertyCommand(Facade,
                                this.GetPropOrField(nameof(_useAdvanced)), Toy, vm => vm, value);

                            return setPropertyCommand;
                        }
                    };
                }
                return _enableAdvanced;
            }
        }

        /// <summary>
        /// Extends the base set with the iterate-points action; because it is a HashSet, adding a
        /// type already present leaves it unchanged.
        /// </summary>
        public override HashSet<Type> GetMenuItems()
        {
            HashSet<Type> fullList = base.GetMenuItems();
            fullList.Add(typeof(AddPlayIterateRpsPointsUserAction));
            return fullList;
        }

        /// <summary>
        /// Both properties are computed on read, so they are raised here after the base refresh to
        /// make bindings read them again.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(LastConstraintSituation));
            RaisePropertyChanged(nameof(WeightColumnVisible));
        }

        public override void OnDeleted()
        {
            // Iterative mode is switched off before the error set and base cleanup. The property
            // getter creates the settings bindable if it was never shown, whereas _errorSet is
            // used directly and is skipped if it was never built.
            IterativeRpsSettingsBindable?.DisableIterativeMode();
            _errorSet?.OnDeleted();
            base.OnDeleted();
        }
    }
}
