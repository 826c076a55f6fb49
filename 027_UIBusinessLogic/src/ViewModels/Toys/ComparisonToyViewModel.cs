/*
 * Builds the view model for a comparison toy: it holds the colorizer settings and the vector-group
 * settings, and shows reference-frame controls, input pickers, statistics and fit details, mostly
 * as display objects created on first access. Both settings objects are written after the base
 * state and read back in the same order, with older colorizer formats converted according to the
 * saved schema. CommonInit builds the colorizer settings view model, the colorization container,
 * the vector-group bindable and the frozen flag. It runs from the public constructor and again
 * from OnFacadeAssigned, and disposes the previous instances each time. ProcessorRefresh pushes
 * toy changes out to the mesh view model, the output toy's view model and the graphics of a
 * colorized mesh.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Fitting;
using GARSALIA.Geometry;
using GARSALIA.GraphicsPanes;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Interfaces.Settings;
using UI.Localization;
using DisplayPropertyTooltip = UI.BusinessLogic.DisplayProperties.DisplayPropertyTooltip;
using HorizontalAlignment = UI.BusinessLogic.DisplayProperties.HorizontalAlignment;

namespace UI.BusinessLogic.ViewModels.Toys
{
    [Blur("ComparisonToyViewModel", 2)]
    public class ComparisonToyViewModel : ToyViewModel<ComparisonToy>, IProvideValuesForColorizedOutputVm,
        IHaveAccessToToyThatCreatesColorizedOutput, IProvideColorizationSettingsViewModel, IToyViewModel<IHaveColorizedOutput>,
        IHaveToleranceProvider, IVectorGroupSettingsProvider, IHaveErrorStatistics, IRespondToRename
    {
        /// <summary>
        /// Saved with the view model; it stays null until loaded, replaced by
        /// SetVectorGroupSettings, or created as a default by GetVectorGroupSettings.
        /// </summary>
        private VectorGroupSettings _vectorGroupSettings;
        private PromptInputsWrapper _actualInputs;
        private PromptInputsWrapper _referenceInputs;
        private ContainerDetail _summaryContainer;
        private ContainerDetail _vectorSettingsContainer;
        private ContainerDetail _meshSettingsContainer;
        private StatisticsBindable _statistics;
        private ComparisonSettingsViewModel _comparisonSettings;
        private IVectorGroupBindable _vectorGroupBindable;
        /// <summary>
        /// Saved with the view model; CommonInit fills in defaults only when nothing was loaded, so
        /// settings read during deserialization are kept.
        /// </summary>
        private WorkingColorizerSettings _workingColorizerSettings;
        /// <summary>
        /// CommonInit builds a new instance each time it runs, and OnDispose disposes it.
        /// </summary>
        private IWorkingColorizerSettingsViewModel _workingColorizerSettingsVm;
        private ButtonValue _deleteOutliersDisplay;
        private LabelValue _useComponentsLabel;
        private LabelValue _referenceFrameLabel;
        private ButtonValue _setReferenceFrame;
        private ButtonValue _pickReferenceFrame;
        private EditLinearToleranceButtonViewModel _editTolerance;
        /// <summary>
        /// Both fit-detail bindables are created on first access, and OnDeleted notifies only those
        /// that exist.
        /// </summary>
        private ComparisonFitDetailsBindable _fitDetailsWorstErrors;
        private ComparisonFitDetailsBindable _fitDetailsBindable;

        /// <summary>
        /// The facade is supplied here, so initialization runs at once rather than waiting for
        /// OnFacadeAssigned.
        /// </summary>
        public ComparisonToyViewModel(ComparisonToy toy, IFacade facade) : base(toy, facade)
        {
            _visibilityState = VisibilityState.ShowsTreeAndSummary;
            CommonInit();
        }

        /// <summary>
        /// This path does not call CommonInit; the colorizer view model and the vector-group
        /// bindable are built later, when OnFacadeAssigned runs.
        /// </summary>
        protected ComparisonToyViewModel(BlurSerializer s) : base(s)
        {
            // Schema 0 is converted from legacy colorizer settings and schema 1 from dynamic
            // colorizer settings; any other value is read as current working settings.
            var schemaVersion = s.GetSavedSchema<ComparisonToyViewModel>(this);
            var deserializationHelper = schemaVersion switch
            {
                0 => WorkingColorizerSettings.DeserializationHelper.ConvertFromLegacyColorizaterSettings,
                1 => WorkingColorizerSettings.DeserializationHelper.ConvertFromDynamicColorizerSettings,
                _ => WorkingColorizerSettings.DeserializationHelper.ConvertFromWorkingColorizerSettings
            };
            // The read order (base, colorizer settings, vector-group settings) must match the
            // write order in Serialize, or each object is read from the wrong position in the
            // stream.
            _workingColorizerSettings = deserializationHelper.Deserialize(s);
            _vectorGroupSettings = (VectorGroupSettings)s.ReadObject();
        }
        /// <summary>
        /// Writes base state, then colorizer settings, then vector-group settings, the order the
        /// deserializing constructor reads them back; a null vector-group settings is written as it
        /// stands.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_workingColorizerSettings);
            s.Write(_vectorGroupSettings);
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();

            // After deserialization this is the first call to CommonInit; when the public
            // constructor has already called it, this call rebuilds the objects and disposes the
            // old ones.
            CommonInit();
        }

        /// <summary>
        /// Existing colorizer settings are kept, while the view model, colorization container,
        /// vector-group bindable and frozen flag are always rebuilt, so the method can run more
        /// than once.
        /// </summary>
        private void CommonInit()
        {
            if (_workingColorizerSettings == null)
            {
                _workingColorizerSettings = CreateDefaultColorizerSettings();
            }
            // Disposes the view model from an earlier CommonInit before replacing it, so two
            // instances never stay alive over the same settings.
            _workingColorizerSettingsVm?.Dispose();
            _workingColorizerSettingsVm = new WorkingColorizerSettingsViewModel(Facade, this);
            // The profile lambda reads WorkingColorizerSettingsVm each time it is evaluated, so it
            // always points to the newest view model rather than the one present when the
            // container was built.
            ColorizationGroup = new SettingsProfileContainerDetail(() => WorkingColorizerSettingsVm?.ConfigureProfilesVm, SettingsProfileExpanderType.Blue)
            {
                IsContentLocked = () => Toy.Locked
            };

            _vectorGroupBindable?.Dispose();
            // Disposing first and then creating again keeps exactly one bindable per view model,
            // the same pattern SetVectorGroupSettings uses.
            _vectorGroupBindable = Bindables.VectorGroupBindable.Create(Facade, this, PrescribedChild.VectorGroup);
            IsFrozenDisplay = GetFrozenDisplayProperty();
        }

        /// <summary>
        /// The role is ignored: all roles share the single settings object.
        /// </summary>
        public WorkingColorizerSettings GetColorizerSettings(PrescribedChild role)
        {
            return _workingColorizerSettings;
        }

        /// <summary>
        ///     Give out the exact view model that is providing the colorizer settings
        /// </summary>
        public IWorkingColorizerSettingsViewModel GetColorizerSettingsViewModel(PrescribedChild _)
        {
            return WorkingColorizerSettingsVm;
        }

        /// <summary>
        ///     Provides values for the IHaveAccessToToyThatCreatesColorizedOutput
        /// </summary>
        public IHaveColorizedOutput GetToyThatCreatesColorizedOutput()
        {
            return Toy;
        }

        [PropertyAttribute(Group.None, true, 1000, null, CompositeGroup.None, false, false,
            PreferedTemplate = "ColorizerTemplate", Group = Group.Colorization)]
        public IWorkingColorizerSettingsViewModel WorkingColorizerSettingsVm { get { return _workingColorizerSettingsVm; } }

        /// <summary>
        /// Always asks the toy for the Generic role's output, whatever role a caller is working
        /// with.
        /// </summary>
        public IHaveColorizableData GetColorizableOutput()
        {
            return Toy.GetColorizableOutput(PrescribedChild.Generic);
        }

        public override string IconResource => "ComparisonIcon";

        #region Container Drilldown For Tree
        /// <summary>
        /// holds all the data to show summary
        /// </summary>
        [Container(Group.Summary, Group.None, Order = 75)]
        public ContainerDetail SummaryContainer => _summaryContainer ??= new ContainerDetail { IsExpanded = true, IsContentLocked = () => Toy.Locked };

        [Container(Group.Colorization, Group.None, Order = 250)]
        public SettingsProfileContainerDetail ColorizationGroup { get; private set; }

        /// <summary>
        /// The visibility lambda is checked each time it is read, so this container shows only
        /// while the toy's output mode is VectorGroup and hides when the mode changes.
        /// </summary>
        [Container(Group.VectorSettings, Group.None, Order = 250)]
        public ContainerDetail VectorSettingsContainer => _vectorSettingsContainer ??= _vectorSettingsContainer = new ContainerDetail { IsExpanded = true, IsVisible = () => Toy.Settings.DesiredOutput == GARSALIA.Data.Metrology.ComparisonSettings.OutputMode.VectorGroup, IsContentLocked = () => Toy.Locked };

        /// <summary>
        /// The mesh counterpart to the vector container: visible only while the output mode is
        /// Mesh, so at most one of the two shows at a time.
        /// </summary>
        [Container(Group.MeshSettings, Group.None, Order = 250)]
        public ContainerDetail MeshSettingsContainer => _meshSettingsContainer ??= _meshSettingsContainer = new ContainerDetail { IsExpanded = true, IsVisible = () => Toy.Settings.DesiredOutput == GARSALIA.Data.Metrology.ComparisonSettings.OutputMode.Mesh, IsContentLocked = () => Toy.Locked };

        /// <summary>
        /// Creates empty default settings on first call when none were loaded or set, so callers
        /// never get null; the role is ignored.
        /// </summary>
        public VectorGroupSettings GetVectorGroupSettings(PrescribedChild role = PrescribedChild.VectorGroup)
        {
            return _vectorGroupSettings ??= _vectorGroupSettings = new VectorGroupSettings();
        }

        public void SetVectorGroupSettings(VectorGroupSettings settings, PrescribedChild role = PrescribedChild.VectorGroup)
        {
            // Replaces the settings object and rebuilds the bindable against it; the role is
            // ignored because only the vector group child uses it.
            _vectorGroupSettings = settings;
            _vectorGroupBindable?.Dispose();
            _vectorGroupBindable = Bindables.VectorGroupBindable.Create(Facade, this, PrescribedChild.VectorGroup);
        }

        [Drillable(Group.VectorSettings)]
        [Composite(CompositeGroup.VectorGroup, null, 1000, true)]
        public IVectorGroupBindable VectorGroupBindable => GetVectorGroupBindable();

        /// <summary>
        /// Returns whatever CommonInit or SetVectorGroupSettings built most recently; this is null
        /// only before CommonInit has run.
        /// </summary>
        public IVectorGroupBindable GetVectorGroupBindable(PrescribedChild role = PrescribedChild.VectorGroup)
        {
            return _vectorGroupBindable;
        }

        #endregion

        /// <summary>
        /// CommonInit assigns this, so it is null until the first CommonInit.
        /// </summary>
        [Property(Group.None, true, 5, null, CompositeGroup.None, false, false, Intersectable=true, PreferedTemplate="BoolEntryLabelLeft")]
        public BoolValue IsFrozenDisplay { get; private set; }

        [Property(Group.None, true, 72, "CapsuleLeftNoLabel", CompositeGroup.None, false, false, Intersectable=false)]
        public ButtonValue DeleteOutlierDisplay
        {
            get
            {
                // Built on first read. The enabled check is evaluated each time, so the button
                // follows both the lock state and the outlier-eligibility rule below.
                if (_deleteOutliersDisplay == null)
                {
                    _deleteOutliersDisplay = new ButtonValue(null, () => Strings.Delete_Outliers, DisplayPropertyTooltip.None, HorizontalAlignment.Stretch)
                    {
                        EnabledCheck = () => AllowDeleteOutliersOperation && !Toy.Locked,
                        OnUserClicked = () =>
                        {
                            // The tolerance editor works on a one-item list holding this toy and
                            // starts from the toy's current outlier rejection tolerance; returning
                            // null means the click yields no command.
                            var vm = new EditDeleteOutlierToleranceViewModel(Facade,
                                new List<IDeleteOutlierPoints> { Toy }, Toy.Settings.OutlierRejectionTolerance);
                            vm.Show();
                            return null;
                        }
                    };
                }
                return _deleteOutliersDisplay;
            }
        }

        #region XYZ Group Display
        
        [Property(Group.None, true, 75, null, CompositeGroup.None, false, false, Composite = CompositeGroup.XyzTemplate)]
        public LabelValue UseComponentsLabel => _useComponentsLabel ??= new LabelValue(() => Strings.UseComponents)
        {
            EnabledCheck = () => !Toy.Locked
        };

        [Property(Group.None, true, 75, null, CompositeGroup.None, false, false, Composite = CompositeGroup.XyzTemplate)]
        public LabelValue ReferenceFrameLabel => _referenceFrameLabel ??= new LabelValue(() => PropertyStrings.Reference_Frame)
        {
            EnabledCheck = () => !Toy.Locked
        };
        
        /// <summary>
        /// Shows the name of the toy's frame of reference, or the working-frame text when the toy
        /// has none.
        /// </summary>
        [Property(Group.None, true, 85, null, CompositeGroup.None, false, false, Composite = CompositeGroup.XyzTemplate)]
        public string ReferenceFrameName => Toy.GetFrameOfReference()?.Name ?? Strings.Working_Frame;

        /// <summary>
        /// The button's value text is ReferenceFrameName, so it always shows the frame currently in
        /// use. A click returns a command for this toy with null as the frame, while the pick
        /// workflow passes a chosen frame.
        /// </summary>
        [Property(Group.None, true, 80, null, CompositeGroup.None, false, false, Composite = CompositeGroup.XyzTemplate)]
        public ButtonValue SetReferenceFrame => _setReferenceFrame ??= new ButtonValue(() => PropertyStrings.Reference_Frame, () => ReferenceFrameName, DisplayPropertyTooltip.None, HorizontalAlignment.Left)
        {
            OnUserClicked = () => new SetComparisonReferenceFrameCommand(Facade, Toy.YieldList(), null),
            EnabledCheck = () => !Toy.Locked
        };

        /// <summary>
        /// Data yields only this toy; the pick workflow reads it back to learn which comparisons
        /// the chosen frame applies to.
        /// </summary>
        [Property(Group.None, true, 80, null, CompositeGroup.None, false, false, Composite = CompositeGroup.XyzTemplate)]
        public ButtonValue PickReferenceFrame => _pickReferenceFrame ??= new ButtonValue(() => PromptingStrings.Pick___, () => null, DisplayPropertyTooltip.None, HorizontalAlignment.Left)
        {
            OnUserClicked = () =>
            {
                Facade.PromptingManager.BeginPrompt(GetPickReferenceFrameWorkflow());
                return null;
            },
            EnabledCheck = () => !Toy.Locked,
            Data = () => Toy.Yield()
        };

        private PromptWorkflow GetPickReferenceFrameWorkflow()
        {
            // Keeps only comparison toys from the button's data. With the data above, that is a
            // list holding just this toy.
            var data = PickReferenceFrame.Data().OfType<ComparisonToy>().ToList();
            // The selection filter rejects the frame already in use, so a pick always changes the
            // frame. The picked item's toy is cast to FrameToy before the command is built.
            var pickPrompt = new SelectFrameStep(Facade,
                cubbyVm => new SetComparisonReferenceFrameCommand(Facade, data, (FrameToy)cubbyVm.GetToy()),
                toy => toy != Toy.GetFrameOfReference());
            return new PromptWorkflow(Facade, pickPrompt, () => PromptingStrings.Select_reference_frame_, null);
        }
        #endregion

        /// <summary>
        /// Frozen toys never allow deleting outliers. Otherwise the operation is allowed only when
        /// the input bucket holds at least one Cloud; for example, a bucket with only meshes gives
        /// false.
        /// </summary>
        public bool AllowDeleteOutliersOperation
        {
            get
            {
                if (Toy.IsFrozen) return false;
                if (Toy.GetInputBucket().GetChildToysAndDrillContainers().OfType<Cloud>().Any())
                    return true;
                return false;
            }
        }

        [Drillable(Group.None)]
        public ComparisonSettingsViewModel ComparisonSettings => _comparisonSettings ??= new ComparisonSettingsViewModel(Facade, Toy);

        [Drillable(Group.Summary), Composite(CompositeGroup.ComparisonSummary, null, 0, false)]
        public EditLinearToleranceButtonViewModel EditMaxTolerance => _editTolerance ??= new EditLinearToleranceButtonViewModel(Facade, Toy);

        /// <summary>
        /// Statistics are computed lazily from the toy's residuals (requested with a null
        /// argument), and each value is flagged by asking the toy's tolerance whether it falls
        /// outside.
        /// </summary>
        [Drillable(Group.Summary), Composite(CompositeGroup.ComparisonSummary, null, 0, false)]
        public IStatisticsBindable Statistics => _statistics ??= new StatisticsBindable(Facade, () => new StatisticsDouble(Toy.GetEResiduals(null)), val => Toy.GetTolerance().IsOutsideTolerance(val));

        /// <summary>
        /// Null when the toy has no colored mesh or its view model is not a MeshToyViewModel;
        /// ProcessorRefresh raises a change notice so bindings read it again.
        /// </summary>
        [Refreshable]
        public MeshToyViewModel MeshToyVm => Toy.GetColoredMesh()?.GetViewModel(Facade) as MeshToyViewModel;

        [PropertyAttribute(Group.None, true, 30, null, CompositeGroup.None, false, false, Intersectable = false, PreferedTemplate = "WrappedPhysicalToyInputsDataTemplateWithoutXYZ")]
        public PromptInputsWrapper ReferenceInputs
        {
            get
            {
                // The wrapper's source data is this toy alone, mapped to its reference bucket. The
                // add step works on the same data, and the inputs can be edited only while every
                // source toy is unlocked.
                return _referenceInputs ??= _referenceInputs = new PromptInputsWrapper(
                    Facade,
                    () => Toy.Yield(),
                    sourceData => sourceData.Cast<ComparisonToy>().Select(ct => ct.GetReferenceBucket()),
                    sourceData => new List<IPromptStep>
                        {
                            new AddComparisonReferenceInputsStep(Facade, () => sourceData.Cast<ComparisonToy>())
                        },
                    () => PropertyStrings.References,
                    () => PromptingStrings.Pick_Comparison_References,
                    sourceData => sourceData.All(t => !t.Locked));
            }
        }

        [PropertyAttribute(Group.None, true, 30, null, CompositeGroup.None, false, false, Intersectable = false, PreferedTemplate = "WrappedPhysicalToyInputsDataTemplateWithoutXYZ")]
        public PromptInputsWrapper ActualInputs
        {
            get
            {
                // Mirrors ReferenceInputs but maps to the input bucket, the same bucket
                // AllowDeleteOutliersOperation searches for clouds.
                return _actualInputs ??= _actualInputs = new PromptInputsWrapper(
                    Facade,
                    () => Toy.Yield(),
                    sourceData => sourceData.Cast<ComparisonToy>().Select(ct => ct.GetInputBucket()),
                    sourceData => new List<IPromptStep>
                        {
                            new AddComparisonActualInputsStep(Facade, () => sourceData.Cast<ComparisonToy>())
                        },
                    () => Strings.Actuals,
                    () => PromptingStrings.Pick_Comparison_Actuals,
                    sourceData => sourceData.All(t => !t.Locked));
            }
        }

        /// <summary>
        /// The unfiltered fit details; FitDetailsWorstErrors is a second instance over the same toy
        /// with FilterWorst turned on.
        /// </summary>
        [Property(Group.Summary, false, 0, null, CompositeGroup.ComparisonSummary, false, false)]
        public ComparisonFitDetailsBindable FitDetailsBindable => _fitDetailsBindable ??= new ComparisonFitDetailsBindable(Facade, Toy);

        /// <summary>
        /// Shows the <see cref="ComparisonFitDetailsBindable.FilterWorst"/> error details
        /// </summary>
        [Property(Group.Summary, false, 0, null, CompositeGroup.ComparisonSummary, false, false)]
        public ComparisonFitDetailsBindable FitDetailsWorstErrors => _fitDetailsWorstErrors ??= new ComparisonFitDetailsBindable(Facade, Toy) { FilterWorst = true };

        /// <summary>
        /// After the base refresh, tells bindings to read MeshToyVm again, asks for a refresh of
        /// the output toy's view model when one exists, and then updates graphics for a colorized
        /// mesh.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();

            RaisePropertyChanged(nameof(MeshToyVm));

            var mainOutput = Facade.ViewModelManager.ViewModelForToy(Toy.GetOutputToy());
            if (mainOutput != null)
                Facade.RequestRefresh(mainOutput);

            UpdateGraphicsForColorizedOutputMesh();
        }

        /// <summary>
        /// Acts only when the colorizable output is a MeshToy; other output types, and a mesh
        /// without a view model, cause no graphics update.
        /// </summary>
        private void UpdateGraphicsForColorizedOutputMesh()
        {
            var output = GetColorizableOutput();
            if (!(output is MeshToy))
                return;
            var vm = output.GetToyViewModel(Facade);
            if (vm != null)
                Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(new List<object> { vm }, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
        }

        /// <summary>
        /// Disposes the two objects that CommonInit rebuilds before base cleanup runs.
        /// </summary>
        protected override void OnDispose()
        {
            _workingColorizerSettingsVm?.Dispose();
            _vectorGroupBindable?.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// An error chart still open on this comparison is closed.
        /// </summary>
        public override void OnDeleted()
        {
            // Only fit-detail bindables that were actually created are notified; both are notified
            // before the base deletion logic.
            _fitDetailsBindable?.OnDeleted();
            _fitDetailsWorstErrors?.OnDeleted();
            base.OnDeleted();
        }

        /// <summary>
        /// The toy itself is the tolerance provider, so tolerance edits go straight to it.
        /// </summary>
        public ISetToleranceDeviationProvider ToleranceProvider => Toy;

        IHaveColorizedOutput IToyViewModel<IHaveColorizedOutput>.Toy => Toy;

        /// <summary>
        /// Checks the vector group, reference and measured-actual children in turn, passing the
        /// same running list to each call.
        /// </summary>
        public void OnToyRenamed(List<Toy> runningListOfToysThatWereRenamed)
        {
            RenamePrescribedChildIfApplicable(PrescribedChild.VectorGroup, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.Reference, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.MeasuredActual, runningListOfToysThatWereRenamed);
        }
    }
}
