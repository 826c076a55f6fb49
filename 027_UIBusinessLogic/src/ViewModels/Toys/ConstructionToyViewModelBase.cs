/*
 * Abstract view model base that presents a Construction toy in a property panel. It builds display
 * groups for inputs, actual, nominal, nominal creation and computed nominal, whose visibility and
 * lock predicates are lambdas read from the toy on each evaluation. It holds a behavior view
 * model: the public constructor wraps it from the toy, while the deserializing constructor reads
 * it back and leaves group setup to OnFacadeAssigned. Geometry type and construction method
 * selectors are created lazily and turn user edits into commands. ProcessorRefresh re-wraps the
 * behavior view model when the toy's actual behavior no longer matches, then raises change
 * notifications for dependent properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Behaviors;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.InstrumentInterfaces;
using UI.Interfaces.Prompting;
using UI.Interfaces.Spreadsheet;
using UI.Localization;
using DataTemplates = UI.BusinessLogic.Mapping.PreferedTemplates;

namespace UI.BusinessLogic.ViewModels.Toys
{
    /// <summary>
    /// TConstructionBehaviorVm must be a serializable class because it is written in Serialize and
    /// read back as an object in the deserializing constructor. The factory result is cast to it,
    /// so the factory must return that exact type for the toy or the cast throws.
    /// </summary>
    [Blur("ConstructionToyViewModelBase", 0)]
    public abstract class ConstructionToyViewModelBase<TConstruction, TConstructionBehaviorVm, TConstructionBehaviorSettingsVm> : MeasurementTargetViewModel<TConstruction>,
                                                                                                                                 IConstructionToyVmBase, ICalloutProvider
        where TConstruction : Construction
        where TConstructionBehaviorVm : class, IBlurSerializable, IConstructionBehaviorViewModelBase<TConstructionBehaviorSettingsVm>
        where TConstructionBehaviorSettingsVm : IConstructionBehaviorSettingsViewModel
    {
        #region Particulars


        #region Fields


        /// <summary>
        /// Null until CalloutInfo is first read; OnCleaned relies on that and sends no notification
        /// before then.
        /// </summary>
        protected ConstructionCalloutInformation _calloutInfo;

        #region Coordinates

        /// <summary>
        /// Built on first read of GeometryType and cached for the view model's lifetime.
        /// </summary>
        private SelectableValue<SwappableBehavior> _geometryType;

        #endregion

        #region ConstructionMethods

        /// <summary>
        /// Built on first read of ConstructionMethods; the lambdas inside re-read Toy.Behavior each
        /// time, so the cache does not go stale when the behavior changes.
        /// </summary>
        private SelectableValue<ConstructionMethod> _constructionMethods;
        private TextValue _actualConstructionMethod;
        /// <summary>
        /// Protected so derived classes can override InputBucketsWrapper and still populate or
        /// reuse this cache.
        /// </summary>
        protected PromptInputsCloudEnabledWrapper _inputBucketsWrapper;

        #endregion //ConstructionMethods

        private ProjectionPlaneBindable _projectionPlaneBindable;


        private ButtonValue _deleteNominalButton;
        private CreateNominalBindable _createNominalBindable;

        /// <summary>
        /// Set by both constructors and replaced through the ConstructionBehaviorViewModel setter
        /// in ProcessorRefresh; it is also the value written by Serialize.
        /// </summary>
        protected TConstructionBehaviorVm _constructionBehavior;

        #endregion

        #endregion //Particulars


        /// <summary>
        /// Groups are created before the behavior view model is wrapped, so the group predicates
        /// must not need it until they are evaluated later.
        /// </summary>
        public ConstructionToyViewModelBase(TConstruction toy, IFacade facade)
            : base(toy, facade)
        {
            CommonInitialization();

            _constructionBehavior = (TConstructionBehaviorVm)ConstructionBehaviorViewModelFactory.WrapBehavior(facade, toy);
        }

        /// <summary>
        /// Reads the behavior view model as the next object after the base data, matching the write
        /// order in Serialize. Groups are not built here; OnFacadeAssigned builds them once a
        /// facade exists.
        /// </summary>
        protected ConstructionToyViewModelBase(BlurSerializer s)
            : base(s)
        {
            _constructionBehavior = (TConstructionBehaviorVm)s.ReadObject();
        }

        /// <summary>
        /// Order matters: base setup first, then the groups, then the behavior view model receives
        /// the same facade so its own bindings can resolve.
        /// </summary>
        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInitialization();
            _constructionBehavior.OnFacadeAssigned(Facade);
        }

        /// <summary>
        /// Must stay in step with the deserializing constructor: base data first, then exactly one
        /// object for the behavior view model.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_constructionBehavior);
        }

        /// <summary>
        /// Each predicate is a lambda, so visibility and locking follow the toy's current state
        /// without rebuilding the groups. NominalGroup and NominalCreateGroup are mutually
        /// exclusive on whether a nominal exists; with an EdgePointBehavior and no nominal, both
        /// are hidden.
        /// </summary>
        private void CommonInitialization()
        {
            InputsGroup = new ContainerDetail
            {
                IsExpanded = true,
                IsContentLocked = () => Toy.Locked,
                IsVisible = () => !IsComputed
            };
            ActualGroup = new ContainerDetail
            {
                IsExpanded = true,
                IsContentLocked = () => Toy.Locked
            };
            // Reading DeleteNominalButton here creates and caches that button, so the group header
            // and the property share one instance.
            NominalGroup = new ContainerDetailWithButton
            {
                ButtonTemplate = "CircleCloseIcon",
                IsExpanded = true,
                Button = DeleteNominalButton,
                ButtonDescription = PropertyStrings.Delete_the_nominal_,
                IsVisible = () => Toy.GetNominal() != null,
                IsContentLocked = () => Toy.Locked
            };
            NominalCreateGroup = new ContainerDetail
            {
                IsExpanded = true,
                IsVisible = () => !(Toy.Behavior is EdgePointBehavior) && Toy.GetNominal() == null,
                IsContentLocked = () => Toy.Locked
            };
            ComputedNominalGroup = new ContainerDetail
            {
                IsExpanded = true,
                IsVisible = () => Toy.GetComputedNominal() != null,
                IsContentLocked = () => Toy.Locked
            };
            IsFrozenDisplay = GetFrozenDisplayProperty();
        }

        /// <summary>
        /// True only when the toy implements ICanBeComputableOutput and has a computable attached;
        /// any other toy counts as not computed. Computed toys hide the inputs group and cannot
        /// change geometry or construction method.
        /// </summary>
        private bool IsComputed
        {
            get
            {
                ICanBeComputableOutput output = Toy as ICanBeComputableOutput;
                return output != null && output.MyComputable != null;
            }
        }

        public override string IconResource => ConstructionHelper.IconResourceForBehavior(Toy.GetActualBehavior());

        /// <summary>
        /// Returns 0 in two cases: an AutoFeatureBehavior, or settings with the limit disabled. For
        /// example, with the limit enabled and set to 5, the result is 5.
        /// </summary>
        public override int MeasurementLimit
        {
            get
            {
                if (Toy.Behavior is AutoFeatureBehavior)
                    return 0;

                return ConstructionBehaviorViewModel.Settings.IsMeasurementLimitEnabled
                           ? ConstructionBehaviorViewModel.Settings.MeasurementLimit
                           : 0;
            }
        }

        /// <summary>
        /// Null when the toy has no single input plane toy, because of the null-conditional call.
        /// </summary>
        public override IToyViewModel ProjectionPlaneVm
        {
            get
            {
                var plane = Toy.GetSingleInputPlaneToy();
                return plane?.GetViewModel(Facade);
            }
        }

        /// <summary>
        /// Created once on first access and reused afterwards; derived classes may override to
        /// supply other callout information.
        /// </summary>
        public virtual ICalloutInformation CalloutInfo => _calloutInfo ?? (_calloutInfo = new ConstructionCalloutInformation(this));

        public string ReportingFrame => Toy.ReportingFrame?.Name;

        /// <summary>
        /// Tells the callout to re-query HasDeviationData; nothing happens if the callout was never
        /// created.
        /// </summary>
        public virtual void OnCleaned()
        {
            _calloutInfo?.RaisePropertyChanged("HasDeviationData");
        }


        /// <summary>
        /// Container orders place inputs at 50, actual at 110, nominal and nominal creation both at
        /// 200, and computed nominal at 210.
        /// </summary>
        [Container(Group.Inputs, Group.None, Order = 50)]
        public ContainerDetail InputsGroup { get; private set; }

        [Container(Group.Actual, Group.None, Order = 110)]
        public ContainerDetail ActualGroup { get; private set; }

        [Container(Group.Nominal, Group.None, Order = 200)]
        public ContainerDetail NominalGroup { get; private set; }

        [Container(Group.NominalCreate, Group.None, Order = 200)]
        public ContainerDetail NominalCreateGroup { get; private set; }

        [Container(Group.ComputedNominal, Group.None, Order = 210)]
        public ContainerDetail ComputedNominalGroup { get; private set; }

        [Property(Group = Group.None, Order = 5, PreferedTemplate = nameof(DataTemplates.BoolEntryLabelLeft))]
        public BoolValue IsFrozenDisplay { get; private set; }

        #region Coordinates

        /// <summary>
        /// The current selection is the swappable entry whose Type equals the toy's behavior type,
        /// or null if none matches. Enabling uses LockedByUser, while the other controls here check
        /// Toy.Locked.
        /// </summary>
        [Property(Group = Group.None, Order = 1, PreferedTemplate = nameof(DataTemplates.SelectableValueLabelLeft), Intersectable = true)]
        public virtual SelectableValue<SwappableBehavior> GeometryType
        {
            get
            {
                if (_geometryType == null)
                {
                    _geometryType = new SelectableValue<SwappableBehavior>(
                        false,
                        () => ConstructionHelper.UserSwappableBehaviors,
                        () => ConstructionHelper.UserSwappableBehaviors.FirstOrDefault(beh => beh.Type == Toy.Behavior.GetType()),
                        () => Strings.Geometry,
                        DisplayPropertyTooltip.None,
                        () => true,
                        beh => beh?.DescriptiveName)
                    {
                        // A chosen entry that carries a ConstructionBehavior becomes a
                        // SetBehaviorCommand. Any other entry, such as one with no behavior data,
                        // instead creates a point group from this construction.
                        OnUserChanged = () =>
                        {
                            if (_geometryType.BuildingValue.Data is ConstructionBehavior beh)
                            {
                                return new SetBehaviorCommand(Facade, Toy, beh);
                            }

                            return new CreatePointGroupFromConstructionCommand(Facade, Toy);
                        },
                        VisibilityCheck = () => ConstructionHelper.IsUserSwappable(Toy.Behavior),
                        EnabledCheck = () => !LockedByUser && !IsComputed && !IsCardinalPoint
                    };
                }
                return _geometryType;
            }
        }

        #region Construction Methods

        protected virtual string ConstructionMethodLabel => PropertyStrings.Construction_Method;

        /// <summary>
        /// Visibility is computed from the actual behavior's methods, while the option list and
        /// desired method below come from Toy.Behavior.
        /// </summary>
        protected virtual bool ConstructionMethodsVisible => Toy.GetActualBehavior().SelectableConstructionMethods.Any();

        protected virtual bool ActualConstructionMethodVisible => ConstructionBehaviorViewModel.ActualConstructionMethodVisible;

        [Property(Order = 3, PreferedTemplate = nameof(DataTemplates.SelectableValueLabelLeft))]
        public SelectableValue<ConstructionMethod> ConstructionMethods
        {
            get
            {
                if (_constructionMethods == null)
                {
                    _constructionMethods = new SelectableValue<ConstructionMethod>(
                        true,
                        () => Toy.Behavior.SelectableConstructionMethods,
                        () => Toy.Behavior.DesiredConstructionMethod,
                        () => ConstructionMethodLabel,
                        DisplayPropertyTooltip.None,
                        null,
                        method => method.GetLocalizationKey().Translate())
                    {
                        OnUserChanged = () =>
                        {
                            // Applies the chosen method to this toy alone, wrapped as a one-item
                            // sequence.
                            return new SetConstructionMethodCommand(Facade, Toy.Yield(), _constructionMethods.CurrentSelection);
                        },
                        VisibilityCheck = () => ConstructionMethodsVisible,
                        EnabledCheck = () => !Toy.Locked && !IsComputed && !(IsCardinalPoint)
                    };
                }
                return _constructionMethods;
            }
        }

        #endregion //Construction Methods

        /// <summary>
        /// True only when the parent is a Node whose first holder tags it as the cardinal child;
        /// any other parent, null included, gives false. Cardinal points cannot change geometry or
        /// construction method.
        /// </summary>
        private bool IsCardinalPoint => Toy.GetParent() is Node node && node.GetFirstHolderOfMe().ChildTag == PrescribedChild.Cardinal;


        #endregion //Coordinates

        /// <summary>
        /// Read-only display of the method the actual behavior last used, translated for the
        /// current language; its visibility defers to the behavior view model.
        /// </summary>
        [Property(Order = 4, PreferedTemplate = nameof(DataTemplates.TextReadOnlyLabelLeft))]
        public TextValue ActualConstructionMethod
        {
            get
            {
                if (_actualConstructionMethod == null)
                {
                    _actualConstructionMethod = new TextValue(
                        () => Facade,
                        () => PropertyStrings.SelectedMethod,
                        DisplayPropertyTooltip.None,
                        true)
                    {
                        DataSource = () => Toy.GetActualBehavior().LastConstructionMethod.GetLocalizationKey().Translate(),
                        VisibilityCheck = () => ActualConstructionMethodVisible,
                        EnabledCheck = () => !Toy.Locked
                    };
                }

                return _actualConstructionMethod;
            }
        }

        /// <summary>
        /// Set by OnViewModelCreatedWithinPrompt and read by the inputs wrapper's enabled
        /// predicate.
        /// </summary>
        protected bool DisableForPrompt { get; private set; }

        /// <summary>
        /// The flag is stored before the wrapper refresh so the refresh sees the new enabled state.
        /// Calling with the default argument disables input editing.
        /// </summary>
        public override void OnViewModelCreatedWithinPrompt(bool promptIsActive = true)
        {
            base.OnViewModelCreatedWithinPrompt(promptIsActive);
            DisableForPrompt = promptIsActive;
            InputBucketsWrapper.ProcessorRefresh();
        }

        /// <summary>
        /// The source is this toy alone. Each construction maps to its input bucket, and adding
        /// inputs runs one prompt step over the constructions. Editing is enabled only when every
        /// construction is either unlocked or the SPC control node is inactive, and no prompt has
        /// disabled it. For example, a locked toy with an active control node is disabled.
        /// </summary>
        [Property(Group = Group.Inputs, Order = 10, PreferedTemplate = "GeometryConstructionInputsDataTemplate")]
        public virtual PromptInputsCloudEnabledWrapper InputBucketsWrapper
        {
            get
            {
                if (_inputBucketsWrapper == null)
                {
                    _inputBucketsWrapper = new PromptInputsCloudEnabledWrapper(
                        Facade,
                        () => Toy.Yield(),
                        toys => toys.Cast<Construction>().Select(c => c.GetInputBucket()),
                        sourceData => new List<IPromptStep>() { new AddToConstructionInputBucketStep(Facade, sourceData.Cast<Construction>().ToList()) },
                        () => PropertyStrings.PointsFeaturesText,
                        () => PropertyStrings.Input,
                        sourceData => CloudInputVisibility(sourceData.Cast<Construction>()),
                        sourceData => sourceData.Cast<Construction>().All(t => (!t.Locked || !Facade.SPCManager.ControlNodeIsActive) && !(DisableForPrompt)));
                }
                return _inputBucketsWrapper;
            }
        }

        /// <summary>
        /// Cloud input is shown only when every construction both offers FitToCloud and currently
        /// evaluates to it; one that fails hides it for all. An empty sequence yields true.
        /// </summary>
        private static bool CloudInputVisibility(IEnumerable<Construction> constructions)
        {
            foreach (Construction construction in constructions)
            {
                ConstructionBehavior behavior = construction.GetActualBehavior();
                if (!behavior.SelectableConstructionMethods.Contains(ConstructionMethod.FitToCloud))
                {
                    return false;
                }
                // A behavior that lists FitToCloud but currently evaluates to another method still
                // hides cloud input.
                if (!behavior.EvaluatesToMethod(ConstructionMethod.FitToCloud))
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Created once for this single toy and cached.
        /// </summary>
        [Drillable(Group.Inputs)]
        public override IProjectionPlaneBindable ProjectionPlaneBindable => _projectionPlaneBindable ?? (_projectionPlaneBindable = new ProjectionPlaneBindable(Facade, Toy.Yield()));

        /// <summary>
        /// Deletes the nominal cubby, not only the nominal toy, using the default deletion mode.
        /// Visibility and enabling share one condition, so the button is never shown disabled.
        /// </summary>
        [Refreshable]
        public ButtonValue DeleteNominalButton => _deleteNominalButton ?? (_deleteNominalButton = new ButtonValue(
            () => PropertyStrings.Delete_Nominal,
            () => PropertyStrings.Delete_Nominal,
            DisplayPropertyTooltip.None,
            HorizontalAlignment.Left)
        {
            VisibilityCheck = () => AbleToDeleteNominal,
            OnUserClicked = () => new DeleteCommand(Facade, Toy.GetNominalCubby().Yield(), DeletionMode.Default),
            EnabledCheck = () => AbleToDeleteNominal
        });

        /// <summary>
        /// Requires a nominal cubby and an unlocked toy; derived classes can tighten or relax this.
        /// </summary>
        protected virtual bool AbleToDeleteNominal => Toy.GetNominalCubby() != null && !Toy.Locked;

        /// <summary>
        /// Created once and cached; it appears in the nominal creation group, which shows only
        /// while there is no nominal.
        /// </summary>
        [Drillable(Group.NominalCreate)]
        public virtual CreateNominalBindable CreateNominalBindable => _createNominalBindable ?? (_createNominalBindable = new CreateNominalBindable(Toy, Facade));

        [Drillable(Group.Nominal)]
        [DynamicDataGroup("Nominal", DynamicDataFieldGroup.Nominal)]
        public virtual IToyViewModel NominalToy => Toy.GetNominal().GetViewModel(Facade);

        [Drillable(Group.ComputedNominal)]
        [DynamicDataGroup("Computed_Nominal", DynamicDataFieldGroup.ComputedNominal)]
        public IToyViewModel ComputedNominalToy => Toy.GetComputedNominal().GetViewModel(Facade);

        /// <summary>
        /// Drills into the view model of the toy's actual physical toy; ProcessorRefresh refreshes
        /// it and re-announces it.
        /// </summary>
        [Drillable(Group.Actual)]
        [DynamicDataGroup("Actual", DynamicDataFieldGroup.Actual)]
        public virtual IToyViewModel ActualToy => Toy.GetActualPhysicalToy().GetViewModel(Facade);

        [Drillable(Group.None)]
        public TConstructionBehaviorVm ConstructionBehaviorViewModel
        {
            get { return _constructionBehavior; }
            // Notifies bindings so panels showing the old behavior view model switch to the new
            // one.
            private set
            {
                _constructionBehavior = value;
                RaisePropertyChanged(nameof(ConstructionBehaviorViewModel));
            }
        }

        /// <summary>
        /// True only for an AutoFeatureBehavior whose actual behavior has been resolved to
        /// something other than UnknownBehavior.
        /// </summary>
        public override bool HasHudAugment => Toy.Behavior is AutoFeatureBehavior && !(Toy.GetActualBehavior() is UnknownBehavior);

        /// <summary>
        /// Starts from the base set and adds the view models of the actual, nominal and computed
        /// nominal toys where the manager has one. Missing ones are skipped, and the set drops
        /// duplicates.
        /// </summary>
        public override HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety safety = null)
        {
            var items = base.GraphicItemsIAffect(safety);
            var actual = Facade.ViewModelManager.ViewModelForToy(Toy.GetActual());
            if (actual != null)
            {
                items.Add(actual);
            }
            var nominal = Facade.ViewModelManager.ViewModelForToy(Toy.GetNominal());
            if (nominal != null)
            {
                items.Add(nominal);
            }
            var computedNominal = Facade.ViewModelManager.ViewModelForToy(Toy.GetComputedNominal());
            if (computedNominal != null)
            {
                items.Add(computedNominal);
            }

            return items;
        }

        public LocationMarker TemporaryCadMarker { get; set; }

        /// <summary>
        /// The behavior view model is swapped before dependents are notified, so bindings see the
        /// new one. The nominal and actual view models are refreshed before their notifications are
        /// raised.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();

            RaisePropertyChanged(nameof(IconResource));
            // A new wrapper is made only when the behavior object differs from the one wrapped, so
            // unchanged refreshes keep the existing view model and its state.
            if (Toy.GetActualBehavior() != _constructionBehavior.ConstructionBehavior)
            {
                ConstructionBehaviorViewModel = (TConstructionBehaviorVm)ConstructionBehaviorViewModelFactory.WrapBehavior(Facade, Toy);
                // Runs after the new behavior view model is assigned, so overrides can read it.
                OnBehaviorChanged();
            }
            RaisePropertyChanged(nameof(ProjectionPlaneVm));
            (NominalToy as IRefreshable)?.ProcessorRefresh();
            (ActualToy as IRefreshable)?.ProcessorRefresh();
            RaisePropertyChanged(nameof(NominalToy));
            RaisePropertyChanged(nameof(DeleteNominalButton));
            RaisePropertyChanged(nameof(ActualToy));
            RaisePropertyChanged(nameof(HasHudAugment));
            RaisePropertyChanged(nameof(ConstructionBehaviorViewModel));
            RaisePropertyChanged(nameof(ReportingFrame));
        }

        /// <summary>
        /// Hook for derived classes; the base does nothing, and it runs only when ProcessorRefresh
        /// re-wraps the behavior view model.
        /// </summary>
        protected virtual void OnBehaviorChanged()
        {
        }

        /// <summary>
        /// After the base rename, each prescribed child tag in this fixed list is checked in turn.
        /// The shared running list is passed to every call so each one sees renames already done
        /// during this pass.
        /// </summary>
        public override void OnToyRenamed(List<Toy> runningListOfToysThatWereRenamed)
        {
            base.OnToyRenamed(runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.ConstructionWideApertureName, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.ConstructionNarrowApertureName, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.ConstructionYawApertureName, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.GeneratorFidName, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.ConstructionName, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.ConstructionInputBucket, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.InitialAlignment, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.GeneratorData, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.TrackerAlignmentFrame, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.GenericPhysicalData, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.ConstructionActualPhysicalData, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.ConstructionProjectionPlaneCube, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.ConstructionNominalData, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.ConstructionComputedNominalData, runningListOfToysThatWereRenamed);
        }
    }
}
