/*
 * Presents the editable settings of a geometry construction behavior: measurement guidance,
 * outlier rejection, surface filtering, point limits, tolerance editing, and which extra outputs
 * (error cloud, vector groups) to build, along with their colorization. Each display value reads
 * live from `Behavior.TypedSettings` or `Toy.OutputSettings` through a `DataSource` lambda. Edits
 * are never written back directly; they are turned into command objects sent with `_facade`.
 * Visibility and enabled rules are lambdas, so they are evaluated when called rather than fixed at
 * construction, and most of them are disabled while `Toy.Locked` is true. Colorization and
 * vector-group data come from whichever view model the facade's `ViewModelManager` returns for the
 * same toy.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Bindables.Composite;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Interfaces.Attributes;

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings
{
    [Blur(2132849947, 1)]
    public class GeometryBehaviorSettingsViewModel<TBehavior>
        : ConstructionBehaviorSettingsViewModel<TBehavior>,
            IProvideColorizationSettingsViewModel,
            IToyViewModel<IHaveColorizedOutput>,
            IHaveToleranceProvider,
            IHaveAccessToToyThatCreatesColorizedOutput,
            IExposeToy<Toy>,
            IGeometryBehaviorSettingsViewModel
        where TBehavior : GeometryBehavior
    {
        /// <summary>
        /// The only state this class adds to the serialized stream. It stays false for new
        /// instances and for streams saved before schema 1.
        /// </summary>
        protected bool _isGuidanceEnabled = false;

        /// <summary>
        /// Cache behind `GuidanceEnabledDisplay`, built on first read. It is protected, so derived
        /// classes can see or reset it.
        /// </summary>
        protected BoolValue _guidanceEnabledDisplay;
        #region Rejection & Filtering

        /// <summary>
        /// Every `RejectOutlierSetting` value, in the order `Enum.GetValues` returns them, built
        /// once per instance and reused as the selector's option list.
        /// </summary>
        private List<GeometryConstructionBehaviorSettings.RejectOutlierSetting> GetRejectOutlierModes { get; } =
            Enum.GetValues(typeof(GeometryConstructionBehaviorSettings.RejectOutlierSetting))
                .Cast<GeometryConstructionBehaviorSettings.RejectOutlierSetting>()
                .ToList();

        /// <summary>
        /// Lazy caches: each stays null until its display property is first read, and is then
        /// reused for the lifetime of the view model.
        /// </summary>
        private SelectableValue<GeometryConstructionBehaviorSettings.RejectOutlierSetting> _rejectOutliersDisplay;
        private UnitlessValue _outlierSigmaDisplay;
        /// <summary>
        /// Every `SurfaceFilterSetting` value, built once per instance and used both as the option
        /// list and to find the default `Off` entry.
        /// </summary>
        private List<GeometryConstructionBehaviorSettings.SurfaceFilterSetting> GetSurfaceFilteringModes { get; } =
            Enum.GetValues(typeof(GeometryConstructionBehaviorSettings.SurfaceFilterSetting))
                .Cast<GeometryConstructionBehaviorSettings.SurfaceFilterSetting>()
                .ToList();

        private SelectableValue<GeometryConstructionBehaviorSettings.SurfaceFilterSetting> _surfaceFilteringDisplay;
        private LengthValue _criticalWavelengthDisplay;
        #endregion

        /// <summary>
        /// Upper bound applied to `MaxPointsToFitDisplay`. Together with its `MinValue` of 1, the
        /// accepted range is 1 to 20000.
        /// </summary>
        private const int MaxPointsToFit = 20000;
        private IntValue _maxPointsToFitDisplay;
        /// <summary>
        /// Backing fields for the two vector-output checkboxes. They are set only in
        /// `ContainerInit` and stay null when the toy cannot make that output.
        /// </summary>
        private BoolValue _makeAxisToCenterVectorGroup;
        private BoolValue _makeCenterToCenterVectorGroup;
        /// <summary>
        /// Deserialization path. It reads in the same order `Serialize` writes: base state first,
        /// then the guidance flag, but only when the saved schema is at least 1.
        /// </summary>
        protected GeometryBehaviorSettingsViewModel(BlurSerializer s)
            : base(s)
        {
            if (s.GetSavedSchema<GeometryBehaviorSettingsViewModel<TBehavior>>(this) >= 1)
            {
                _isGuidanceEnabled = s.ReadBool();
            }
            // Runs after base construction because it reads `Toy.OutputSettings` and
            // `Toy.Behavior` to decide which output containers to create.
            ContainerInit();
        }

        /// <summary>
        /// The write order must mirror the reads in the deserializing constructor. Adding a field
        /// here needs a matching read behind a schema check, or older streams will be misread.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_isGuidanceEnabled);
        }

        /// <summary>
        /// Constructor for a fresh view model; guidance starts disabled.
        /// </summary>
        public GeometryBehaviorSettingsViewModel(IFacade facade, Construction toy, TBehavior beh)
            : base(facade, toy, beh)
        {
            ContainerInit();
        }
        /// <summary>
        /// The setter writes the field directly with no command. The display property below reads
        /// the same field but routes user edits through `SetGuidanceEnabledCommand`.
        /// </summary>
        public bool GuidanceEnabled
        {
            get => _isGuidanceEnabled;
            set => _isGuidanceEnabled = value;
        }

        [Property(Group.Inputs, true, 40, "BoolEntryLabelLeft")]
        public virtual BoolValue GuidanceEnabledDisplay => _guidanceEnabledDisplay ?? (_guidanceEnabledDisplay = GetGuidanceEnabledDisplayProp());

        /// <summary>
        /// The toggle is enabled only when the toy has a nominal, either given or computed, and is
        /// not locked. It is visible only when the behavior allows measurement guidance.
        /// </summary>
        protected BoolValue GetGuidanceEnabledDisplayProp()
        {
            return new BoolValue(() => PropertyStrings.EnableGuidanceLabel,
                                DisplayPropertyTooltip.EnableGuidanceTooltip)
            {
                DataSource = () => _isGuidanceEnabled,
                EnabledCheck = () => Toy.GetNominalOrComputedNominal() != null && !Toy.Locked,
                CommandWhenChanged = val => new SetGuidanceEnabledCommand(_facade, Toy.Yield(), val),
                VisibilityCheck = () => Behavior.AllowMeasurementGuidance
            };
        }

        #region Rejection & Filtering Display
        /// <summary>
        /// Sort positions within `Geomfit_Settings` are 20 for rejection mode, 21 for sigma, and 22
        /// for both surface filtering and critical wavelength.
        /// </summary>
        [Property(Group.Geomfit_Settings, true, 20, "SelectableValueLabelLeft")]
        public SelectableValue<GeometryConstructionBehaviorSettings.RejectOutlierSetting> RejectOutliersDisplayProperty =>
            _rejectOutliersDisplay ?? (_rejectOutliersDisplay = GetRejectOutliersDisplayProperty());

        /// <summary>
        /// The default entry is `Off`, found by `FirstOrDefault` in the full enum list. Changes set
        /// the settings member named "RejectOutliers" by string, so renaming that member breaks the
        /// command.
        /// </summary>
        private SelectableValue<GeometryConstructionBehaviorSettings.RejectOutlierSetting> GetRejectOutliersDisplayProperty()
        {
            return new SelectableValue<GeometryConstructionBehaviorSettings.RejectOutlierSetting>(
                false,
                () => GetRejectOutlierModes,
                () => GetRejectOutlierModes.FirstOrDefault(mode => mode == GeometryConstructionBehaviorSettings.RejectOutlierSetting.Off),
                () => PropertyStrings.Reject_Outliers,
                DisplayPropertyTooltip.RejectOutliersTooltip,
                namer: mode => mode.GetLocalizationKey().Translate())
            {
                DataSource = () => Behavior.TypedSettings.RejectOutliers,
                CommandWhenChanged =
                    val =>
                        new SetPropertyOrFieldCommand(_facade, Behavior.TypedSettings.Yield(), "RejectOutliers", val, Toy.Yield()),
                VisibilityCheck = IsCandidateForOutlierDisplay,
                EnabledCheck = () => !Toy.Locked
            };
        }

        /// <summary>
        /// The sigma field is visible under the same rule as the rejection selector, so the two
        /// appear together.
        /// </summary>
        [Property(Group.Geomfit_Settings, true, 21, "TextEntryLabelLeft")]
        public UnitlessValue OutlierSigmaDisplay
        {
            get
            {
                // Built once. Sigma accepts values from 0 upward and is editable only while
                // rejection is not `Off`; for example, switching rejection to `Off` greys it out
                // but keeps it visible.
                if (_outlierSigmaDisplay == null)
                {
                    _outlierSigmaDisplay = new UnitlessValue(() => _facade, () => PropertyStrings.Auto_Rejection_Sigma,
                        DisplayPropertyTooltip.OutlierSigmaTooltip, false)
                    {
                        DataSource = () => Behavior.TypedSettings.OutlierSigma,
                        CommandWhenChanged =
                            val => new SetPropertyOrFieldCommand(_facade, Behavior.TypedSettings.Yield(),
                                "OutlierSigma", val, Toy.Yield()),
                        VisibilityCheck = IsCandidateForOutlierDisplay,
                        MinValue = 0,
                        EnabledCheck = () => !Toy.Locked && Behavior.TypedSettings.RejectOutliers != GeometryConstructionBehaviorSettings.RejectOutlierSetting.Off
                    };
                }
                return _outlierSigmaDisplay;
            }
        }

        [Property(Group.Geomfit_Settings, true, 22, "SelectableValueLabelLeft")]
        public SelectableValue<GeometryConstructionBehaviorSettings.SurfaceFilterSetting> SurfaceFilteringDisplayProperty =>
            _surfaceFilteringDisplay ?? (_surfaceFilteringDisplay = GetSurfaceFilteringDisplayProperty());

        /// <summary>
        /// Unlike rejection, a change of filter mode is sent as a dedicated
        /// `SetSurfaceFilterCommand` rather than a by-name property set. The default option is
        /// `Off`.
        /// </summary>
        private SelectableValue<GeometryConstructionBehaviorSettings.SurfaceFilterSetting> GetSurfaceFilteringDisplayProperty()
        {
            return new SelectableValue<GeometryConstructionBehaviorSettings.SurfaceFilterSetting>(
                false,
                () => GetSurfaceFilteringModes,
                () => GetSurfaceFilteringModes.FirstOrDefault(mode => mode == GeometryConstructionBehaviorSettings.SurfaceFilterSetting.Off),
                () => Strings.Surface_Filtering,
                DisplayPropertyTooltip.None,
                namer: mode => mode.GetLocalizationKey().Translate())
            {
                DataSource = () =>Behavior.TypedSettings.SurfaceFiltering,
                CommandWhenChanged =
                    val => new SetSurfaceFilterCommand(_facade, Toy.Yield(), val),
                VisibilityCheck = IsCandidateForSurfaceFilteringDisplay,
                EnabledCheck = () => !Toy.Locked
            };
        }

        /// <summary>
        /// Shares sort order 22 with the surface filtering selector.
        /// </summary>
        [Property(Group.Geomfit_Settings, true, 22, "TextEntryLabelLeft")]
        public LengthValue CriticalWavelengthDisplay
        {
            get
            {
                if (_criticalWavelengthDisplay == null)
                {
                    // Visible whenever surface filtering applies and its mode is not `Off`, but
                    // editable only in `Custom` mode. Any other non-`Off` mode shows the
                    // wavelength read-only. Values below 1e-8 are rejected by `MinValue`.
                    _criticalWavelengthDisplay = new LengthValue(() => _facade, () => PropertyStrings.Critical_Wavelength,
                        DisplayPropertyTooltip.CriticalWavelengthTooltip, false)
                    {
                        DataSource = () => Behavior.TypedSettings.CriticalWavelength,
                        CommandWhenChanged =
                            val => new SetPropertyOrFieldCommand(_facade, Behavior.TypedSettings.Yield(),
                                "CriticalWavelength", val, Toy.Yield()),
                        VisibilityCheck = () => IsCandidateForSurfaceFilteringDisplay()&& Behavior.TypedSettings.SurfaceFiltering != GeometryConstructionBehaviorSettings.SurfaceFilterSetting.Off,
                        MinValue = 1e-8,
                        EnabledCheck = () => !Toy.Locked && Behavior.TypedSettings.SurfaceFiltering == GeometryConstructionBehaviorSettings.SurfaceFilterSetting.Custom
                    };
                }
                return _criticalWavelengthDisplay;
            }
        }

        /// <summary>
        /// Surface filtering applies only to surface geometry: either the actual physical toy has
        /// an ISurfaceGeometry, or the nominal is a CAD feature. Point behaviors and LMS plane
        /// construction are excluded. Otherwise it requires a geom-fit construction (fit to
        /// points or to clouds).
        /// </summary>
        private bool IsCandidateForSurfaceFilteringDisplay()
        {
            // The null-conditional makes a missing actual physical toy count as non-surface. In
            // that case only a CAD feature nominal lets the check continue.
            if (Toy.GetActualPhysicalToy()?.GetGeometry() as ISurfaceGeometry == null && !(Toy.GetNominal() is CADFeatureToy))
            {
                return false;
            }

            // Taken from the actual behavior, not from `Behavior`, and used only for the
            // `LMSPlane` exclusion below.
            var lastConstructionMethod = Toy.GetActualBehavior().LastConstructionMethod;

            if (Toy.Behavior is PointBehavior)
            {
                return false;
            }

            if (lastConstructionMethod == ConstructionMethod.LMSPlane)
            {
                return false;
            }

            if (!ConstructionHelper.IsGeomFit(Toy))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same rule as surface filtering, without the surface-geometry and `LMSPlane` tests: any
        /// non-point geom-fit construction qualifies.
        /// </summary>
        private bool IsCandidateForOutlierDisplay()
        {
            if (Toy.Behavior is PointBehavior)
            {
                return false;
            }

            if (!ConstructionHelper.IsGeomFit(Toy))
            {
                return false;
            }
            
            return true;
        }
        #endregion

        /// <summary>
        /// Order 1000 places this after the rejection and filtering entries (20 to 22) in the same
        /// group.
        /// </summary>
        [Property(Group.Geomfit_Settings, true, 1000, PreferedTemplate = "TextEntryLabelLeft")]
        public IntValue MaxPointsToFitDisplay
        {
            get
            {
                if (_maxPointsToFitDisplay == null)
                {
                    _maxPointsToFitDisplay = new IntValue(() => _facade, () => PropertyStrings.Max_Points,
                        DisplayPropertyTooltip.None, false)
                    {
                        DataSource = () => Behavior.TypedSettings.MaxPointsToUse,
                        CommandWhenChanged =
                            val => new SetPropertyOrFieldCommand(_facade, Behavior.TypedSettings.Yield(),
                                "MaxPointsToUse", val, Toy.Yield()),
                        MinValue = 1,
                        MaxValue = MaxPointsToFit,
                        VisibilityCheck = () =>
                        {
                            // Geom-fit constructions always show the limit. Otherwise it shows
                            // only when the behavior evaluates to extraction from a cloud.
                            if (ConstructionHelper.IsGeomFit(Toy))
                            {
                                return true;
                            }
                            // The cloud-extraction test uses the toy's actual behavior rather than
                            // `Behavior`.
                            var lcb = Toy.GetActualBehavior();
                            if (lcb.EvaluatesToMethod(ConstructionMethod.ExtractFromCloud))
                            {
                                return true;
                            }

                            return false;
                        },
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                return _maxPointsToFitDisplay;
            }
        }

        #region Edit Tolerance
        /// <summary>
        /// Cached button. It stays null while the toy has no tolerance.
        /// </summary>
        private EditLinearToleranceButtonViewModel _editTolerance;

        [Composite(CompositeGroup.ComparisonSummary, "ToleranceLabelLeft",0)]
        [Drillable(Group.Geomfit_Settings)]
        public EditLinearToleranceButtonViewModel EditMaxTolerance
        {
            get
            {
                if (_editTolerance == null)
                {
                    // A missing tolerance returns null without caching, so each later read
                    // retries. Once the toy has a tolerance, the button is built and kept.
                    if (Toy.GetTolerance() == null) return null;
                    // The button is visible when the behavior evaluates to any of the six listed
                    // construction methods, and hidden for every other method.
                    _editTolerance = new EditLinearToleranceButtonViewModel(_facade, Toy)
                    {
                        VisibilityCheck = () => Behavior.EvaluatesToMethod(ConstructionMethod.LMSPlane) ||
                                                Behavior.EvaluatesToMethod(ConstructionMethod.ExtractFromMesh) ||
                                                Behavior.EvaluatesToMethod(ConstructionMethod.FitToPoints) ||
                                                Behavior.EvaluatesToMethod(ConstructionMethod.FitToCloud) ||
                                                Behavior.EvaluatesToMethod(ConstructionMethod.Estimation)||
                                                Behavior.EvaluatesToMethod(ConstructionMethod.ExtractFromCloud)


                    };
                }


                return _editTolerance;
            }
        }
        #endregion
        #region Extraction
        /// <summary>
        /// Created lazily by the extraction bindable getters below. They are protected so derived
        /// classes can reach or replace them.
        /// </summary>
        protected GeometryConstructionCloudExtractionSettingsBindable
            _cloudExtractionSettingsBindable;
        protected GeometryConstructionMeshExtractionSettingsBindable
            _meshExtractionSettingsBindable;
        #endregion

        /// <summary>
        /// Handles the error cloud, the center-to-axis vector and the center-to-center vector. For
        /// each output the toy can make, it builds a checkbox bound to `GetMakeOutput` that sends
        /// `SetMakeOutputCommand`, plus containers for the colorization profiles. `CanMakeOutput`
        /// is checked only once here, so outputs the toy cannot make at that moment leave their
        /// properties null for good.
        /// </summary>
        private void ContainerInit()
        {
            if (Toy.OutputSettings.CanMakeOutput(PrescribedChild.ErrorCloudGeometry))
            {
                MakeErrorCloud = new BoolValue(() => BuildingStrings.CreateNominalToActualCloud, DisplayPropertyTooltip.None)
                {
                    DataSource = () => Toy.OutputSettings.GetMakeOutput(PrescribedChild.ErrorCloudGeometry),
                    CommandWhenChanged =
                        val =>
                            new SetMakeOutputCommand(_facade, Toy.Yield(), val, PrescribedChild.ErrorCloudGeometry),
                    EnabledCheck = () => !Toy.Locked
                };

                // Content is shown only when the checkbox is checked. `IsVisible` re-checks
                // `CanMakeOutput` and also requires the behavior to allow the error-cloud output
                // type. The profile view model is resolved lazily through the colorization
                // provider and may be null.
                ErrorCloudContainer = new SettingsProfileContainerDetailWithCheckBox(() => MakeErrorCloud,
                    () => GetColorizerSettingsViewModel(PrescribedChild.ErrorCloudGeometry)?.ConfigureProfilesVm,
                    SettingsProfileExpanderType.Yellow)
                {
                    HeaderString = () => BuildingStrings.CreateNominalToActualCloud,
                    IsContentLocked = () => Toy.Locked,
                    OnlyShowContentWhenChecked = true,
                    ShowBasedOnIsVisible = true,
                    IsVisible = () => Toy.OutputSettings.CanMakeOutput(PrescribedChild.ErrorCloudGeometry) && Toy.Behavior.AllowOutputType(PrescribedChild.ErrorCloudGeometry)
                };
            }

            if (Toy.OutputSettings.CanMakeOutput(PrescribedChild.CenterToAxisVector))
            {
                _makeAxisToCenterVectorGroup = new BoolValue(() => PropertyStrings.NomAxisToActualCenter,
                    DisplayPropertyTooltip.None)
                {
                    DataSource = () => Toy.OutputSettings.GetMakeOutput(PrescribedChild.CenterToAxisVector),
                    CommandWhenChanged =
                        val =>
                            new SetMakeOutputCommand(_facade, Toy.Yield(), val,
                                PrescribedChild.CenterToAxisVector),
                    EnabledCheck = () => !Toy.Locked
                };

                // `IsExpanded` is a value captured at this moment, not a lambda, so it reflects
                // only the initial make-output state.
                AxisToCenterVectorGroup = new ContainerDetailWithCheckBox(()=> MakeAxisToCenterVectorGroup, "NestedYellowLineCheckBoxStyle", true)
                {
                    IsExpanded = Toy.OutputSettings.GetMakeOutput(PrescribedChild.CenterToAxisVector),
                    IsContentLocked = () => Toy.Locked
                };

                // The colorization group is a separate container. The `Parent` setting on
                // `CenterToAxisColorizationGroup` nests it under the vector group.
                CenterToAxisColorizationGroup = new SettingsProfileContainerDetail(
                    () => GetColorizerSettingsViewModel(PrescribedChild.CenterToAxisVector)?.ConfigureProfilesVm, SettingsProfileExpanderType.Yellow)
                {
                    IsContentLocked = () => Toy.Locked
                };
            }


            if (Toy.OutputSettings.CanMakeOutput(PrescribedChild.CenterToCenterVector))
            {
                _makeCenterToCenterVectorGroup = new BoolValue(() => PropertyStrings.CenterToCenter,
                    DisplayPropertyTooltip.None)
                {
                    DataSource = () => Toy.OutputSettings.GetMakeOutput(PrescribedChild.CenterToCenterVector),
                    CommandWhenChanged =
                        val =>
                            new SetMakeOutputCommand(_facade, Toy.Yield(), val,
                                PrescribedChild.CenterToCenterVector),
                    EnabledCheck = () => !Toy.Locked
                };

                // Same pattern as the center-to-axis group: the expansion state is a snapshot and
                // the content locks with the toy.
                CenterToCenterVectorGroup = new ContainerDetailWithCheckBox(() => MakeCenterToCenterVectorGroup, "NestedYellowLineCheckBoxStyle", true)
                {
                    IsExpanded =  Toy.OutputSettings.GetMakeOutput(PrescribedChild.CenterToCenterVector),
                    IsContentLocked = () => Toy.Locked
                };

                CenterToCenterColorizationGroup = new SettingsProfileContainerDetail(
                    () => GetColorizerSettingsViewModel(PrescribedChild.CenterToCenterVector)?.ConfigureProfilesVm, SettingsProfileExpanderType.Yellow)
                {
                    IsContentLocked = () => Toy.Locked
                };
            }

         
        }

        #region MAKE OUTPUT: Display Properties
        /// <summary>
        /// The container properties below have private setters assigned only in `ContainerInit`.
        /// Each is null when the toy could not make that output at construction.
        /// </summary>
        [Container(Group.ErrorCloud, Group.Output, 45)]
        public SettingsProfileContainerDetailWithCheckBox ErrorCloudContainer
        {
            get; private set;
        }


        [Refreshable]
        public BoolValue MakeErrorCloud { get; private set; }


        [Container(Group.CenterToAxisVectors, Group.MakeVectors, 40)]
        public ContainerDetailWithCheckBox AxisToCenterVectorGroup
        {
            get; private set;
        }

        /// <summary>
        /// Returns the field set in `ContainerInit`, so it is null when center-to-axis vectors are
        /// unsupported.
        /// </summary>
        [Refreshable]
        public BoolValue MakeAxisToCenterVectorGroup => _makeAxisToCenterVectorGroup;


        [Container(Group.CenterToCenterVectors, Group.MakeVectors, 50)]
        public ContainerDetailWithCheckBox CenterToCenterVectorGroup
        {
            get; private set;
        }

        [Refreshable]
        public BoolValue MakeCenterToCenterVectorGroup => _makeCenterToCenterVectorGroup;
        #endregion        
        #region MAKE OUTPUT: Colorization

        /// <summary>
        /// Nested under the vector groups through `Parent`. Order 170 and 180 set the position of
        /// each nested group.
        /// </summary>
        [Container(Group.CenterToAxisColorization, Group.None, 1000, Parent = Group.CenterToAxisVectors, Order = 170)]
        public SettingsProfileContainerDetail CenterToAxisColorizationGroup
        {
            get; private set;
        }

        [Container(Group.CenterToCenterColorization, Group.None, 1000, Parent = Group.CenterToCenterVectors, Order =180)]
        public SettingsProfileContainerDetail CenterToCenterColorizationGroup
        {
            get; private set;
        }

        #endregion MAKE OUTPUT: Colorization

        #region MAKE OUTPUT: Colorization View Models

        /// <summary>
        /// These getters are not cached. Each read asks the colorization provider again and yields
        /// null when no provider is found.
        /// </summary>
        [Refreshable]
        public IWorkingColorizerSettingsViewModel VectorGroupDynamicColorizerSettingsVm => GetColorizerSettingsViewModel(PrescribedChild.VectorGroupDynamic);

        [Property(Group.None, true, PreferedTemplate = "ColorizerTemplate", Group = Group.CenterToAxisColorization)]
        public IWorkingColorizerSettingsViewModel AxisToCenterDynamicColorizerSettingsVm => GetColorizerSettingsViewModel(PrescribedChild.CenterToAxisVector);

        [Property(Group.None, true, PreferedTemplate = "ColorizerTemplate", Group = Group.CenterToCenterColorization)]
        public IWorkingColorizerSettingsViewModel CenterToCenterDynamicColorizerSettingsVm => GetColorizerSettingsViewModel(PrescribedChild.CenterToCenterVector);
        
        [Property(Group.None, true, PreferedTemplate = "ColorizerTemplate", Group = Group.ErrorCloud)]
        public IWorkingColorizerSettingsViewModel ErrorCloudDynamicColorizerSettingsVm => GetColorizerSettingsViewModel(PrescribedChild.ErrorCloudGeometry);
        #endregion MAKE OUTPUT: Colorization View Models

        #region MAKE OUTPUT: Vector Data

        [Composite(CompositeGroup.CenterToAxisVectorGroup, Order = 10)]
        [Drillable(Group.CenterToAxisVectors)]
        public IVectorGroupBindable AxisToCenterVectorGroupBindable => GetVectorGroupBindable(PrescribedChild.CenterToAxisVector);

        [Composite(CompositeGroup.CenterToCenterVectorGroup, Order = 10)]
        [Drillable(Group.CenterToCenterVectors)]
        public IVectorGroupBindable CenterToCenterVectorGroupBindable => GetVectorGroupBindable(PrescribedChild.CenterToCenterVector);

        /// <summary>
        /// Looks up the view model registered for this toy and casts it to
        /// `IVectorGroupSettingsProvider`. Null is returned when there is no such view model or it
        /// lacks that interface.
        /// </summary>
        private IVectorGroupBindable GetVectorGroupBindable(PrescribedChild role)
        {
            return (_facade.ViewModelManager.ViewModelForToy(Toy) as IVectorGroupSettingsProvider)?.GetVectorGroupBindable(role);
        }

        #endregion MAKE OUTPUT: Vector Data


        #region Extraction/Colorization Common Code
        /// <summary>
        /// Pass-through to the behavior settings. A null value means there are no cloud extraction
        /// settings, and the bindable getter then returns null.
        /// </summary>
        public IBaseGeometryConstructionCloudExtractionSettings CloudExtractionSettings => Behavior.TypedSettings.CloudExtractionSettings;

        [Drillable(Group.None)]
        public virtual IGeometryConstructionCloudExtractionSettingsBindable
            CloudExtractionSettingsBindable
        {
            get
            {
                // The bindable is not cached while the settings are null, so it is created on the
                // first read after settings exist.
                if (_cloudExtractionSettingsBindable == null && CloudExtractionSettings != null)
                    _cloudExtractionSettingsBindable =
                        new GeometryConstructionCloudExtractionSettingsBindable(_facade, Toy as GeometryConstruction);
                return _cloudExtractionSettingsBindable;
            }
        }

        public GeometryConstructionMeshExtractionSettings MeshExtractionSettings => Behavior.TypedSettings.MeshExtractionSettings;
        [Drillable(Group.None)]
        public GeometryConstructionMeshExtractionSettingsBindable
            MeshExtractionSettingsBindable
        {
            get
            {
                // Same lazy rule as cloud extraction: the bindable is built only once the mesh
                // extraction settings exist.
                if (_meshExtractionSettingsBindable == null && MeshExtractionSettings != null)
                    _meshExtractionSettingsBindable =
                        new GeometryConstructionMeshExtractionSettingsBindable(_facade,
                            Toy as GeometryConstruction);
                return _meshExtractionSettingsBindable;
            }
        }

        /// <summary>
        /// Delegates to the provider found for the same toy; see `ColorizationSettingsProvider`.
        /// </summary>
        public WorkingColorizerSettings GetColorizerSettings(PrescribedChild role)
        {
            return ColorizationSettingsProvider.GetColorizerSettings(role);
        }

        /// <summary>
        /// The null-conditional returns null when the toy's registered view model does not provide
        /// colorization. The containers built in `ContainerInit` depend on this.
        /// </summary>
        public IWorkingColorizerSettingsViewModel GetColorizerSettingsViewModel(PrescribedChild role)
        {
            return ColorizationSettingsProvider?.GetColorizerSettingsViewModel(role);
        }

        public IHaveColorizedOutput GetToyThatCreatesColorizedOutput()
        {
            return Toy;
        }

        /// <summary>
        /// Resolved anew on every access from the `ViewModelManager`, so it follows whatever view
        /// model is currently registered for the toy.
        /// </summary>
        public IProvideColorizationSettingsViewModel ColorizationSettingsProvider => _facade.ViewModelManager.ViewModelForToy(Toy) as IProvideColorizationSettingsViewModel;

        /// <summary>
        /// Explicit interface implementation, so `IToyViewModel` consumers get the same toy typed
        /// as `IHaveColorizedOutput` without clashing with the inherited `Toy` member.
        /// </summary>
        IHaveColorizedOutput IToyViewModel<IHaveColorizedOutput>.Toy => Toy;

        public Toy GetToy()
        {
            return Toy;
        }

        #endregion


        /// <summary>
        /// The toy itself supplies the tolerance deviation provider.
        /// </summary>
        public ISetToleranceDeviationProvider ToleranceProvider => Toy;
    }


}
