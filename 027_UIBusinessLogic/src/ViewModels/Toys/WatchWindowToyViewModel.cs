using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys
{
	/// <summary>
	/// Defines the <see cref="WatchWindowToyViewModel" />
	/// </summary>
	[Blur(nameof(WatchWindowToyViewModel), 1)]
	public partial class WatchWindowToyViewModel : WindowWithInstrumentBaseViewModel<WatchWindowToy>, IRespondToCleaningViewModel, IHaveToyVmEventManager, IRespondToRename
	{
		#region Fields

		/// <summary>
		/// Defines the _inputsGroup
		/// </summary>
		private ContainerDetail _inputsGroup;

		/// <summary>
		/// Defines the _projectToWrapper
		/// </summary>
		private PromptInputsWrapper _projectToWrapper;

		#endregion

		/// <summary>
		/// Defines the CoordinateDisplay
		/// </summary>
		[ExposeFieldToScripting("CoordinateDisplay", "Coordinate Display", "Chamge Watch Window coordinate display mode")]
		public CoordinateSystem CoordinateDisplay;

		/// <summary>
		/// Defines the ShowDx
		/// </summary>
		[ExposeFieldToScripting("ShowDx", "Toggle Dx", "Show/Hide Watch Window X component")]
		public bool ShowDx;

		/// <summary>
		/// Defines the ShowDy
		/// </summary>
		[ExposeFieldToScripting("ShowDy", "Toggle Dy", "Show/Hide Watch Window Y component")]
		public bool ShowDy;

		/// <summary>
		/// Defines the ShowDz
		/// </summary>
		[ExposeFieldToScripting("ShowDz", "Toggle Dz", "Show/Hide Watch Window Z component")]
		public bool ShowDz;

		/// <summary>
		/// Defines the ShowDr
		/// </summary>
		[ExposeFieldToScripting("ShowDr", "Toggle Dr", "Show/Hide Watch Window r component")]
		public bool ShowDr;

		/// <summary>
		/// Defines the ShowTheta
		/// </summary>
		[ExposeFieldToScripting("ShowTheta", "Toggle Theta", "Show/Hide Watch Window Theta component")]
		public bool ShowTheta;

		/// <summary>
		/// Defines the ShowMag
		/// </summary>
		[ExposeFieldToScripting("ShowMag", "Toggle Mag", "Show/Hide Watch Window Magnitude component")]
		public bool ShowMag;

		/// <summary>
		/// Defines the ShowXYZ
		/// </summary>
		[ExposeFieldToScripting("ShowXYZ", "Toggle XYZ", "Show/Hide Watch Window X/Y/Z component")]
		public bool ShowXYZ;

		/// <summary>
		/// Defines the ShowTolerance
		/// </summary>
		[ExposeFieldToScripting("ShowTolerance", "Toggle Tolerances", "Show/Hide Watch Window tolerances")]
		public bool ShowTolerance;

		/// <summary>
		/// Defines the _offsetX
		/// </summary>
		private double? _offsetX;

		/// <summary>
		/// Defines the _offsetY
		/// </summary>
		private double? _offsetY;

		/// <summary>
		/// Defines the _offsetZ
		/// </summary>
		private double? _offsetZ;

		/// <summary>
		/// Defines the _offsetR
		/// </summary>
		private double? _offsetR;

		/// <summary>
		/// Defines the _offsetTheta
		/// </summary>
		private double? _offsetTheta;

		/// <summary>
		/// Defines the _offsetMag
		/// </summary>
		private double? _offsetMag;

		/// <summary>
		/// Defines the _tolerance
		/// </summary>
		private ToleranceNVector _tolerance;

		/// <summary>
		/// Defines the _rTolerance
		/// </summary>
		private SetToleranceDeviation _rTolerance;

		/// <summary>
		/// Defines the _thetaTolerance
		/// </summary>
		private SetToleranceDeviation _thetaTolerance;

		/// <summary>
		/// Defines the _projectTo
		/// </summary>
		private List<IProjectionTarget> _projectTo;

		/// <summary>
		/// Defines the _frameSelectorEnabled
		/// </summary>
		private bool _frameSelectorEnabled = true;
		[ExposeFieldToScripting("ShowHighLow", "Toggle High/Low", "Show/Hide Watch Window High/Low component")]
		public bool ShowHighLow = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="WatchWindowToyViewModel"/> class.
		/// </summary>
		/// <param name="toy">The toy<see cref="WatchWindowToy"/></param>
		/// <param name="facade">The facade<see cref="IFacade"/></param>
		public WatchWindowToyViewModel(WatchWindowToy toy, IFacade facade)
			: base(toy, facade, VisibilityState.InACubby)
		{
			// Every component starts visible. InitializeDisplayForProjectionTargets may later
			// narrow this to match the projection targets.
			ShowXYZ = true;
			ShowTolerance = true;
			ShowDx = true;
			ShowDy = true;
			ShowDz = true;
			ShowDr = true;
			ShowTheta = true;
			ShowMag = true;
			_tolerance = new ToleranceNVector();
			// Both bounds start at zero. The two false flags go to SetToleranceDeviation
			// unchanged.
			_rTolerance = new SetToleranceDeviation(0, 0, false, false);
			_thetaTolerance = new SetToleranceDeviation(0, 0, false, false);
		}

		//BlurSerializable

		/// <summary>
		/// Initializes a new instance of the <see cref="WatchWindowToyViewModel"/> class.
		/// </summary>
		/// <param name="s">The s<see cref="BlurSerializer"/></param>
		protected WatchWindowToyViewModel(BlurSerializer s)
			: base(s)
		{
			// Schema 0 files also stored window position, size and state here; newer files leave
			// them to the base class, so the tail is read only when the saved schema is below 1.
			var schema = s.GetSavedSchema<WatchWindowToyViewModel>(this);

			// Fields are read in exactly the order Serialize writes them. Adding, removing or
			// reordering one on either side shifts every later read, so both methods change
			// together and the Blur schema number goes up.
			ShowDx = s.ReadBool();
			ShowDy = s.ReadBool();
			ShowDz = s.ReadBool();
			ShowDr = s.ReadBool();
			ShowTheta = s.ReadBool();
			ShowMag = s.ReadBool();
			ShowXYZ = s.ReadBool();
			CoordinateDisplay = s.Read<CoordinateSystem>();
			ShowTolerance = s.ReadBool();
			_offsetX = s.ReadNullable<double>();
			_offsetY = s.ReadNullable<double>();
			_offsetZ = s.ReadNullable<double>();
			_offsetR = s.ReadNullable<double>();
			_offsetTheta = s.ReadNullable<double>();
			_offsetMag = s.ReadNullable<double>();
			_tolerance = (ToleranceNVector)s.ReadObject();
			_rTolerance = (SetToleranceDeviation)s.ReadObject();
			_thetaTolerance = (SetToleranceDeviation)s.ReadObject();
			ShowHighLow = s.ReadBool();

			// This block sits after ShowHighLow because schema 0 wrote the window geometry last.
			// Moving it breaks loading of those files.
			if (schema < 1)
			{
				PositionTop = s.ReadNullable<double>();
				PositionLeft = s.ReadNullable<double>();
				Width = s.ReadNullable<double>();
				Height = s.ReadNullable<double>();
				WindowState = s.Read<WindowState>();
			}
		}

		//standard PLAY methods

		/// <summary>
		/// The Serialize
		/// </summary>
		/// <param name="s">The s<see cref="BlurSerializer"/></param>
		public override void Serialize(BlurSerializer s)
		{
			// The base writes first, matching the deserializing constructor, which reads the base
			// through base(s) before its own fields.
			base.Serialize(s);
			s.Write(ShowDx);
			s.Write(ShowDy);
			s.Write(ShowDz);
			s.Write(ShowDr);
			s.Write(ShowTheta);
			s.Write(ShowMag);
			s.Write(ShowXYZ);
			s.Write(CoordinateDisplay);
			s.Write(ShowTolerance);
			// Offsets are nullable, so "no offset" survives a save and reload as null and is not
			// turned into zero.
			s.Write(_offsetX);
			s.Write(_offsetY);
			s.Write(_offsetZ);
			s.Write(_offsetR);
			s.Write(_offsetTheta);
			s.Write(_offsetMag);
			// The three tolerance objects are written whole and cast back on load. A null here
			// comes back as null, and Tolerance, RTolerance and ThetaTolerance would then hand
			// null to the tolerance editors.
			s.Write(_tolerance);
			s.Write(_rTolerance);
			s.Write(_thetaTolerance);
			s.Write(ShowHighLow);
		}

		//IRespondToViewModelCommand

		/// <summary>
		/// The GetAndShowWindow
		/// </summary>
		public override void GetAndShowWindow()
		{
			WatchWindowManager.Show(Toy, Facade);
		}

		//interface properties

		/// <summary>
		/// Gets the IconResource
		/// </summary>
		public override string IconResource
		{
			get { return "WatchWindowIcon"; }
		}

		/// <summary>
		/// The ZeroOutPositionAndSize
		/// </summary>
		public void ZeroOutPositionAndSize()
		{
			WindowState = WindowState.Default;
			// Null means no saved geometry, so the window falls back to its default placement.
			PositionTop = PositionLeft = Width = Height = null;
		}
		/// <summary>
		/// Gets the InputsGroup
		/// </summary>
		[Container(Group.Inputs, Group.None, 1000, Order = 50)]
		public ContainerDetail InputsGroup
		{
			get
			{
				// Created once on first read. The lock check is a delegate, so it follows the
				// toy's current Locked state.
				return _inputsGroup ??= new ContainerDetail
				{
					IsExpanded = true,
					IsContentLocked = () => Toy.Locked,
				};
			}
		}
		/// <summary>
		/// Gets the ProjectToWrapper
		/// </summary>
		[Property(Group.None, true, 1000, Group = Group.Inputs, Order = 51, PreferedTemplate = "WrappedPhysicalToyInputsDataTemplateWithoutXYZ")]
		public PromptInputsWrapper ProjectToWrapper => _projectToWrapper ??= new PromptInputsWrapper(Facade, () => Toy.Yield(), sourceData => sourceData.Cast<WatchWindowToy>().Select(wt => wt.GetReferenceBucket()), CreateProjectToPromptSteps, () => PropertyStrings.Project_To, () => PropertyStrings.Input, sourceData => sourceData.All(t => !t.Locked));

		/// <summary>
		/// One step that adds the picked projection targets to every watch window.
		/// </summary>
		private IEnumerable<IPromptStep> CreateProjectToPromptSteps(IEnumerable<Toy> sourceData)
			=> new List<IPromptStep> { new AddProjectionTargetsToWatchWindow(Facade, () => sourceData.Cast<WatchWindowToy>()) };

		/// <summary>
		/// The OnSetWorkingFrame
		/// </summary>
		private void OnSetWorkingFrame()
		{
			// A null frame is passed, unlike PickFrame, which passes the chosen FrameToy.
			var c = new SetWatchWindowReferenceFrameCommand(null, Toy, Facade);
			c.Run();
		}

		/// <summary>
		/// Gets the SetWorkingFrame
		/// </summary>
		public ICommand SetWorkingFrame { get { return new DelegateCommand(OnSetWorkingFrame); } }

		/// <summary>
		/// Gets the PickFrame
		/// </summary>
		public ICommand PickFrame
		{
			get
			{
				return new DelegateCommand(() =>
				{
					// The frame the toy already uses is filtered out of the choices, so picking it
					// again is not possible.
					var selectFrame = new SelectFrameStep(Facade, (cubbyVm) => new SetWatchWindowReferenceFrameCommand(cubbyVm.GetToy() as FrameToy, Toy, Facade), toy => toy != Toy.GetFrameOfReference());
					var promptWF = new PromptWorkflow(Facade, selectFrame, () => PromptingStrings.Select_reference_frame_);
					// The end callback is registered before the selector is disabled and the
					// prompt starts, so the selector is turned back on however the prompt ends.
					promptWF.DoWhenEnded(() => FrameSelectorEnabled = true);
					FrameSelectorEnabled = false;
					Facade.PromptingManager.BeginPrompt(promptWF);
				}, () => !Toy.Locked);
			}
		}

		//helper properties for mapping
		/// <summary>
		/// Gets or sets a value indicating whether FrameSelectorEnabled
		/// </summary>
		public bool FrameSelectorEnabled
		{
			// A locked toy always reports disabled, whatever the stored flag says. The setter only
			// changes the stored flag, so unlocking raises no event here; ProcessorRefresh raises
			// it.
			get { return !Toy.Locked && _frameSelectorEnabled; }
			set
			{
				// No change event is raised when the value is unchanged.
				if (_frameSelectorEnabled == value)
					return;
				_frameSelectorEnabled = value;
				RaisePropertyChanged("FrameSelectorEnabled");
			}
		}

		/// <summary>
		/// The GetMenuItems
		/// </summary>
		/// <returns>The <see cref="HashSet{Type}"/></returns>
		public override HashSet<Type> GetMenuItems()
		{
			var menuItems = base.GetMenuItems();
			menuItems.Add(typeof(ShowWatchWindowUserAction));
			menuItems.Add(typeof(AddPlayWatchWindowUserAction));
			return menuItems;
		}

		/// <summary>
		/// The OnCleaned
		/// </summary>
		public void OnCleaned()
		{
			ClearProjectTo();
			WatchWindowManager.NotifyWindowThatToyHasChanged(Toy);
		}

		/// <summary>
		/// The OnDeleted
		/// </summary>
		public override void OnDeleted()
		{
			// The window is closed before the base deletion runs, while the toy can still be used
			// to find it.
			WatchWindowManager.CloseWatchWindow(Toy);
			base.OnDeleted();
		}

		/// <summary>
		/// The ProcessorRefresh
		/// </summary>
		public override void ProcessorRefresh()
		{
			// Re-raised here so the lock-dependent bindings, such as PickFrame and
			// FrameSelectorEnabled, pick up lock changes that their own getters do not announce.
			GetInstrumentPrompt.ProcessorRefresh();
			ShowWindow.RaisePropertyChanged("IsEnabled");
			RaisePropertyChanged("PickFrame");
			RaisePropertyChanged("FrameSelectorEnabled");
			RaisePropertyChanged("ShowTolerances");
			WatchWindowManager.NotifyWindowThatToyHasChanged(Toy);
			base.ProcessorRefresh();
		}

		/// <summary>
		/// Gets or sets the OffsetX
		/// </summary>
		public double? OffsetX
		{
			get { return _offsetX; }
			set { _offsetX = value; }
		}

		/// <summary>
		/// Gets or sets the OffsetY
		/// </summary>
		public double? OffsetY
		{
			get { return _offsetY; }
			set { _offsetY = value; }
		}

		/// <summary>
		/// Gets or sets the OffsetZ
		/// </summary>
		public double? OffsetZ
		{
			get { return _offsetZ; }
			set { _offsetZ = value; }
		}

		/// <summary>
		/// Gets or sets the OffsetR
		/// </summary>
		public double? OffsetR
		{
			get { return _offsetR; }
			set { _offsetR = value; }
		}

		/// <summary>
		/// Gets or sets the OffsetTheta
		/// </summary>
		public double? OffsetTheta
		{
			get { return _offsetTheta; }
			set { _offsetTheta = value; }
		}

		/// <summary>
		/// Gets or sets the OffsetMag
		/// </summary>
		public double? OffsetMag
		{
			get { return _offsetMag; }
			set { _offsetMag = value; }
		}

		/// <summary>
		/// Gets the Tolerance
		/// </summary>
		public ToleranceNVector Tolerance
		{
			get { return _tolerance; }
		}

		/// <summary>
		/// Gets the RTolerance
		/// </summary>
		public SetToleranceDeviation RTolerance
		{
			get { return _rTolerance; }
		}

		/// <summary>
		/// Gets the ThetaTolerance
		/// </summary>
		public SetToleranceDeviation ThetaTolerance
		{
			get { return _thetaTolerance; }
		}

		/// <summary>
		/// Gets the ProjectTo
		/// </summary>
		public List<IProjectionTarget> ProjectTo
		{
			// Built once from the toy and cached; a null from the toy becomes an empty list.
			// ClearProjectTo drops the cache, so the next read picks up the toy's current targets.
			get { return _projectTo ?? (_projectTo = (Toy.GetProjectionTargets()?.ToList()) ?? new List<IProjectionTarget>()); }
		}

		/// <summary>
		/// Gets the ProjectToValid
		/// </summary>
		public List<IProjectionTarget> ProjectToValid
		{
			// Filtered again on every read and never cached, so targets that stop being valid drop
			// out without clearing the cache.
			get { return Toy.FilterValidProjectionTargets(ProjectTo); }
		}

		/// <summary>
		/// The ClearProjectTo
		/// </summary>
		public void ClearProjectTo()
		{
			// Called on cleaning so stale targets are not kept; the next read of ProjectTo
			// rebuilds the list.
			_projectTo = null;
		}

		/// <summary>
		/// The InitializeDisplayForProjectionTargets
		/// </summary>
		public void InitializeDisplayForProjectionTargets()
		{
			// With no targets there is no projected magnitude, so Mag is hidden and every axis
			// component is shown.
			if (ProjectTo == null || ProjectTo.Count == 0)
			{
				ShowMag = false;
				ShowDx = true;
				ShowDy = true;
				ShowDz = true;
				ShowDr = true;
				ShowTheta = true;
				CoordinateDisplay = CoordinateSystem.Cartesian;
			}
			else
			{
				ShowMag = true;
				// A CAD or plane target shows only the magnitude, so the axis components are
				// hidden. Other target kinds leave the axis toggles as they were.
				if (ProjectTo.Any(e => e is CADToy || e is PlaneToy))
				{
					ShowDx = false;
					ShowDy = false;
					ShowDz = false;
					ShowDr = false;
					ShowTheta = false;
				}
				// The display returns to Cartesian whether or not there are targets, so a
				// cylindrical choice is lost.
				CoordinateDisplay = CoordinateSystem.Cartesian;
			}
		}

		/// <summary>
		/// Gets the RemoveWindow
		/// </summary>
		public ICommand RemoveWindow => new AsyncDelegateCommand<object>(async _ =>
		{
			var cmd = new DeleteCommand(Facade, Toy.GetFirstHolderOfMe().Yield(), DeletionMode.DeleteAll);
			await cmd.Run();
		});

		/// <summary>
		/// Gets the ShowTolerances
		/// </summary>
		public ICommand ShowTolerances => new AsyncDelegateCommand<object>(async _ =>
		{
			List<EditToleranceComponent> toleranceComponents;
			// Any mode other than Cartesian gets the cylindrical editors.
			if (CoordinateDisplay == CoordinateSystem.Cartesian)
			{
				toleranceComponents = CreateCartesianTolerances();
			}
			else
			{
				toleranceComponents = CreateCylindricalTolerances();
			}

			// Every editor gets the same lock check, so a locked toy's tolerances cannot be
			// edited.
			toleranceComponents.ForEach(wwData => wwData.SetEnabled(() => !Toy.Locked));

			var twVm = new WatchWindowToleranceViewModel(Facade, Toy, toleranceComponents);
			await twVm.Show();
		});
		/// <summary>
		/// The CreateCartesianTolerances
		/// </summary>
		/// <returns>The <see cref="List{EditToleranceComponent}"/></returns>
		private List<EditToleranceComponent> CreateCartesianTolerances()
		{
			List<EditToleranceComponent> toleranceComponents = new()
				{
					new EditToleranceComponent(Facade, PropertyStrings.dX, () => Tolerance.XTol),
					new EditToleranceComponent(Facade, PropertyStrings.dY, () => Tolerance.YTol),
					new EditToleranceComponent(Facade, PropertyStrings.dZ, () => Tolerance.ZTol),
					new EditToleranceComponent(Facade, Strings.Mag, () => Tolerance.MagTol)
				};
			return toleranceComponents;
		}

		/// <summary>
		/// The CreateCylindricalTolerances
		/// </summary>
		/// <returns>The <see cref="List{EditToleranceComponent}"/></returns>
		private List<EditToleranceComponent> CreateCylindricalTolerances()
		{
			List<EditToleranceComponent> toleranceComponents = new List<EditToleranceComponent>
				{
					new EditToleranceComponent(Facade, PropertyStrings.dR, () => RTolerance),
					new EditToleranceComponent(Facade, PropertyStrings.dTheta, () => ThetaTolerance),
					new EditToleranceComponent(Facade, PropertyStrings.dZ, () => Tolerance.ZTol),
					new EditToleranceComponent(Facade, Strings.Mag, () => Tolerance.MagTol)
				};
			return toleranceComponents;
		}


		/// <summary>
		/// The OnToyRenamed
		/// </summary>
		/// <param name="runningListOfRenamedToys">The runningListOfRenamedToys<see cref="List{Toy}"/></param>
		public void OnToyRenamed(List<Toy> runningListOfRenamedToys)
		{
			WatchWindowManager.NotifyWindowThatToyHasChanged(Toy);
		}
	}

	/// <summary>
	/// Defines the <see cref="EditToleranceComponent" />
	/// </summary>
	public class EditToleranceComponent
	{
		/// <summary>
		/// Gets or sets the Label
		/// </summary>
		public string Label { get; set; }

		/// <summary>
		/// Gets or sets the ToleranceHighValue
		/// </summary>
		public DisplayProperty ToleranceHighValue { get; set; }

		/// <summary>
		/// Gets or sets the ToleranceLowValue
		/// </summary>
		public DisplayProperty ToleranceLowValue { get; set; }

		/// <summary>
		/// Gets or sets the SourceData
		/// </summary>
		public ISetToleranceDeviation SourceData { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="EditToleranceComponent"/> class.
		/// </summary>
		/// <param name="facade">The facade<see cref="IFacade"/></param>
		/// <param name="label">The label<see cref="string"/></param>
		/// <param name="getTolerance">The getTolerance<see cref="Func{ISetToleranceDeviation}"/></param>
		public EditToleranceComponent(IFacade facade, string label, Func<ISetToleranceDeviation> getTolerance)
		{
			Label = label;
			// SourceData is taken once, at construction. The two value editors call getTolerance
			// on every read, so they follow the current object even if the source changes.
			SourceData = getTolerance();

			// The value is built with a facade getter and a null getter, and the tooltip is turned
			// off.
			ToleranceLowValue = new LengthValue(() => facade, () => null, DisplayPropertyTooltip.None, false)
			{
				DataSource = () => getTolerance().Lower,
			};
			ToleranceHighValue = new LengthValue(() => facade, () => null, DisplayPropertyTooltip.None, false)
			{
				DataSource = () => getTolerance().Upper,
			};
		}

		/// <summary>
		/// The SetEnabled
		/// </summary>
		/// <param name="enabledCheck">The enabledCheck<see cref="Func{Boolean}"/></param>
		public void SetEnabled(Func<bool> enabledCheck)
		{
			ToleranceHighValue.EnabledCheck = enabledCheck;
			ToleranceLowValue.EnabledCheck = enabledCheck;
		}
	}
}
