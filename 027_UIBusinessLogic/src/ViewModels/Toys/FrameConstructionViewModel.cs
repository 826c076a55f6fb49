/*
 * Presents a frame construction toy's settings in property panels and turns user edits into
 * commands instead of writing to the settings directly. The editable values sit in three lazily
 * built containers. Some values read the behavior's live settings through FrameSettings. The
 * method selector, the container header, the axis wrappers and the inputs bindable read
 * SettingsCopy instead, which ProcessorRefresh rebuilds from the live settings. The chosen
 * construction method decides which inputs bindable is created for drill-down. A small item class
 * wraps one cubby with a remove button for input lists.
 */
using System.Collections.Generic;
using System.Linq;
using DryIoc;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using System;
using System.Reactive.Linq;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Bindables.Components;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys
{
    /// <summary>
    /// Each UI value is created on its first read and cached in a field, so its lambdas keep
    /// pointing at this instance's Toy and settings. Values built on FrameSettings see committed
    /// changes at once. Values built on SettingsCopy only see them after ProcessorRefresh replaces
    /// the copy.
    /// </summary>
    [Blur("FrameConstructionViewModel", 0)]
    public class FrameConstructionViewModel : ToyViewModel<Construction>, IRespondToRename
    {
        private ContainerDetail _frameFeaturesContainer;
        private ContainerDetail _detailsContainer;
        private ContainerDetail _translateRotateContainer;
        /// <summary>
        /// Null until SettingsCopy is first read. ConstructionMethod changes it before passing it
        /// to SetFrameSettingsCommand, and ProcessorRefresh replaces it.
        /// </summary>
        FrameWizardBehaviorSettings _settingsCopy;

        private SelectableValue<FrameWizardBehaviorSettings.FrameWizardMethod> _constructionMethod;
        private ButtonValue _makeFrameActive;
        private RefreshableVmBase _inputsBindable;
        private AxisWrapper _primaryAxisWrapper;
        private BoolValue _projectToPrimaryDisplay;
        private AxisWrapper _secondaryAxisWrapper;
        private BoolValue _projectToCornerDisplay;
        private BoolValue _translateBeforeRotate;
        private BoolValue _rotateBeforeTranslate;
        private LengthVectorValue _desiredOriginValues;
        private AngleVectorValue _rotationValues;

        /// <summary>
        /// Locked whenever the toy is locked. Unlike the other two containers, it sets ClipContent
        /// to false. Its Order of 10 places it before Details (30) and TranslationRotation (50).
        /// </summary>
        [Mapping.Container(Group.FrameFeature, Group.None, 1000, Order = 10)]
        public ContainerDetail FrameFeaturesContainer
        {
            get
            {
                return _frameFeaturesContainer ?? (_frameFeaturesContainer = new ContainerDetail
                {
                    IsExpanded = true,
                    ClipContent = false,
                    IsContentLocked = () => Toy.Locked
                });
            }
        }

        [Mapping.Container(Group.Details, Group.None, 1000, Order = 30)]
        public ContainerDetail DetailsContainer
        {
            get
            {
                return _detailsContainer ?? (_detailsContainer = new ContainerDetail
                {
                    IsExpanded = true,
                    IsContentLocked = () => Toy.Locked
                });
            }
        }

        [Mapping.Container(Group.TranslationRotation, Group.Details, 1000, Order = 50)]
        public ContainerDetail TranslateRotateContainer
        {
            get
            {
                return _translateRotateContainer ?? (_translateRotateContainer = new ContainerDetail
                {
                    IsExpanded = true,
                    IsContentLocked = () => Toy.Locked
                });
            }
        }

        /// <summary>
        /// A toy and facade are both at hand here, so CommonInit can run at once.
        /// </summary>
        public FrameConstructionViewModel(Construction toy, IFacade facade) : base(toy, facade)
        {
            CommonInit();
        }

        /// <summary>
        /// Does not call CommonInit; OnFacadeAssigned is where this path gets the header and frozen
        /// property.
        /// </summary>
        protected FrameConstructionViewModel(BlurSerializer s) : base(s)
        {
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInit();
        }

        /// <summary>
        /// The header is a lambda, so it re-reads the method from SettingsCopy each time it is
        /// shown. It is not fixed to the method that was set when CommonInit ran.
        /// </summary>
        private void CommonInit()
        {
            FrameFeaturesContainer.HeaderString = () => SettingsCopy.DesiredMethod.GetLocalizationKey().Translate();
            IsFrozenDisplay = GetFrozenDisplayProperty();
        }

        /// <summary>
        /// Any properties that would be impacted by a rename operation should be condsidered for recomputation and redrawing.
        /// </summary>
        public void OnToyRenamed(List<Toy> runningListOfToysThatWereRenamed)
        {
            // Both prescribed children get the chance to be renamed, and they go through the same
            // running list.
            RenamePrescribedChildIfApplicable(PrescribedChild.FrameConstruction_FrameFeature, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.FrameConstruction_AffectAssemblyData, runningListOfToysThatWereRenamed);

        }

        

        public override string IconResource => "FrameFeatureIcon";

        [Mapping.Property(Group.None, true, 1000, null, Order = 1, Intersectable = true, PreferedTemplate = "UserLockedTemplate", HideWhenDrillDiscovered = true)]
        public override BoolValue UserLocked
        {
            get { return base.UserLocked; }
        }

        /// <summary>
        /// The cast assumes the toy's behavior is a FrameWizardBehavior; any other behavior throws
        /// InvalidCastException on first use.
        /// </summary>
        FrameWizardBehaviorSettings FrameSettings => ((FrameWizardBehavior)Toy.Behavior).TypedSettings;
        /// <summary>
        /// Created from the live settings on first read and then reused until ProcessorRefresh
        /// replaces it.
        /// </summary>
        FrameWizardBehaviorSettings SettingsCopy => _settingsCopy ??= FrameSettings.MakeCopy();

        /// <summary>
        /// Each bucket property gives null if the input bucket is missing, if it has no such
        /// prescribed child, or if that child yields no toy.
        /// </summary>
        public Toy OriginBucket => Toy.GetInputBucket()?.GetPrescribedChild(PrescribedChild.FrameConstruction_InputOrigin)?.GetToy();
        public Toy PrimaryBucket => Toy.GetInputBucket()?.GetPrescribedChild(PrescribedChild.FrameConstruction_InputPrimaryAxisOrPrimaryObjectToAverageToFrameFrom)?.GetToy();
        public Toy SecondaryBucket => Toy.GetInputBucket()?.GetPrescribedChild(PrescribedChild.FrameConstruction_InputSecondaryAxisOrSecondaryObjectToAverageToFrameFrom)?.GetToy();

        /// <summary>
        /// Collects the view models to redraw: the base set, the actual, nominal and computed
        /// nominal view models when they exist, and everything the input bucket's view model
        /// affects. A view model already on the safety stack gets an empty set, which stops cycles
        /// between view models that refer to each other.
        /// </summary>
        public override HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety safety = null)
        {

            if (safety == null)
                safety = new RecursionSafety();
            else if (safety.HaveBeenHereBefore(this))
                return new HashSet<IToyViewModel>();

            // The push comes before the base call and the pop comes just before returning, so any
            // call that reaches this view model again during that work sees it on the stack.
            safety.Push(this);
            var ans = base.GraphicItemsIAffect(safety);

            var actual = Facade.ViewModelManager.ViewModelForToy(Toy.GetActual());
            if (actual != null)
                ans.Add(actual);

            var nominal = Facade.ViewModelManager.ViewModelForToy(Toy.GetNominal());
            if (nominal != null)
                ans.Add(nominal);


            var computedNominal = Facade.ViewModelManager.ViewModelForToy(Toy.GetComputedNominal());
            if (computedNominal != null)
                ans.Add(computedNominal);

            var inputBucket = Facade.ViewModelManager.ViewModelForToy(Toy.GetInputBucket());
            if (inputBucket != null)
                ans.UnionWith(inputBucket.GraphicItemsIAffect());


            safety.Pop();
            return ans;
        }

        [Mapping.Property(Group.None, true, 4, null, Intersectable = true, PreferedTemplate = "BoolEntryLabelLeft", HideWhenDrillDiscovered = true)]
        public BoolValue IsFrozenDisplay { get; private set; }


        /// <summary>
        /// Offers only enum values whose localization key is not null or empty, and labels each one
        /// with its translated key.
        /// </summary>
        [Mapping.Property(Group.None, true, 1000, Order = 6, PreferedTemplate = "SelectableValueLabelLeft")]
        public SelectableValue<FrameWizardBehaviorSettings.FrameWizardMethod> ConstructionMethod
        {
            get
            {
                return _constructionMethod ??
                    (_constructionMethod = new SelectableValue<FrameWizardBehaviorSettings.FrameWizardMethod>(true,
                        () => (Enum.GetValues(typeof(FrameWizardBehaviorSettings.FrameWizardMethod)).Cast<FrameWizardBehaviorSettings.FrameWizardMethod>().Where(method => !string.IsNullOrEmpty(method.GetLocalizationKey()))),
                        () => SettingsCopy.DesiredMethod,
                        () => PropertyStrings.Construction_Method,
                        DisplayPropertyTooltip.None,
                        null,
                        method => method.GetLocalizationKey().Translate()
                    )
                    {
                        // Writes the pick into SettingsCopy first and then sends the whole copy as
                        // one settings command. The method is therefore changed along with the
                        // other copied fields.
                        OnUserChanged = () =>
                        {
                            SettingsCopy.DesiredMethod = _constructionMethod.BuildingValue;
                            return new SetFrameSettingsCommand(Facade, Toy, SettingsCopy);
                        },
                        EnabledCheck = () => !DisableForPrompt && !Toy.Locked
                    });
            }
        }

        [Mapping.Property(Group.None, true, 7, "ButtonNoLabel")]
        public ButtonValue MakeFrameActive
        {
            // Built once, with the facade and toy captured at first read.
            get { return _makeFrameActive ??= new MakeFrameConstructionActiveButtonValue(Facade, Toy); }
        }

        /// <summary>
        /// Clears the cache so the next read of InputsBindable builds the bindable again for the
        /// method then in SettingsCopy.
        /// </summary>
        public void ResetInputBindable()
        {
            _inputsBindable = null;
        }
        [Mapping.Drillable(Group.None)]
        public RefreshableVmBase InputsBindable
        {
            get
            {
                if (_inputsBindable == null)
                {
                    // The choice follows SettingsCopy, not the live settings. Once cached, the
                    // bindable stays the same after the method changes until ResetInputBindable is
                    // called. Any method other than the three handled throws
                    // InvalidOperationException.
                    switch (SettingsCopy.DesiredMethod)
                    {
                        case FrameWizardBehaviorSettings.FrameWizardMethod.FromAxes:
                            _inputsBindable = new FrameConstructionFromAxesBindable(Facade, this);
                            break;
                        case FrameWizardBehaviorSettings.FrameWizardMethod.FromObject:
                            _inputsBindable = new FrameConstructionFromObjectBindable(Facade, this);
                            break;
                        case FrameWizardBehaviorSettings.FrameWizardMethod.AverageFrames:
                            _inputsBindable = new FrameConstructionAverageFramesBindable(Facade, this);
                            break;
                        default:
                            throw new InvalidOperationException();
                    }
                }
                return _inputsBindable;
            }
        }

        /// <summary>
        /// True when no Alignment lies on the toy's paths to the root. Otherwise true only while
        /// the first Alignment found is not frozen. Most of the editors below use this in their
        /// EnabledCheck.
        /// </summary>
        public bool IsAlignmentActive
        {
            get
            {
                var owningAlignment = Toy.GetFirstInstanceOfTypeInPathsToRoot<Alignment>();
                if (owningAlignment == null)
                    return true;
                return !owningAlignment.IsFrozen;
            }
        }

        public AxisWrapper PrimaryAxisWrapper
        {
            get
            {
                // Each wrapper gets the other's selected axis only through a lambda. The other
                // wrapper's lazy getter therefore runs only when that lambda is called, not while
                // this wrapper is being built.
                return _primaryAxisWrapper ??=
                    new AxisWrapper(Facade, FrameAxis.Primary, () => SettingsCopy, Toy, ()=> IsAlignmentActive, () => SecondaryAxisWrapper.SelectedAxis);
            }
        }

        [Mapping.Property(Group.Details, true, 0, "FramePrimaryAxisTemplate")]
        public SelectableValue<AxisComponentAndDirectionWrapper> PrimaryAxisSelection
        {
            get { return PrimaryAxisWrapper.AxisSelection; }
        }

        [Mapping.Property(Group.Details, true, 0 + 20, "FrameProjectToPrimaryTemplate")]
        public BoolValue ProjectToPrimaryDisplay
        {
            get
            {
                // Bound to the live settings rather than SettingsCopy, and shown only while the
                // live method is FromAxes. The edit names the field and sends the value being
                // built, through a command that also receives Toy.
                return _projectToPrimaryDisplay ??= new BoolValue(() => Strings.Primary, DisplayPropertyTooltip.None)
                {
                    DataSource = () => FrameSettings.ProjectOriginToPrimaryPlane,
                    OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, FrameSettings,
                        nameof(FrameWizardBehaviorSettings.ProjectOriginToPrimaryPlane),
                        _projectToPrimaryDisplay.BuildingValue, Toy),
                    EnabledCheck = () => IsAlignmentActive && !Toy.Locked,
                    VisibilityCheck = () => FrameSettings.DesiredMethod == FrameWizardBehaviorSettings.FrameWizardMethod.FromAxes
                };
            }
        }

        public AxisWrapper SecondaryAxisWrapper
        {
            get
            {
                return _secondaryAxisWrapper ??=
                    new AxisWrapper(Facade, FrameAxis.Secondary, () => SettingsCopy, Toy, ()=> IsAlignmentActive, () => PrimaryAxisWrapper.SelectedAxis);
            }
        }

        [Mapping.Property(Group.Details, true, 0, "FrameSecondaryAxisTemplate")]
        public SelectableValue<AxisComponentAndDirectionWrapper> SecondaryAxisSelection
        {
            get { return SecondaryAxisWrapper.AxisSelection; }
        }


        /// <summary>
        /// Works the same way as ProjectToPrimaryDisplay but on the corner offset flag. It shares
        /// the FromAxes visibility rule and sorts after it (30 against 20).
        /// </summary>
        [Mapping.Property(Group.Details, true, 0 + 30, "FrameProjectToCornerTemplate")]
        public BoolValue ProjectToCornerDisplay
        {
            get
            {
                return _projectToCornerDisplay ??= new BoolValue(() => PropertyStrings.Corner,
                    DisplayPropertyTooltip.None)
                {
                    DataSource = () => FrameSettings.OffsetOriginInSecondaryAndTertiaryDirectionForPlaneLinePoint,
                    OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, FrameSettings,
                        nameof(FrameWizardBehaviorSettings.OffsetOriginInSecondaryAndTertiaryDirectionForPlaneLinePoint),
                        _projectToCornerDisplay.BuildingValue, Toy),
                    EnabledCheck = () => IsAlignmentActive && !Toy.Locked,
                    VisibilityCheck = () => FrameSettings.DesiredMethod == FrameWizardBehaviorSettings.FrameWizardMethod.FromAxes
                };
            }
        }



        /// <summary>
        /// One half of a radio pair over the single TranslateBeforeRotating flag. Choosing it
        /// always sets the flag to true, whatever the building value is.
        /// </summary>
        [Mapping.Property(Group.TranslationRotation, true, 0, "BoolRadioButton")]
        public BoolValue TranslateBeforeRotate
        {
            get
            {
                return _translateBeforeRotate ??= new BoolValue(() => PropertyStrings.Translate__then_rotate, DisplayPropertyTooltip.None)
                {
                    DataSource = () => FrameSettings.TranslateBeforeRotating,
                    OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, FrameSettings,
                        nameof(FrameWizardBehaviorSettings.TranslateBeforeRotating),
                        true, Toy),
                    EnabledCheck = () => IsAlignmentActive && !Toy.Locked
                };
            }
        }

        /// <summary>
        /// Shows the flag inverted and always writes false. With the flag false, this shows true
        /// and TranslateBeforeRotate shows false, so exactly one radio button is on.
        /// </summary>
        [Mapping.Property(Group.TranslationRotation, true, 10, "BoolRadioButton")]
        public BoolValue RotateBeforeTranslate
        {
            get
            {
                return _rotateBeforeTranslate ??= new BoolValue(() => PropertyStrings.Rotate__then_translate, DisplayPropertyTooltip.None)
                {
                    DataSource = () => !FrameSettings.TranslateBeforeRotating,
                    OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, FrameSettings,
                        nameof(FrameWizardBehaviorSettings.TranslateBeforeRotating),
                        false, Toy),
                    EnabledCheck = () => IsAlignmentActive && !Toy.Locked
                };
            }
        }


        /// <summary>
        /// Reads and writes DesiredOriginValues on the live settings and sends the whole vector
        /// being built as one value.
        /// </summary>
        [Mapping.Property(Group.TranslationRotation, true, 20, "ToyTranslateRotateLengthVectorValueTemplate")]
        public LengthVectorValue DesiredOriginValues
        {
            get
            {
                return _desiredOriginValues ??= new LengthVectorValue(() => Facade, () => PropertyStrings.Offset, DisplayPropertyTooltip.None)
                {
                    DataSource = () => FrameSettings.DesiredOriginValues,
                    OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, FrameSettings,
                            nameof(FrameWizardBehaviorSettings.DesiredOriginValues), _desiredOriginValues.BuildingValue, Toy),
                    EnabledCheck = () => IsAlignmentActive && !Toy.Locked
                };
            }
        }

        /// <summary>
        /// Works like DesiredOriginValues but for FrameRotationAngles. Both are enabled only while
        /// the alignment is active and the toy is unlocked.
        /// </summary>
        [Mapping.Property(Group.TranslationRotation, true, 30, "ToyTranslateRotateAngleVectorTemplate")]
        public AngleVectorValue RotationValues
        {
            get
            {
                return _rotationValues ??= new AngleVectorValue(() => Facade, () => PropertyStrings.Rotation, DisplayPropertyTooltip.None)
                {
                    DataSource = () => FrameSettings.FrameRotationAngles,
                    OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, FrameSettings,
                            nameof(FrameWizardBehaviorSettings.FrameRotationAngles), _rotationValues.BuildingValue, Toy),
                    EnabledCheck = () => IsAlignmentActive && !Toy.Locked
                };
            }
        }

        public override void ProcessorRefresh()
        {
            // The copy is replaced before the base refresh runs, so values that read SettingsCopy
            // during that refresh see the committed settings. Any unsent change to the old copy is
            // dropped.
            _settingsCopy = FrameSettings.MakeCopy();
            base.ProcessorRefresh();
        }

        public bool DisableForPrompt { get; private set; }
        public override void OnViewModelCreatedWithinPrompt(bool promptIsActive = true)
        {
            base.OnViewModelCreatedWithinPrompt(promptIsActive);
            // The flag is set before the two refreshes below, so ConstructionMethod's EnabledCheck
            // sees the new prompt state.
            DisableForPrompt = promptIsActive;
            ConstructionMethod.ProcessorRefresh();
            // Reading InputsBindable here builds it if it is not cached yet.
            InputsBindable.ProcessorRefresh();
        }
    }

    /// <summary>
    /// Wraps one cubby for display in an input list. ToyVm looks up the held toy's view model again
    /// on every read. Removal is enabled by the canRemoveItem delegate supplied by the caller.
    /// </summary>
    public class InputWrapperItem : RefreshableVmBase
    {
        private readonly IFacade _facade;
        private readonly Func<bool> _canRemoveItem;

        public InputWrapperItem(IFacade facade, Cubby theCubby, Func<bool> canRemoveItem)
        {
            Holder = theCubby;
            _facade = facade;
            _canRemoveItem = canRemoveItem;
        }

        public Cubby Holder { get; }
        
        public IToyViewModel ToyVm => Holder.GetToy().GetViewModel(_facade);

        private ButtonValue _onRemoveFeature;
        [Refreshable]
        public ButtonValue DeleteThisItem
        {
            get
            {
                // Built once. The label and tooltip both use the Remove_Feature string, and the
                // button is left-aligned.
                if (_onRemoveFeature == null)
                {
                    _onRemoveFeature = new ButtonValue(() => PropertyStrings.Remove_Feature, () => PropertyStrings.Remove_Feature, DisplayPropertyTooltip.None, DisplayProperties.HorizontalAlignment.Left);
                    _onRemoveFeature.OnUserClicked = () =>
                    {
                        // The button turns itself off as the delete command is returned, before
                        // that command is carried out.
                        _onRemoveFeature.IsEnabled = false;
                        return new DeleteCommand(_facade, Holder.Yield(), DeletionMode.Default);
                    };
                    // Whether removal is allowed is decided entirely by the delegate given to the
                    // constructor.
                    _onRemoveFeature.EnabledCheck = _canRemoveItem;
                }

                return _onRemoveFeature;
            }
        }
    }
}
