/*
 * Presents a geometry construction toy to the UI. It exposes property containers, tolerance
 * criteria, fit statistics, and per-role colorization and vector-group settings. The facade
 * constructor calls CommonInit directly. The deserializing constructor instead reads the saved
 * criteria and settings dictionaries, migrating older layouts, and CommonInit runs later from
 * OnFacadeAssigned. CommonInit builds container details whose visibility and lock lambdas are
 * re-evaluated on demand, and it discards cached per-role view models so the lazy getters rebuild
 * them. Serialize must write exactly what the deserializing constructor reads back, in the same
 * order.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Physical_Toys;
using static GARSALIA.Fitting.Geometry.CircleExtraction;
using static GARSALIA.Fitting.Geometry.SlotExtraction;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System;
using System.Collections.Concurrent;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.DisplayPropertyCommands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Interfaces.Spreadsheet;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using LocalTemplateNames = UI.BusinessLogic.Mapping.PreferedTemplates;

namespace UI.BusinessLogic.ViewModels.Toys
{
	using Criteria = GARSALIA.Data.Metrology.Criteria;

	/// <summary>
	/// View model for one GeometryConstruction toy. It also serves as the criteria, colorization,
	/// vector-group, tolerance and datum source for the UI through the interfaces listed below, and
	/// most of those members simply return Toy.
	/// </summary>
	[Blur(nameof(GeometryConstructionToyViewModel), 5)]
	public class GeometryConstructionToyViewModel : ConstructionToyViewModelBase<
		GeometryConstruction, IGeometryConstructionBehaviorViewModel, IGeometryBehaviorSettingsViewModel>, ICriteria,
		IToyViewModel<IToyWithTolerancedCriteriaSet>, IProvideColorizationSettingsViewModel, IToyViewModel<IHaveColorizedOutput>,
		IHaveToleranceProvider, IHaveAccessToToyThatCreatesColorizedOutput, IVectorGroupSettingsProvider, ICanBeDatumViewModel,
		IToyViewModel<IToyWithToleranceDeviation>
	{
		/// <summary>
		/// Colorizer settings keyed by output role. Entries are created on demand by
		/// GetColorizerSettings and are persisted by Serialize.
		/// </summary>
		GarsaliaThreadSafeDictionary<PrescribedChild, WorkingColorizerSettings> _colorizationSettings = [];

		#region Constructors + blur

		public GeometryConstructionToyViewModel(GeometryConstruction toy, UI.Interfaces.Data.IFacade facade) : base(toy, facade)
		{
			// The deserializing constructor does not run this step; in that path OnFacadeAssigned
			// runs it once the facade exists.
			CommonInit();
		}

		/// <summary>
		/// For blur only
		/// </summary>
		protected GeometryConstructionToyViewModel(BlurSerializer s) : base(s)
		{
			// Everything below reads what Serialize wrote after base.Serialize, branching on the
			// schema saved for this type so older files can still load.
			int schemaVersion = s.GetSavedSchema<GeometryConstructionToyViewModel>(this);

			// Schema 0 stored an ActiveCriteriaSettings object rather than ActiveCriteria, so it
			// is converted on read; a null value leaves _activeCriteria null, and the
			// ActiveCriteria getter then creates defaults.
			if (schemaVersion < 1)
			{
				var oldSettings = (ActiveCriteriaSettings)s.ReadObject();
				_activeCriteria = oldSettings?.ToActiveCriteria();
			}
			else
				_activeCriteria = (ActiveCriteria)s.ReadObject();

			// Schemas 0 and 1 held one colorizer setting and one vector group setting, with no
			// role key. Each non-null value is filed under the Output role.
			if (schemaVersion < 2)
			{
				var old = (ColorizationSettingsBindable)s.ReadObject();
				var oldVg = (VectorGroupSettings)s.ReadObject();

				_colorizationSettings = [];
				if (old != null)
					_colorizationSettings.Add(PrescribedChild.Output, old.ConvertToNewType());

				// The Output role is the default argument. If the toy cannot make that output,
				// SetVectorGroupSettings ignores the setting.
				if (oldVg != null)
					SetVectorGroupSettings(oldVg);
			}
			else if (schemaVersion is 2 or 3)
			{
				// Schemas 2 and 3 stored per-role ColorizationSettingsBindable objects, and each
				// is converted to WorkingColorizerSettings.
				var x = s.ReadDictionaryUnmanagedClass<PrescribedChild, ColorizationSettingsBindable>();
				_colorizationSettings = new GarsaliaThreadSafeDictionary<PrescribedChild, WorkingColorizerSettings>(x.ToDictionary(l => l.Key, l => l.Value.ConvertToNewType()));

				var vg = s.ReadDictionaryUnmanagedClass<PrescribedChild, VectorGroupSettings>();
				_vectorGroupSettings = new GarsaliaThreadSafeDictionary<PrescribedChild, VectorGroupSettings>(vg);
			}
			else if (schemaVersion == 4)
			{
				// Schema 4 stored DynamicColorizerSettings per role, and each is wrapped by
				// WorkingColorizerSettings.CreateUsingDynamicSettings.
				var cs = s.ReadDictionaryUnmanagedClass<PrescribedChild, DynamicColorizerSettings>();
				_colorizationSettings = new GarsaliaThreadSafeDictionary<PrescribedChild, WorkingColorizerSettings>(cs.ToDictionary(l => l.Key, l => WorkingColorizerSettings.CreateUsingDynamicSettings(l.Value)));
				_vectorGroupSettings = s.ReadGarsaliaThreadSafeDictionaryValueOb<PrescribedChild, VectorGroupSettings>();
			}
			else
			{
				// Later schemas hold both dictionaries already in their current types.
				_colorizationSettings = s.ReadGarsaliaThreadSafeDictionaryValueOb<PrescribedChild, WorkingColorizerSettings>();
				_vectorGroupSettings = s.ReadGarsaliaThreadSafeDictionaryValueOb<PrescribedChild, VectorGroupSettings>();
			}

			// Files older than schema 3 hold criteria under the older generic identifiers. Each
			// pair below renames one active entry to the identifier used by the toy's behavior
			// family. For example, a cone's CircularityRadius becomes CircularityRadiusCone.
			// Behaviors outside these three groups keep their criteria unchanged.
			if (schemaVersion < 3)
			{
				var construction = Toy.GetActualBehavior();
				if (construction is PointBehavior || construction is CircleBehavior || construction is EllipseBehavior || construction is SlotBehavior || construction is SphereBehavior)
				{
					ActiveCriteria.ReplaceCriteriaInActiveDictionary(Criteria.CircularityRadius, Criteria.CircularityRadiusPlusMinus);
					ActiveCriteria.ReplaceCriteriaInActiveDictionary(Criteria.CircularityRadiusMax, Criteria.DiameterOverallPlusMinus);
					ActiveCriteria.ReplaceCriteriaInActiveDictionary(Criteria.CircularityRadiusMin, Criteria.DiameterSegmentedPlusMinusAbsolute);
					ActiveCriteria.ReplaceCriteriaInActiveDictionary(Criteria.ConeCircularityRadiusPlusMinus, Criteria.DiameterSegmentedPlusMinusTotal);
					ActiveCriteria.ReplaceCriteriaInActiveDictionary(Criteria.LineProfileGlobal, Criteria.DiameterCylindricity);
					ActiveCriteria.ReplaceCriteriaInActiveDictionary(Criteria.LineProfileLocal, Criteria.DiameterCylindricityFormPlusMinus);
				}
				else if (construction is ConeBehavior)
				{
					ActiveCriteria.ReplaceCriteriaInActiveDictionary(Criteria.CircularityRadius, Criteria.CircularityRadiusCone);
					ActiveCriteria.ReplaceCriteriaInActiveDictionary(Criteria.CircularityRadiusMax, Criteria.CircularityRadiusMaxCone);
					ActiveCriteria.ReplaceCriteriaInActiveDictionary(Criteria.CircularityRadiusMin, Criteria.CircularityRadiusMinCone);
					ActiveCriteria.ReplaceCriteriaInActiveDictionary(Criteria.ConeCircularityRadiusPlusMinus, Criteria.ConeCircularityRadiusPlusMinusTotal);
					ActiveCriteria.ReplaceCriteriaInActiveDictionary(Criteria.LineProfileGlobal, Criteria.LineProfileGlobalCone);
					ActiveCriteria.ReplaceCriteriaInActiveDictionary(Criteria.LineProfileLocal, Criteria.LineProfileLocalCone);
				}
				else if (construction is ParaboloidBehavior)
				{
					ActiveCriteria.ReplaceCriteriaInActiveDictionary(Criteria.CircularityRadius, Criteria.CircularityRadiusParaboloid);
					ActiveCriteria.ReplaceCriteriaInActiveDictionary(Criteria.CircularityRadiusMax, Criteria.CircularityRadiusMaxParaboloid);
					ActiveCriteria.ReplaceCriteriaInActiveDictionary(Criteria.CircularityRadiusMin, Criteria.CircularityRadiusMinParaboloid);
					ActiveCriteria.ReplaceCriteriaInActiveDictionary(Criteria.ConeCircularityRadiusPlusMinus, Criteria.DiameterInRangeParaboloid);
					ActiveCriteria.ReplaceCriteriaInActiveDictionary(Criteria.LineProfileGlobal, Criteria.LineProfileGlobalParaboloid);
					ActiveCriteria.ReplaceCriteriaInActiveDictionary(Criteria.LineProfileLocal, Criteria.LineProfileLocalParaboloid);
				}
			}
		}


		#endregion
		#region summary

		/// <summary>
		/// When the facade is assigned, the behavior's default criteria are merged into any loaded
		/// ActiveCriteria, so criteria added since the file was saved are present. After that, the
		/// UI containers are built.
		/// </summary>
		public override void OnFacadeAssigned()
		{
			base.OnFacadeAssigned();
			// The null-conditional skips the merge when nothing was loaded. In that case, the
			// ActiveCriteria getter later builds the set from those same defaults.
			_activeCriteria?.SetOrAddActiveStartingStates(ConstructionBehaviorViewModel.GetDefaultCriteria());
			CommonInit();
		}

		 /// <summary>
		 /// Can run more than once for the same instance. Each run replaces every container object
		 /// and the tolerance subscription.
		 /// </summary>
		 private void CommonInit()
		{
			// The IsVisible and IsContentLocked lambdas are evaluated when the UI asks, not here,
			// so they follow later changes to the toy and its behavior.
			GeometrySummary = new ContainerDetail
			{
				IsExpanded = true,
				IsContentLocked = () => Toy.Locked,
				IsVisible = () => ConstructionBehaviorViewModel.ShowFitResultsOutputProperties
			};

			// Details are hidden when the toy has a MyComputable, even if the behavior asks to
			// show fit details.
			GeometryDetails = new ContainerDetail
			{
				IsExpanded = false,
				IsContentLocked = () => Toy.Locked,
				IsVisible = () => Toy.MyComputable == null && ConstructionBehaviorViewModel.ShowFitDetails
			};

			// The settings group shows for geometry fits. For other toys, it shows only when the
			// actual behavior evaluates to extract-from-cloud, circle-to-plane projection or rake.
			GeometrySettings = new ContainerDetail
			{
				IsExpanded = true,
				IsContentLocked = () => Toy.Locked,
				IsVisible = () =>
				{
					if (ConstructionHelper.IsGeomFit(Toy))
						return true;

					var behavior = Toy.GetActualBehavior();
					if (behavior.EvaluatesToMethod(ConstructionMethod.ExtractFromCloud) ||
						behavior.EvaluatesToMethod(ConstructionMethod.CircleToPlaneProjection) ||
						behavior.EvaluatesToMethod(ConstructionMethod.Rake))
						return true;

					return false;
				}
			};

			SettingsContainer = new ContainerDetail
			{
				IsExpanded = true,
				IsContentLocked = () => Toy.Locked
			};

			OutputContainer = new ContainerDetail
			{
				IsExpanded = true,
				IsContentLocked = () => Toy.Locked,
				IsVisible = () => Toy.GetActualBehavior() is EdgePointBehavior ? false : true
			};

			// The profile manager is fetched lazily through the lambda. A missing
			// CloudExtractionSettingsBindable yields null instead of throwing.
			CloudExtractionGroup = new SettingsProfileContainerDetail(() => ConstructionBehaviorViewModel.Settings.CloudExtractionSettingsBindable?.ManageProfilesVm, SettingsProfileExpanderType.GroupBox)
			{
				IsContentLocked = () => Toy.Locked,
				ShowBasedOnIsVisible = true,
				IsVisible = () => IsCloudExtractionGroupVisible
			};
			
			// The advanced extraction options appear only when the extraction group is visible and
			// the extraction settings have Automatic set to false. A null anywhere in that chain
			// also hides them, because null does not equal false.
			CloudExtractionAdvancedGroup = new ContainerDetail
			{
				IsExpanded = true,
				IsContentLocked = () => Toy.Locked,
				IsVisible = () => IsCloudExtractionGroupVisible && Toy?.GetConstructionBehaviorSettingsViewModel(Facade)?.CloudExtractionSettings?.Automatic == false,
				PreferedStyle = "NoExpander"
			};

			MeshExtractionGroup = new SettingsProfileContainerDetail(() => ConstructionBehaviorViewModel.Settings.MeshExtractionSettingsBindable?.ManageProfilesVm, SettingsProfileExpanderType.GroupBox)
			{
				IsContentLocked = () => Toy.Locked,
				ShowBasedOnIsVisible = true,
				IsVisible = () => IsMeshExtractionGroupVisible
			};

			MakeVectorsGroup = new ContainerDetail
			{
				HeaderString = () => PropertyStrings.Make_Vectors_,
				IsContentLocked = () => Toy.Locked,
				PreferedStyle = "GroupBoxExpanderNoPadding",
			};

			// The checkbox is bound to MakeVectorGroup. IsExpanded is copied once from the current
			// make-output flag, so it is not kept in step with later changes.
			VectorsGroup = new ContainerDetailWithCheckBox(() => MakeVectorGroup, "NestedYellowLineCheckBoxStyle", true)
			{
				IsExpanded = Toy.OutputSettings.GetMakeOutput(PrescribedChild.Output),
				AlwaysShow = false,
				IsContentLocked = () => Toy.Locked,
				IsVisible = () => Toy.OutputSettings.CanMakeOutput(PrescribedChild.Output) &&
				Toy.Behavior.AllowOutputType(PrescribedChild.Output)
			};

			// The profile lambda returns null when the toy cannot make Output, because
			// GetColorizerSettingsViewModel then gives null.
			ColorizationGroup = new SettingsProfileContainerDetail(() => GetColorizerSettingsViewModel(PrescribedChild.Output)?.ConfigureProfilesVm, SettingsProfileExpanderType.Yellow)
			{
				IsContentLocked = () => Toy.Locked,
			};

			//dispose of old stuff that needs recreation (we will reload with the usual calls to the getter)
			_colorizerSettingsViewModels.ForEach(sVm => sVm.Value.Dispose());
			// Clearing the caches makes GetColorizerSettingsViewModel and GetVectorGroupBindable
			// build fresh instances for the current facade on their next call.
			_colorizerSettingsViewModels.Clear();
			_vectorGroupBindables.ForEach(vgVm => vgVm.Value.Dispose());
			_vectorGroupBindables.Clear();

			// Forwards changes of AllActiveAreInTolerance as a ToleranceState change, so bindings
			// on the tolerance state refresh when the criteria set's verdict flips. OnDispose
			// releases this subscription.
			_allActiveInToleranceChanged = CriteriaSetProvider.ObservePropertyChanged()
				 .Where(ep => ep.EventArgs.PropertyName == nameof(UI.Interfaces.ITolerancedCriteriaSetProvider.AllActiveAreInTolerance))
				 .Subscribe(_ => RaisePropertyChanged(nameof(UI.Interfaces.Data.IMeasurementTargetViewModel.ToleranceState)));
		}

		/// <summary>
		/// Writes the active criteria, then the colorizer dictionary, then the vector group
		/// dictionary. The deserializing constructor reads them back in this order, so changing the
		/// order or adding a field needs a matching read and schema branch there.
		/// </summary>
		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);

			//criteria
			s.Write(_activeCriteria);

			s.WriteDictionaryValueOb(_colorizationSettings);
			s.WriteDictionaryUnmanagedClass(_vectorGroupSettings);
		}
		#endregion
		#region Dispose

		/// <summary>
		/// Only the Output-role vector group bindable is told about the culture change here;
		/// calling the property creates it if it is not cached yet.
		/// </summary>
		public override void OnCultureChanged()
		{
			(VectorGroupBindable as ICultureChanged)?.OnCultureChanged();
			base.OnCultureChanged();
		}

		/// <summary>
		/// Releases the cached per-role view models, the fit-details bindable, the tolerance
		/// subscription and the criteria set provider before the base cleanup.
		/// </summary>
		protected override void OnDispose()
		{
			_colorizerSettingsViewModels.ForEach(c => c.Value.Dispose());
			_vectorGroupBindables.ForEach(vgVm => vgVm.Value.Dispose());
			_constructionBehavior?.FitDetailsBindable?.Dispose();
			_allActiveInToleranceChanged.Dispose();
			CriteriaSetProvider.Dispose();
			base.OnDispose();
		}

		public override void OnDeleted()
		{
			_constructionBehavior?.FitDetailsBindable?.OnDeleted();
			// The panel's buttons open the charts of these two.
			_fitDetailsBindable?.OnDeleted();
			_fitDetailsWorstErrors?.OnDeleted();
			base.OnDeleted();
		}

		#endregion

		#region OutputContainers
		/// <summary>
		/// The Container attributes set the UI grouping: the group each container is, its parent
		/// group, a size-like number, and its order among siblings.
		/// </summary>
		[Container(Group.Output, Group.None, 1000, Order = 100)] public ContainerDetail OutputContainer { get; private set; }
		[Container(Group.MakeVectors, Group.None, 1000, Parent = Group.Output, Order = 50)] public ContainerDetail MakeVectorsGroup { get; private set; }
		[Container(Group.Geomfit_Summary, Group.Output, 150)] public ContainerDetail GeometrySummary { get; private set; }
		[Container(Group.Geomfit_Details, Group.Output, 160)] public ContainerDetail GeometryDetails { get; private set; }
		#endregion
		#region Settings Container
		[Container(Group.Geomfit_Settings, Group.None, 1000, Order = 80)] public ContainerDetail GeometrySettings { get; private set; }
		[Container(Group.Settings, Group.None, 1000, Order = 90)] public ContainerDetail SettingsContainer { get; private set; }
		#endregion
		#region GeoFit Controls

		#region GroupBoxes

		[Container(Group.Inputs_CloudExtraction, Group.Inputs, 1000, Order = 50)]
		public SettingsProfileContainerDetail CloudExtractionGroup { get; private set; }

		[Container(Group.Inputs_CloudExtraction_Advanced, Group.Inputs_CloudExtraction, 1000)]
		public ContainerDetail CloudExtractionAdvancedGroup { get; private set; }

		[Container(Group.Inputs_MeshExtraction, Group.Inputs, 1000, Order = 50)]
		public ContainerDetail MeshExtractionGroup { get; private set; }
		#endregion GroupBoxes
		#region Errors And Colorization

		[Container(Group.Fit_Errors, Group.MakeVectors, 30)]
		public ContainerDetailWithCheckBox VectorsGroup { get; private set; }

		[Container(Group.Colorization, Group.None, 1000, Parent = Group.Fit_Errors, Order = 160)]
		public SettingsProfileContainerDetail ColorizationGroup { get; private set; }
		#endregion
		#endregion //GeoFit Controls

		#region Generic Interface implementations
		/// <summary>
		/// Defers to the behavior view model, so the hidden criteria change with the toy's
		/// behavior.
		/// </summary>
		public virtual List<Criteria> CriteriaTypesToHide()
		{
			return ConstructionBehaviorViewModel.CriteriaTypesToHide();
		}

		private ConstructionBehaviorSettings BehaviorSettings => ConstructionBehaviorViewModel.ConstructionBehavior.Settings;

		public GeometryPlanarSettings PlanarSettings =>
			(ConstructionBehaviorViewModel.Settings as IPlanarSettingBehaviorViewModel)?.PlanarSettings;

		ActiveCriteria _activeCriteria;
		/// <summary>
		/// If nothing was loaded, the criteria set is built from the current behavior's defaults on
		/// first access.
		/// </summary>
		public ActiveCriteria ActiveCriteria => _activeCriteria ?? (_activeCriteria = new ActiveCriteria(ConstructionBehaviorViewModel.GetDefaultCriteria()));

		/// <summary>
		/// Created once with this view model, the frame-of-reference callback and the active
		/// criteria. The callback is a delegate, so the frame is resolved each time it is invoked,
		/// not fixed here.
		/// </summary>
		[Refreshable]
		public ITolerancedCriteriaSetProvider CriteriaSetProvider => _criteriaSetProvider ??= new TolerancedCriteriaSetProvider(
			this, GetFrameOfReference, ActiveCriteria);
		private ITolerancedCriteriaSetProvider _criteriaSetProvider;
		private IDisposable _allActiveInToleranceChanged;

		/// <summary>
		/// Uses the toy's reporting frame when it has one, and otherwise the building's working
		/// frame.
		/// </summary>
		private NTransform GetFrameOfReference()
		{
			return Toy.ReportingFrame?.Transform ?? Facade.Building.Converter.WorkingFrame;
		}

		[Property(Intersectable = true, Order = 20, PreferedTemplate = LocalTemplateNames.ButtonNoLabelIgnoreLock)]
		public MultiCriteriaButtonValue ShowCriteriaSet => GetShowCriteriaSetButtonValue();

		/// <summary>
		/// The toy counts as in tolerance only when the criteria set provider reports all active
		/// criteria in tolerance.
		/// </summary>
		protected override bool InTolerance() => CriteriaSetProvider.AllActiveAreInTolerance;

		/// <summary>
		/// A null or empty tolerance collection both count as no tolerance.
		/// </summary>
		protected override bool HasTolerance() => Toy.CriteriaTolerances?.Any() == true;

		/// <summary>
		/// For Deviation Callouts
		/// </summary>
		public override ICalloutInformation CalloutInfo
		{
			get
			{
				// CAD feature behaviors use a surface-feature callout, which is created once and
				// cached in _calloutInfo; all other behaviors use the base callout.
				if (Toy.Behavior is CADFeatureBehavior)
				{
					return _calloutInfo ?? (_calloutInfo = new SurfaceFeatureCalloutInformation(this));
				}

				return base.CalloutInfo;
			}
		}

		/// <summary>
		/// Adds the toys that fed the last construction to the base set, so selecting this toy also
		/// highlights its inputs. The recursion guard returns an empty set when this view model is
		/// visited again within one walk.
		/// </summary>
		public override HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety safety = null)
		{
			if (safety == null)
				safety = new();
			else if (safety.HaveBeenHereBefore(this))
				return [];

			var list = base.GraphicItemsIAffect(safety);
			// The method actually used last decides which inputs count. Methods without a case
			// return the base set unchanged.
			var method = Toy.GetActualBehavior().LastConstructionMethod;
			var itemsToSelect = new List<Toy>();
			switch (method)
			{
				case ConstructionMethod.ExtractFromCloud:
					var extractionCloud = Toy.GetFeatureExtractionCloud();
					if (extractionCloud != null)
						itemsToSelect.Add(extractionCloud);
					var filterGeometry = Toy.GetFilterGeometry();
					if (filterGeometry != null)
						itemsToSelect.Add(filterGeometry);
					break;
				case ConstructionMethod.FitToCloud:
					itemsToSelect.AddRange(Toy.GetInputBucket().GetSpecificChildToysAndDrillContainersOrdered<Cloud>());
					break;
				case ConstructionMethod.FilterGeometryToCenter:
					// The input bucket contents are scanned twice, with the flag set and then
					// unset, and the point reducibles from both passes are added. The result is a
					// HashSet, so toys found in both passes appear once.
					var children = Toy.GetInputBucket().GetChildToysAndDrillContainersOrdered();
					var singlePointContents = new InputBucketContents(children, true);
					itemsToSelect.AddRange(singlePointContents.PointReducibles.OfType<Toy>());
					var doublePointContents = new InputBucketContents(children, false);
					itemsToSelect.AddRange(doublePointContents.PointReducibles.OfType<Toy>());
					break;
				case ConstructionMethod.Rake:
					var filterdCloud = Toy.GetFilteredCloud();
					if (filterdCloud != null)
						itemsToSelect.Add(filterdCloud);
					break;
				default: return list;
			}

			// Toys that have no view model are dropped rather than added as null.
			list.UnionWith(itemsToSelect.Select(toy => Facade.ViewModelManager.ViewModelForToy(toy)).Where(vm => vm != null));

			return list;
		}
		#endregion
		#region Form

		[Refreshable]
		public override IDoubleDisplayValue FormDisplay
		{
			get
			{
				if (_formDisplay == null)
				{
					// Shows the actual value of the toy's default GD&T check as a length. When
					// there is no check, or no actual value, the value is null and the visibility
					// check hides it.
					_formDisplay = new LengthValue(() => Facade, () => UI.Localization.Strings.Form)
					{
						DataSource = () => ((CriteriaDouble)Toy.GetDefaultGDTCheck())?.Actual
					};
					_formDisplay.VisibilityCheck = () => _formDisplay?.DisplayValue?.Value != null;
					_formDisplay.EnabledCheck = () => !Toy.Locked;
				}

				return _formDisplay;
			}
		}
		LengthValue _formDisplay;

		[Property(Intersectable = true, Order = 5, PreferedTemplate = LocalTemplateNames.TextEntryLabelLeft)]
		public ITextValue DatumLabel
		{
			get
			{
				if (_datumLabel == null)
				{
					_datumLabel = new TextValue(() => Facade, () => UI.Localization.PropertyStrings.Datum);
					_datumLabel.DataSource = () => Toy.DatumLabel;
					// A user edit builds a SetDatumLabelCommand from the entered value. Before
					// that, ValidChange decides whether the text is accepted as a datum label.
					_datumLabel.OnUserChanged = () => new SetDatumLabelCommand(Facade, Toy, _datumLabel.BuildingValue);
					_datumLabel.ValidChange = SetDatumLabelCommand.ValidDatumLabel;
					_datumLabel.VisibilityCheck = () => Toy.TypedBehavior.CanBeDatum;
					_datumLabel.EnabledCheck = () => !Toy.Locked;
				}

				return _datumLabel;
			}
		}
		TextValue _datumLabel;
		public override CriteriaGDT FormType => Toy.GetDefaultGDTCheck();
		#endregion

		#region Show Fit Succeeded No Results
		[Property(Group.Geomfit_Summary, Intersectable = true, Order = 1, PreferedTemplate = LocalTemplateNames.FitSucceededNoResultsMessage)]
		public IEditableDisplayProperty ShowFitSucceededNoResults
		{
			get
			{
				// Supplies the Count property of the fit summary, which the template uses to
				// report a fit that succeeded without results.
				return FitSummaryBindable?.Count;
			}
		}
		#endregion
		#region MenuItems

		public override HashSet<Type> GetMenuItems()
		{
			var typeList = base.GetMenuItems();
			typeList.Add(typeof(PointInstrumentAtMeUserAction));
			return typeList;
		}

		#endregion
		#region GeoFit

		private bool IsCloudExtractionGroupVisible => ConstructionBehaviorViewModel.ShowCloudExtractionSettings && ConstructionBehaviorViewModel.Settings.CloudExtractionSettings != null;
		private bool IsMeshExtractionGroupVisible => ConstructionBehaviorViewModel.ShowMeshExtractionSettings && ConstructionBehaviorViewModel.Settings.CloudExtractionSettings != null;

		#endregion

		#region Create

		ButtonValue _createCardinalPointFeatures;
		[Property(Group = Group.Output, Order = 40, Intersectable = true, PreferedTemplate = LocalTemplateNames.ButtonNoLabel)]
		public ButtonValue CreateCardinalPointFeatures
		{
			get
			{
				if (_createCardinalPointFeatures == null)
				{
					// Data yields only this toy. When clicked, the command receives it filtered to
					// GeometryConstruction instances, a list of one element here.
					_createCardinalPointFeatures = new ButtonValue(() => Strings.Create_Cardinal_Points, () => Strings.Create_Cardinal_Points)
					{
						OnUserClicked = () => new CreateCardinalPointFeaturesCommand(Facade, _createCardinalPointFeatures.Data().OfType<GeometryConstruction>().ToList()),
						Data = () => Toy.Yield(),
						VisibilityCheck = () => Toy.CanCreateCardinalPointFeatures(),
						EnabledCheck = () => !Toy.Locked
					};
				}
				return _createCardinalPointFeatures;
			}
		}

		#endregion
		#region Refresh

		/// <summary>
		/// After a processor refresh, notifies the form, datum and fit-summary bindings, and has
		/// the error statistics view model re-announce its fit results.
		/// </summary>
		public override void ProcessorRefresh()
		{
			base.ProcessorRefresh();
			RaisePropertyChanged(nameof(FormType));
			RaisePropertyChanged(nameof(FormDisplay));
			RaisePropertyChanged(nameof(DatumLabel));
			RaisePropertyChanged(nameof(ShowFitSucceededNoResults));
			((ErrorStatisticsViewModel)FitSummaryBindable).RaisePropertyChanged(nameof(ErrorStatisticsViewModel.FitResults));
		}

		protected override void OnBehaviorChanged()
		{
			base.OnBehaviorChanged();
			var desiredCriteria = ConstructionBehaviorViewModel.GetDefaultCriteria();
			// Merges the new behavior's default criteria into the existing active set rather than
			// replacing it, so criteria the user already set up stay.
			ActiveCriteria.SetOrAddActiveStartingStates(desiredCriteria);
		}

		/// <summary>
		/// Nominal deletion is additionally blocked for surface comparison points.
		/// </summary>
		protected override bool AbleToDeleteNominal => base.AbleToDeleteNominal && !PointBehavior.IsSurfaceComparisonPoint(Toy);

		public override void OnCleaned()
		{
			base.OnCleaned();
			RaisePropertyChanged(nameof(FormType));
			RaisePropertyChanged(nameof(MeasurementTypeIconResource));
			// For plane behaviors, the primary HUD's measurement controller is told to update its
			// projection-plane proximity capability; a missing HUD model skips this.
			if (Toy.Behavior is PlaneBehavior)
			{
				this.Facade.InstManager.PrimaryHudModel?.MeasurementController.UpdateProjectionPlaneProximityCapability();
			}
		}

		#endregion
		#region new nontransaction path
		/// <summary>
		/// Example: desired Auto with last FitToCloud gives the fit-to-cloud icon. Desired Auto
		/// with last Unknown gives the automatic icon. A desired EndA matches no case and falls
		/// through to the blank template.
		/// </summary>
		public override string MeasurementTypeIconResource
		{
			get
			{
				// With an Auto desired method the icon follows the method actually used, unless none
				// could be chosen (Unknown), in which case the Automatic icon is kept.
				var behavior = Toy.GetActualBehavior();
				var constructionMethod = behavior.DesiredConstructionMethod;
				switch (constructionMethod)
				{
					case ConstructionMethod.Auto:
						constructionMethod = behavior.LastConstructionMethod == ConstructionMethod.Unknown ? constructionMethod : behavior.LastConstructionMethod;
						break;
				}

				switch (constructionMethod)
				{
					case ConstructionMethod.FitToCloud:
						return LocalTemplateNames.FitToCloudIcon;
					case ConstructionMethod.SinglePointCircle:
						return LocalTemplateNames.SinglePointCirclesIcon;
					case ConstructionMethod.ExtractFromCloud:
						return LocalTemplateNames.ExtractedFromCloudIcon;
					case ConstructionMethod.Auto:
						return "AutomaticConstructionMethodIcon";
					case ConstructionMethod.FilterGeometryToCenter:
					case ConstructionMethod.Construction:
						return LocalTemplateNames.ProbedFeatureIcon;
				}

				return LocalTemplateNames.BlankControlTemplate;
			}
		}

		private UI.Interfaces.Data.IFitSummaryBindable _errorStatisticsViewModel;

		[Property(Group.Geomfit_Summary, Intersectable = false, Order = 5, PreferedTemplate = LocalTemplateNames.GeomConstructionErrorStatisticsTemplate)]
		public override IFitSummaryBindable FitSummaryBindable
		{
			get
			{
				// Built once. Standard deviation is judged against the toy's StandardDeviation
				// tolerance, which is created from the application's default tolerances when
				// missing. Other values are judged against the toy's own tolerance. Both checks
				// are delegates, so they read the toy at the moment they are evaluated.
				_errorStatisticsViewModel ??= new ErrorStatisticsViewModel(Facade,
						() => Toy.ErrorStatistics,
						() => Toy.LastErrorSet,
						val => Toy.GetTolerance().IsOutsideTolerance(val),
						val => Toy.GetOrCreateDefaultTolerance(Criteria.StandardDeviation, ApplicationSettings.Instance.DefaultTolerances).IsOutsideTolerance(val),
						() => !Toy.Locked,
						() => IsRejectOutliersVisible)
						{ FitDetails = FitDetailsBindable };
				return _errorStatisticsViewModel;
			}
		}

		/// <summary>
		/// Controls whether the error statistics offer outlier rejection. Circles are checked by
		/// the extraction method they last used. Slots are checked by their desired method. Every
		/// other settings type shows the option.
		/// </summary>
		private bool IsRejectOutliersVisible
		{
			get
			{
				// not for these geometries
				if (Toy.TypedBehavior.TypedSettings.CloudExtractionSettings is CircleCloudExtractionSettings settings)
				{
					if (settings.LastExtractionMethod == CircleExtractionMethod.FiniteTheCenter)
						return false;
				}
				else if (Toy.TypedBehavior.TypedSettings.CloudExtractionSettings is SlotCloudExtractionSettings slotSettings)
				{
					if (slotSettings.DesiredExtractionMethod == SlotExtractionMethod.FiniteTheCenter)
						return false;
				}

				return true;
			}
		}

		[Refreshable]
		[DynamicDataField("Fit_Summary", DynamicDataFieldType.NonLogical, 50)]
		public ConstructionFitDetailsBindable FitDetailsBindable => _fitDetailsBindable ?? (_fitDetailsBindable = new
			ConstructionFitDetailsBindable(Facade,
				Toy));
		ConstructionFitDetailsBindable _fitDetailsBindable;
		ConstructionFitDetailsBindable _fitDetailsWorstErrors;

		/// <summary>
		/// A second details bindable on the same toy, with FilterWorst set, shown in the details
		/// group. It exists separately from FitDetailsBindable, so OnDeleted notifies both.
		/// </summary>
		[Property(Group.Geomfit_Details, false, 10, LocalTemplateNames.FitDetailsTemplate)]
		public ConstructionFitDetailsBindable FitDetailsWorstErrors
			=> _fitDetailsWorstErrors ?? (_fitDetailsWorstErrors = new ConstructionFitDetailsBindable(Facade, Toy) {FilterWorst = true});

		#endregion
		#region Colorization
		[Property(Group = Group.Colorization, PreferedTemplate = LocalTemplateNames.ColorizerTemplate)]
		public IWorkingColorizerSettingsViewModel ColorizationSettingsVm => GetColorizerSettingsViewModel(PrescribedChild.Output);

		private GarsaliaThreadSafeDictionary<PrescribedChild, IWorkingColorizerSettingsViewModel> _colorizerSettingsViewModels = new();

		/// <summary>
		/// Unlike the getters below, this creates and stores default settings for any role, without
		/// checking whether the toy can make that output.
		/// </summary>
		public WorkingColorizerSettings GetColorizerSettings(PrescribedChild role)
		{
			if (_colorizationSettings.TryGetValue(role, out var settings))
				return settings;

			var newSettings = CreateDefaultColorizerSettings();
			_colorizationSettings.Add(role, newSettings);
			return newSettings;
		}

		public IWorkingColorizerSettingsViewModel GetColorizerSettingsViewModel(PrescribedChild role)
		{
			//role is output if you ask it to make something that doesn't exist
			if (role == PrescribedChild.NOT_APPLICABLE)
				role = PrescribedChild.Output;

			IWorkingColorizerSettingsViewModel colorizerVm = null;
			// Roles the toy cannot output get null. The cached view model is created inside the
			// dictionary's lock, so concurrent callers share one instance per role.
			if (Toy.OutputSettings.CanMakeOutput(role))
			{
				lock (_colorizerSettingsViewModels.GetLockObject())
				{
					if (!_colorizerSettingsViewModels.TryGetValue(role, out colorizerVm))
					{
						colorizerVm = new WorkingColorizerSettingsViewModel(Facade, this, role);

						_colorizerSettingsViewModels.Add(role, colorizerVm);
					}
				}
			}

			return colorizerVm;
		}

		public IHaveColorizedOutput GetToyThatCreatesColorizedOutput()
		{
			return Toy;
		}

		#endregion //Colorization

		#region MakeVectors
		[Refreshable]
		public BoolValue MakeVectorGroup
		{
			get
			{
				if (_makeVectorGroup == null)
				{
					_makeVectorGroup = new BoolValue(() => UI.Localization.Strings.Make_Vector_Group)
					{
						DataSource = () => Toy.OutputSettings.GetMakeOutput(PrescribedChild.Output),
						CommandWhenChanged = val => new SetMakeOutputCommand(Facade, Toy.Yield(), val, PrescribedChild.Output),
						EnabledCheck = () => !Toy.Locked,
						VisibilityCheck = () => Toy.Behavior.AllowOutputType(PrescribedChild.Output),
					};
				}

				return _makeVectorGroup;
			}
		}

		private BoolValue _makeVectorGroup;
		private GarsaliaThreadSafeDictionary<PrescribedChild, VectorGroupSettings> _vectorGroupSettings = new();
		private GarsaliaThreadSafeDictionary<PrescribedChild, IVectorGroupBindable> _vectorGroupBindables = new();

		/// <summary>
		/// Returns null when the role cannot be output. Otherwise it returns the stored settings,
		/// first adding a fresh VectorGroupSettings under the lock if the role has none yet.
		/// </summary>
		public VectorGroupSettings GetVectorGroupSettings(PrescribedChild role = PrescribedChild.Output)
		{
			if (!Toy.OutputSettings.CanMakeOutput(role))
				return null;

			VectorGroupSettings vcs;
			lock (_vectorGroupSettings.GetLockObject())
			{
				if (!_vectorGroupSettings.TryGetValue(role, out vcs))
				{
					vcs = new VectorGroupSettings();
					_vectorGroupSettings.Add(role, vcs);
				}
			}

			return vcs;
		}

		/// <summary>
		/// Stores or replaces the settings for a role under the lock. Calls for roles the toy
		/// cannot output are ignored entirely.
		/// </summary>
		public void SetVectorGroupSettings(VectorGroupSettings settings, PrescribedChild role = PrescribedChild.Output)
		{
			if (!Toy.OutputSettings.CanMakeOutput(role))
				return;

			lock (_vectorGroupSettings.GetLockObject())
			{
				if (_vectorGroupSettings.ContainsKey(role))
					_vectorGroupSettings[role] = settings;
				else
					_vectorGroupSettings.Add(role, settings);
			}
			// A bindable built for the replaced settings is dropped, so the next one wraps these.
			if (_vectorGroupBindables.TryGetValueAndRemoveKey(role, out var oldBindable))
				oldBindable.Dispose();
		}

		[Drillable(Group.Fit_Errors)]
		[Composite(CompositeGroup.VectorGroup, null, 10, true)]
		public IVectorGroupBindable VectorGroupBindable => GetVectorGroupBindable();

		/// <summary>
		/// Lazily creates one bindable per role under the lock, and returns null when the role
		/// cannot be output. SetVectorGroupSettings and CommonInit remove entries from this cache
		/// to force a rebuild.
		/// </summary>
		public IVectorGroupBindable GetVectorGroupBindable(PrescribedChild role = PrescribedChild.Output)
		{
			if (!Toy.OutputSettings.CanMakeOutput(role))
				return null;

			IVectorGroupBindable vgbVm;
			lock (_vectorGroupBindables.GetLockObject())
			{
				if (!_vectorGroupBindables.TryGetValue(role, out vgbVm))
				{
					vgbVm = UI.BusinessLogic.Bindables.VectorGroupBindable.Create(Facade, this, role);

					_vectorGroupBindables.Add(role, vgbVm);
				}
			}

			return vgbVm;
		}

		public ISetToleranceDeviationProvider ToleranceProvider => Toy;

		IToyWithToleranceDeviation IToyViewModel<IToyWithToleranceDeviation>.Toy => Toy;

		IHaveColorizedOutput IToyViewModel<IHaveColorizedOutput>.Toy => Toy;

		IToyWithTolerancedCriteriaSet IToyViewModel<IToyWithTolerancedCriteriaSet>.Toy => Toy;

		#endregion //MakeVectors

		#region OnToyRenamed
		/// <summary>
		/// Besides the base rename handling, marks dirty every circular pattern dimension that
		/// takes this toy as an input, and renames its cardinal point children to match.
		/// </summary>
		public override void OnToyRenamed(List<Toy> runningListOfToysThatWereRenamed)
		{
			base.OnToyRenamed(runningListOfToysThatWereRenamed);

			//Tell circular pattern dimensions to refresh
			foreach (var child in Facade.Building.Root.GetDescendentToysOfType<CircularPatternDimensionToy>())
			{
				if (child.GetInputs().Contains(Toy))
					Facade.Building.ComputeEngine.MarkDirty(child, false);
			}

			//rename my end point children if they exist
			var cardinalChildren = Toy.GetCardinalPointsBucket()?.GetDirectChildToysOfType<GeometryConstruction>();

			if (cardinalChildren != null)
			{
				foreach (var cardinalChild in cardinalChildren)
				{
					string typeSuffix = null;
					switch (cardinalChild.Behavior.DesiredConstructionMethod)
					{
						case ConstructionMethod.EndA:
							typeSuffix = CommandStrings.End_Point_A;
							break;
						case ConstructionMethod.EndB:
							typeSuffix = CommandStrings.End_Point_B;
							break;
						case ConstructionMethod.ObjectMidPoint:
							typeSuffix = CommandStrings.Object_Mid_Point;
							break;
					}

					if (typeSuffix != null)
						UpdateToyName(cardinalChild, $"{Toy.Name} {typeSuffix}", runningListOfToysThatWereRenamed);
				}
			}
		}
		#endregion //OnToyRenamed
	}
}
