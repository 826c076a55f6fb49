/*
 * Presents a MeshMaker's mesh generator settings as lazily built bindable editors. Each editor
 * reads its current value from the toy's generator settings, is enabled only while the toy is
 * unlocked, and turns a user edit into a command object that carries the facade, the toy and the
 * new value. Slider editors wrap a UnitlessValue in a UnitlessIterator, whose callback writes the
 * setting straight into the settings object and then refreshes the iterator. CommonInit builds the
 * container objects that group the editors into inputs, settings, post-processing, refine and
 * reduce sections, and it runs from both the public constructor and OnFacadeAssigned. Refresh and
 * disposal are passed on to a settings-profile view model, and renames are passed on to the
 * input-bucket and vertex-cloud children.
 */
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Meshing;
using GARSALIA.Meshing.Reshaper;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Meshing;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Enums;
using UI.Interfaces.Prompting;
using UI.Interfaces.Settings;
using UI.Localization;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.SettingsProfiles.ViewModels;
using Res = UI.BusinessLogic.Resources.Icons;

namespace UI.BusinessLogic.ViewModels.Toys
{
	/// <summary>
	/// View model for a MeshMaker toy; it implements IRespondToRename so that renaming the toy also
	/// reaches its prescribed input-bucket and vertex-cloud children.
	/// </summary>
	[Blur(nameof(MeshMakerToyViewModel))]
	public class MeshMakerToyViewModel : ToyViewModel<MeshMaker>, IRespondToRename
	{
		#region Private

		private ButtonValue _setFromData;
		private LengthValue _averageEdgeLength;
		private LengthValue _smallestHoleDiameter;
		private BoolValue _ignoreScanDirection;
		/// <summary>
		/// Each slider-backed setting keeps two fields, the UnitlessValue with range, data source
		/// and command, and the UnitlessIterator that wraps it; only the iterator field is tested
		/// for null, so the pair is always built together.
		/// </summary>
		private UnitlessValue _smoothingDistanceFactor;
		private UnitlessIterator _smoothingDistanceIterator;
		private SelectableValue<MeshHoleFillMethod> _fillNonRegularHoles;
		private UnitlessValue _maximalHoleElongationRatio;
		private BoolValue _borderImprovement;
		private UnitlessValue _smoothing;
		private UnitlessIterator _smoothingIterator;
		private BoolValue _refine;
		private UnitlessValue _refineMaxDeviation;
		private UnitlessIterator _refineMaxDIterator;
		private UnitlessValue _distanceWrongPoint;
		private UnitlessIterator _distanceWrongPointIterator;
		private BoolValue _reduce;
		private UnitlessValue _reduceMaxDeviation;
		private UnitlessIterator _reduceMaxDIterator;
		private UnitlessValue _reduceMaxEdgeLength;
		private UnitlessIterator _reduceMaxEdgeLengthIterator;
		/// <summary>
		/// Built on first use by ConfigSettingsVm and disposed in OnDispose.
		/// </summary>
		private IManageSettingsProfilesViewModel _configSettingsVm;
		/// <summary>
		/// Choices offered by FillNonRegularHoles, in display order; the selector's item delegate
		/// returns this same list instance on every call.
		/// </summary>
		private readonly List<MeshHoleFillMethod> _fillMethods = new List<MeshHoleFillMethod>
			{
				MeshHoleFillMethod.None,
				MeshHoleFillMethod.MeshTriangulation,
				MeshHoleFillMethod.ConvexPolygonTriangulation
			};

		private PromptInputsWrapper _inputBucketsWrapper;
		private BoolValue _makeVertexCloud;

		#endregion

		#region Constructors

		/// <summary>
		/// The public constructor builds the containers straight away, so they exist before any
		/// facade assignment.
		/// </summary>
		public MeshMakerToyViewModel(MeshMaker toy, IFacade facade) : base(toy, facade)
		{
			CommonInit();
		}

		/// <summary>
		/// This serialization constructor does not call CommonInit, so the containers and
		/// IsFrozenDisplay stay null until OnFacadeAssigned runs.
		/// </summary>
		protected MeshMakerToyViewModel(BlurSerializer s) : base(s) {}

		#endregion

		#region Overrides

		public override void OnFacadeAssigned()
		{
			base.OnFacadeAssigned();

			// OnFacadeAssigned will come after the constructor and therefore this is a way of avoiding the posibility
			// of the members of this class referencing properties of the facade that are not available in the construtor
			// of the other viewmodel 
			CommonInit();
		}

		/// <summary>
		/// Creates new container objects and a new IsFrozenDisplay on every call, so a second run
		/// replaces the instances from the first; a binding that still holds the earlier objects
		/// keeps them.
		/// </summary>
		private void CommonInit()
		{
			// A delegate is passed instead of the view model itself, so this line does not build
			// ConfigSettingsVm.
			SettingsContainer = new SettingsProfileContainerDetail(() => ConfigSettingsVm, SettingsProfileExpanderType.Blue)
			{
				IsContentLocked = () => Toy.Locked
			};

			PostProcessing = new ContainerDetail
			{
				IsContentLocked = () => Toy.Locked,
				PreferedStyle = "GroupBoxExpander"
			};

			// The refine and reduce containers lock on LockedByUser, not Toy.Locked, and take
			// their checkbox from Refine or Reduce. IsExpanded copies BuildingValue once, at this
			// point, so it does not follow later changes. Reading Refine here also builds that
			// BoolValue.
			RefineContainer = new ContainerDetailWithCheckBox(() => Refine, "CheckBoxExpanderStyle", alwaysShow: true)
			{
				IsExpanded = Refine.BuildingValue,
				IsContentLocked = () => LockedByUser
			};

			ReduceContainer = new ContainerDetailWithCheckBox(() => Reduce, "CheckBoxExpanderStyle", alwaysShow: true)
			{
				IsExpanded = Reduce.BuildingValue,
				IsContentLocked = () => LockedByUser
			};

			InputsGroup = new ContainerDetail
			{
				IsExpanded = true,
				IsContentLocked = () => Toy.Locked
			};

			// IsFrozenDisplay has a private setter and is assigned only here.
			IsFrozenDisplay = GetFrozenDisplayProperty();
		}

		#endregion

		#region Properties

		/// <summary>
		/// The Order values 10, 50, 100, 150 and 200 on these five containers set the sequence
		/// inputs, settings, post-processing, refine and reduce.
		/// </summary>
		[RegisterMappingFunctions]
		[Container(Group.Inputs, Group.None, 1000, Order = 10)]
		public ContainerDetail InputsGroup { get; private set; }

		[RegisterMappingFunctions]
		[Container(Group.Settings, Group.None, 1000, Order = 50)]
		public SettingsProfileContainerDetail SettingsContainer { get; private set; }

		[RegisterMappingFunctions]
		[Container(Group.MeshPostProcessing, Group.Settings, 1000, Order = 100)]
		public ContainerDetail PostProcessing { get; private set; }

		[RegisterMappingFunctions]
		[Container(Group.RefineMesh, Group.MeshPostProcessing, 1000, Order = 150)]
		public ContainerDetailWithCheckBox RefineContainer { get; private set; }

		[RegisterMappingFunctions]
		[Container(Group.ReduceMesh, Group.MeshPostProcessing, 1000, Order = 200)]
		public ContainerDetailWithCheckBox ReduceContainer { get; private set; }

		#endregion

		#region Convenience Properties

		/// <summary>
		/// Goes back to Toy.Settings on every read. Every DataSource and VisibilityCheck lambda
		/// below therefore sees the current GeneratorSettings object, including one that has
		/// replaced an earlier one.
		/// </summary>
		private IMeshGeneratorSettings _settings
		{
			get { return Toy.Settings.GeneratorSettings; }
		}

		#endregion

		#region Group - Settings

		/// <summary>
		/// Button with an empty label. It is clickable only when the toy is unlocked and
		/// CanDetermineSettingsFromData returns true, and a click produces a
		/// SuggestSettingsFromDataCommand.
		/// </summary>
		[RegisterMappingFunctions]
		[Property(Group.Settings, false, 5, "ButtonNoLabel")]
		public ButtonValue SetFromData
		{
			get
			{
				if (_setFromData == null)
				{
					_setFromData = new ButtonValue(
						() => string.Empty,
						() => PropertyStrings.SetFromData,
						DisplayPropertyTooltip.SetFromDataTooltip,
						DisplayProperties.HorizontalAlignment.Center)
					{
						OnUserClicked = () => new SuggestSettingsFromDataCommand(Facade, Toy),
						EnabledCheck = () => !Toy.Locked && Toy.CanDetermineSettingsFromData()
					};
				}

				return _setFromData;
			}
		}

		/// <summary>
		/// ValidChange returns an error message to reject a value and null to accept it. An edge
		/// length is rejected unless it is strictly below the current smallest hole diameter: with
		/// a hole diameter of 5, entering 5 fails and 4.9 passes.
		/// </summary>
		[RegisterMappingFunctions]
		[Property(Group.Settings, true, 10)]
		public LengthValue AverageEdgeLength
		{
			get
			{
				if (_averageEdgeLength == null)
				{
					_averageEdgeLength = new LengthValue(() => Facade, () => PropertyStrings.AverageEdgeLength, 
						DisplayPropertyTooltip.AverageEdgeLengthTooltip, readOnly: false)
					{
						DataSource = () => _settings.AverageEdgeLength,
						CommandWhenChanged = x => new SetAverageEdgeLengthCommand(Facade, Toy, x),
						EnabledCheck = () => !Toy.Locked,
						ValidChange = x =>
						{
							if (x >= Toy.Settings.GeneratorSettings.SmallestHoleDiameter)
								return PropertyStrings.InvalidAverageEdgeLength;
							return null;
						},
	                    MinValue=1E-14//we are using 0 as empty string
					};
				}
				return _averageEdgeLength;
			}
		}

		/// <summary>
		/// This is the mirror of the AverageEdgeLength rule: a hole diameter is rejected unless it
		/// is strictly above the current edge length. With an edge length of 2, entering 2 fails
		/// and 2.5 passes. Between them the two rules keep edge length below hole diameter,
		/// whichever of the two is edited.
		/// </summary>
		[RegisterMappingFunctions]
		[Property(Group.Settings, true, 20)]
		public LengthValue SmallestHoleDiameter
		{
			get
			{
				if (_smallestHoleDiameter == null)
				{
					_smallestHoleDiameter = new LengthValue(() => Facade, () => PropertyStrings.SmallestHoleDiameter,
	                    DisplayPropertyTooltip.MeshSmallestHoldDiameterTooltip, readOnly: false)
					{
						DataSource = () => _settings.SmallestHoleDiameter,
						CommandWhenChanged = x => new SetSmallestHoleDiameterCommand(Facade, Toy, x),
						EnabledCheck = () => !Toy.Locked,
						ValidChange = x =>
						{
							if (x <= Toy.Settings.GeneratorSettings.AverageEdgeLength)
								return PropertyStrings.InvalidSmallestHoleDiameter;
							return null;
						},
	                    MinValue = 0
					};
				}
                return _smallestHoleDiameter;
			}
		}

		/// <summary>
		/// Plain toggle bound to the generator setting; edits become SetIgnoreScanDirectionCommand.
		/// </summary>
		[RegisterMappingFunctions]
		[Property(Group.Settings, true, 40, "BoolEntryLabelLeft")]
		public BoolValue IgnoreScanDirection
		{
			get
			{
				if (_ignoreScanDirection == null)
				{
					_ignoreScanDirection = new BoolValue(() => PropertyStrings.IgnoreScanDirections,
	                    DisplayPropertyTooltip.IgnoreScanDirectionTooltip)
						{
							DataSource = () => _settings.IgnoreScanDirection,
							CommandWhenChanged = x => new SetIgnoreScanDirectionCommand(Facade, Toy, x),
							EnabledCheck = () => !Toy.Locked
						};
				}
				return _ignoreScanDirection;
			}
		}

		/// <summary>
		/// Slider limited to 1 through 20. The callback assigns the setting directly, without a
		/// command, and then refreshes the iterator so the displayed value follows; the 0.01 step
		/// gives 1900 steps across the range.
		/// </summary>
		[RegisterMappingFunctions]
		[Property(Group.Settings, true, 50, "ToyIntValueSlider")]
		public UnitlessIterator SmoothingDistanceFactor
		{
			get
			{
				if (_smoothingDistanceIterator == null)
				{
	                _smoothingDistanceFactor = new UnitlessValue(() => Facade, () => PropertyStrings.SmoothingDistanceFactor,
	                    DisplayPropertyTooltip.MeshSmoothingDistanceFactorTooltip, readOnly: false, lengthPrecision: -1)
						{
							DataSource = () =>_settings.SmoothingDistanceFactor,
							MinValue = 1,
							MaxValue = 20,
							CommandWhenChanged = x => new SetSmoothingDistanceCommand(Facade, Toy, x),
							EnabledCheck = () => !Toy.Locked
						};

					_smoothingDistanceIterator = new UnitlessIterator(() => Facade, _smoothingDistanceFactor,
						x =>
						{
							_settings.SmoothingDistanceFactor = x;
							_smoothingDistanceIterator.ProcessorRefresh();
						})
					{
						StepSizeFunction = _ => 0.01
					};
				}
				return _smoothingDistanceIterator;
			}
		}

		/// <summary>
		/// The choices come from _fillMethods and the current choice from the generator settings.
		/// Each entry's text is its localization key translated at display time, and the selector
		/// is enabled while the toy is unlocked.
		/// </summary>
		[RegisterMappingFunctions]
		[Property(Group.Settings, true, 60, "SelectableValueLabelLeft")]
		public SelectableValue<MeshHoleFillMethod> FillNonRegularHoles
		{
			get
			{
				if (_fillNonRegularHoles == null)
				{
	                _fillNonRegularHoles = new SelectableValue<MeshHoleFillMethod>(false, () => _fillMethods, () => _settings.FillNonRegularHoles,
	                    () => PropertyStrings.FillNonRegularHolesMethod, DisplayPropertyTooltip.FillNonRegularHolesTooltip, () => !Toy.Locked, val => val.GetLocalizationKey().Translate())
						{
							CommandWhenChanged = x => new SetHoleFillMethodCommand(Facade, Toy, x)
						};
				}

				return _fillNonRegularHoles;
			}
		}

		/// <summary>
		/// There is a lower bound of 0 but no MaxValue and no ValidChange, so any non-negative
		/// ratio is accepted.
		/// </summary>
		[RegisterMappingFunctions]
		[Property(Group.Settings, true, 70)]
		public UnitlessValue MaximalHoleElongationRatio
		{
			get
			{
				if (_maximalHoleElongationRatio == null)
				{
					_maximalHoleElongationRatio = new UnitlessValue(() => Facade, () => PropertyStrings.MaxHoleElongationRatio,
	                    DisplayPropertyTooltip.MaxHoleElongationRatioTooltip, readOnly: false, lengthPrecision: -1)
					{
						DataSource = () => _settings.MaximalHoleElongationRatio,
						CommandWhenChanged = x => new SetMaximalHoleElongationCommand(Facade, Toy, x),
						EnabledCheck = () => !Toy.Locked,
						MinValue = 0
					};
				}

				return _maximalHoleElongationRatio;
			}
		}
        #endregion

        #region Group - Mesh Postprocessing

        /// <summary>
        /// Toggle whose label comes from XamlStrings rather than PropertyStrings; edits become
        /// SetBorderImprovementCommand.
        /// </summary>
        [RegisterMappingFunctions]
        [Property(Group.MeshPostProcessing, true, 10, "BoolEntryLabelLeft")]
        public BoolValue BorderImprovement
        {
            get
            {
                if (_borderImprovement == null)
                {
                    _borderImprovement = new BoolValue(() => XamlStrings.BorderImprovement,
                        DisplayPropertyTooltip.MeshBorderImprovementTooltip)
                    {
                        DataSource = () => _settings.BorderImprovement,
                        CommandWhenChanged = x => new SetBorderImprovementCommand(Facade, Toy, x),
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                return _borderImprovement;
            }
        }

        /// <summary>
        /// Smoothing slider limited to 0 through 5 with a step of 0.01, so 500 steps. Like the
        /// other iterators, its callback writes to _settings directly and then refreshes.
        /// </summary>
        [RegisterMappingFunctions]
        [Property(Group.MeshPostProcessing, true, 20, "ToyIntValueSlider")]
        public UnitlessIterator Smoothing
        {
            get
            {
                if (_smoothingIterator == null)
                {
                    _smoothing = new UnitlessValue(() => Facade, () => XamlStrings.Smoothing,
                        DisplayPropertyTooltip.SmoothingIntensityTooltip, readOnly: false, lengthPrecision: -1)
                    {
                        MinValue = 0,
                        MaxValue = 5,
                        DataSource = () => _settings.Smoothing,
                        EnabledCheck = () => !Toy.Locked,
                        CommandWhenChanged = x => new SetMeshSmoothingCommand(Facade, Toy, x)
                    };

                    _smoothingIterator = new UnitlessIterator(() => Facade, _smoothing,
                        x =>
                        {
                            _settings.Smoothing = x;
                            _smoothingIterator.ProcessorRefresh();
                        }) {StepSizeFunction = _ => 0.01};
                }
                return _smoothingIterator;
            }
        }

        /// <summary>
        /// There is no Property attribute, so this value is not placed in a group itself;
        /// RefineContainer shows it as its checkbox through a delegate. The tooltip string serves
        /// as its label, and its setting controls whether the refine sliders are visible.
        /// </summary>
        [RegisterMappingFunctions]
        [Refreshable]
        public BoolValue Refine
        {
            get
            {
                if (_refine == null)
                {
                    _refine = new BoolValue(() => TooltipStrings.MeshRefineEnabledTooltip, DisplayPropertyTooltip.None)
                    {
                        DataSource = () => _settings.Refine,
                        CommandWhenChanged = x => new SetMeshRefineCommand(Facade, Toy, x),
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                return _refine;
            }
        }

        /// <summary>
        /// Visible only while _settings.Refine is true, and the check is read again on each
        /// evaluation. The range 0.003 to 0.05 with a step of 0.001 gives 47 steps.
        /// </summary>
        [RegisterMappingFunctions]
        [Property(Group.RefineMesh, true, 10, "ToyIntValueSlider")]
        public UnitlessIterator RefineMaxDeviation
        {
            get
            {
                if (_refineMaxDIterator == null)
                {
                    _refineMaxDeviation = new UnitlessValue(() => Facade, () => PropertyStrings.MaxDeviation,
                        DisplayPropertyTooltip.RefineMaxDeviationTooltip, readOnly: false, lengthPrecision: -1)
                    {
                        MinValue = 0.003,
                        MaxValue = 0.05,
                        DataSource = () => _settings.RefineMaxDeviation,
                        EnabledCheck = () => !Toy.Locked,
                        VisibilityCheck = () => _settings.Refine,
                        CommandWhenChanged = x => new SetRefineMaxDeviationCommand(Facade, Toy, x)
                    };

                    _refineMaxDIterator = new UnitlessIterator(() => Facade, _refineMaxDeviation,
                        x =>
                        {
                            _settings.RefineMaxDeviation = x;
                            _refineMaxDIterator.ProcessorRefresh();
                        }) { StepSizeFunction = _ => 0.001 };
                }
                return _refineMaxDIterator;
            }
        }

        /// <summary>
        /// Also hidden unless refine is enabled. The range 0.5 to 3 with a step of 0.1 gives 25
        /// steps.
        /// </summary>
        [RegisterMappingFunctions]
        [Property(Group.RefineMesh, true, 20, "ToyIntValueSlider")]
        public UnitlessIterator DistanceWrongPoint
        {
            get
            {
                if (_distanceWrongPointIterator == null)
                {
                    _distanceWrongPoint = new UnitlessValue(() => Facade, () => PropertyStrings.DistanceWrongPoint,
                        DisplayPropertyTooltip.DistanceWrongPointTooltip, readOnly: false, lengthPrecision: -1)
                    {
                        MinValue = 0.5,
                        MaxValue = 3,
                        DataSource = () => _settings.DistanceWrongPoint,
                        EnabledCheck = () => !Toy.Locked,
                        VisibilityCheck = () => _settings.Refine,
                        CommandWhenChanged = x => new SetDistanceWrongPointCommand(Facade, Toy, x)
                    };

                    _distanceWrongPointIterator = new UnitlessIterator(() => Facade, _distanceWrongPoint,
                        x =>
                        {
                            _settings.DistanceWrongPoint = x;
                            _distanceWrongPointIterator.ProcessorRefresh();
                        }) { StepSizeFunction = _ => 0.1 };
                }
                return _distanceWrongPointIterator;
            }
        }

        /// <summary>
        /// Like Refine, this has no group placement of its own; ReduceContainer shows it as its
        /// checkbox, and its setting controls whether the two reduce sliders are visible.
        /// </summary>
        [RegisterMappingFunctions]
        [Refreshable]
        public BoolValue Reduce
        {
            get
            {
                if (_reduce == null)
                {
                    _reduce = new BoolValue(() => TooltipStrings.MeshReduceEnabledTooltip, DisplayPropertyTooltip.None)
                    {
                        DataSource = () => _settings.Reduce,
                        CommandWhenChanged = x => new SetMeshReduceCommand(Facade, Toy, x),
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                return _reduce;
            }
        }

        /// <summary>
        /// This slider has the same label and range as RefineMaxDeviation, but it is bound to the
        /// separate ReduceMaxDeviation setting and command, and it is visible only while
        /// _settings.Reduce is true.
        /// </summary>
        [RegisterMappingFunctions]
        [Property(Group.ReduceMesh, true, 10, "ToyIntValueSlider")]
        public UnitlessIterator ReduceMaxDeviation
        {
            get
            {
                if (_reduceMaxDIterator == null)
                {
                    _reduceMaxDeviation = new UnitlessValue(() => Facade, () => PropertyStrings.MaxDeviation,
                        DisplayPropertyTooltip.ReduceMaxDeviationTooltip, readOnly: false, lengthPrecision: -1)
                    {
                        MinValue = 0.003,
                        MaxValue = 0.05,
                        DataSource = () => _settings.ReduceMaxDeviation,
                        EnabledCheck = () => !Toy.Locked,
                        VisibilityCheck = () => _settings.Reduce,
                        CommandWhenChanged = x => new SetReduceMaxDeviationCommand(Facade, Toy, x)
                    };

                    _reduceMaxDIterator = new UnitlessIterator(() => Facade, _reduceMaxDeviation,
                        x =>
                        {
                            _settings.ReduceMaxDeviation = x;
                            _reduceMaxDIterator.ProcessorRefresh();
                        }) { StepSizeFunction = _ => 0.001 };
                }
                return _reduceMaxDIterator;
            }
        }

        /// <summary>
        /// Labelled with PropertyStrings.Variation although it is bound to ReduceMaxEdgeLength. The
        /// range 0.5 to 7 with a step of 0.1 gives 65 steps, and it is visible only while reduce is
        /// enabled.
        /// </summary>
        [RegisterMappingFunctions]
        [Property(Group.ReduceMesh, true, 20, "ToyIntValueSlider")]
        public UnitlessIterator ReduceMaxEdgeLength
        {
            get
            {
                if (_reduceMaxEdgeLengthIterator == null)
                {
                    _reduceMaxEdgeLength = new UnitlessValue(() => Facade, () => PropertyStrings.Variation,
                        DisplayPropertyTooltip.ReduceMaxEdgeLengthTooltip, readOnly: false, lengthPrecision: -1)
                    {
                        MinValue = 0.5,
                        MaxValue = 7,
                        DataSource = () => _settings.ReduceMaxEdgeLength,
                        EnabledCheck = () => !Toy.Locked,
                        VisibilityCheck = () => _settings.Reduce,
                        CommandWhenChanged = x => new SetMaxEdgeLengthCommand(Facade, Toy, x)
                    };

                    _reduceMaxEdgeLengthIterator = new UnitlessIterator(() => Facade, _reduceMaxEdgeLength,
                        x =>
                        {
                            _settings.ReduceMaxEdgeLength = x;
                            _reduceMaxEdgeLengthIterator.ProcessorRefresh();
                        }) { StepSizeFunction = _ => 0.1 };
                }
                return _reduceMaxEdgeLengthIterator;
            }
        }
		
        #endregion

        #region MultiSelect Group

        /// <summary>
        /// Created on first access with the GeneratorSettings object current at that moment, plus
        /// this view model. A GeneratorSettings object assigned later does not reach the existing
        /// instance.
        /// </summary>
        private IManageSettingsProfilesViewModel ConfigSettingsVm
        {
            get { return _configSettingsVm ?? (_configSettingsVm = new ManageMeshGeneratorSettingsViewModel(Facade, Toy.Settings.GeneratorSettings, this)); }
        }

        /// <summary>
        /// Built once. Its source is this toy alone, through Yield, and each MeshMaker in the
        /// source data maps to its input bucket. The add step works out the bucket list only when
        /// it asks for it, and the prompt is available only while DisableForPrompt is false and no
        /// source toy is locked.
        /// </summary>
        [RegisterMappingFunctions]
        [Property(PreferedTemplate = "WrappedPhysicalToyInputsDataTemplateWithoutXYZ", Intersectable = true,
	        Group = Group.Inputs, Order = 10)]
        public PromptInputsWrapper InputBucketsWrapper
        {
	        get
	        {
		        return _inputBucketsWrapper = _inputBucketsWrapper ?? new PromptInputsWrapper(Facade, () => Toy.Yield(),
					sourceData => sourceData.Cast<MeshMaker>().Select(m => m.GetInputBucket()),
			        sourceData => new AddToMeshMakerInputBucketStep(Facade, () => sourceData.Cast<MeshMaker>().Select(m => (Toy)m.GetInputBucket()).ToList()).Yield(),
			        () => PropertyStrings.Clouds, () => PropertyStrings.Input, sourceData => !DisableForPrompt && sourceData.All(t => !t.Locked));
	        }
        }

        #endregion

		#region Individual

		/// <summary>
		/// Public field set by OnViewModelCreatedWithinPrompt. InputBucketsWrapper's enable
		/// delegate reads it every time it is evaluated, so a change shows up after the wrapper is
		/// refreshed.
		/// </summary>
		public bool DisableForPrompt;

		[RegisterMappingFunctions]
		[Property(Group.None, true, 7, Intersectable = true, PreferedTemplate = "BoolEntryLabelLeft")]
		public BoolValue IsFrozenDisplay { get; private set; }

		/// <summary>
		/// Reads Toy.Settings.MakeVertexCloud, not the generator settings, and passes the toy to
		/// MakeVertexCloudCommand as a one-element list.
		/// </summary>
		[RegisterMappingFunctions]
		[Property(Order = 9, PreferedTemplate = "BoolEntryLabelLeft")]
		public BoolValue MakeVertexCloud
		{
			get
			{
                return _makeVertexCloud = _makeVertexCloud ?? new BoolValue(() => Strings.Make_Vertex_Cloud, DisplayPropertyTooltip.None)
				{
					DataSource = () => Toy.Settings.MakeVertexCloud,
					CommandWhenChanged = c => new MakeVertexCloudCommand(Facade, c, Toy.YieldList()),
					EnabledCheck = () => !Toy.Locked
				};
			}
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Starts from the base set and adds the view models of the toy's mesh and vertex cloud; a
		/// lookup that returns null adds nothing. Since the result is a HashSet, a view model
		/// already present is not added twice.
		/// </summary>
		public override HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety safety = null)
		{
			var toRet = base.GraphicItemsIAffect();

			var mesh = Facade.ViewModelManager.ViewModelForToy(Toy.GetMesh());

			if (mesh != null)
				toRet.Add(mesh);

		    var cloud = Facade.ViewModelManager.ViewModelForToy(Toy.GetVertexCloud());
            if (cloud != null)
                toRet.Add(cloud);

			return toRet;
		}

		/// <summary>
		/// Records whether a prompt is active and then refreshes the wrapper so that its enable
		/// delegate sees the new flag; reading InputBucketsWrapper builds the wrapper if it does
		/// not exist yet.
		/// </summary>
		public override void OnViewModelCreatedWithinPrompt(bool promptIsActive = true)
		{
			base.OnViewModelCreatedWithinPrompt(promptIsActive);

			DisableForPrompt = promptIsActive;
			InputBucketsWrapper.ProcessorRefresh();
		}

		/// <summary>
		/// Resolves to the name of the MeshIcon resource rather than to the icon itself.
		/// </summary>
		public override string IconResource => nameof(Res.MeshIcon);

		/// <summary>
		/// After the base refresh, the settings-profile view model is refreshed too; reading
		/// ConfigSettingsVm creates that view model if it has not been built yet.
		/// </summary>
		public override void ProcessorRefresh()
		{
			base.ProcessorRefresh();
			ConfigSettingsVm.ProcessorRefresh();
		}

		/// <summary>
		/// Reading ConfigSettingsVm creates a profile view model if none exists, so disposal can
		/// build one just to dispose it. The profile view model is disposed before the base
		/// teardown runs.
		/// </summary>
		protected override void OnDispose()
		{
			ConfigSettingsVm.Dispose();

			base.OnDispose();
		}

		#endregion

		#region IRespondToRename Implementation

		/// <summary>
		/// Hands the same running list to both calls, first for the input bucket and then for the
		/// vertex cloud, so whichever rename is recorded first is visible to the second call.
		/// </summary>
		public void OnToyRenamed(List<Toy> runningListOfToysThatWereRenamed)
		{
            RenamePrescribedChildIfApplicable(PrescribedChild.MeshMakerInputBucket, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.MeshMakerVertexCloud, runningListOfToysThatWereRenamed);
		}

		#endregion
	}
}
