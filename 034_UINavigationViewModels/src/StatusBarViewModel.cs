/*
 * Drives the status bar. It shows a live readout of the object under the mouse, a length-unit
 * selector, a working-frame selector, prompting-mode commands and a version label. When the facade
 * changes, the mouse-over handler is moved from the old graphics pane manager to the new one, and
 * a new version view model replaces the old. OnUpdateLiveReadout stores a name, position and error
 * in fields. LiveReadoutText formats them on each read, and refreshes rebuild that text.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using GARSALIA.Core;
using UnitType = GARSALIA.Core.UnitOfLength.UnitType;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Navigation.ViewModels.Dialog;
using UI.Settings;
using UI.Settings.Base;
using Prism.Commands;
using GARSALIA.GraphicsPanes;
using System.Reactive.Linq;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Attributes;
using GARSALIA.Geometry;



namespace UI.Navigation.ViewModels
{
	public class StatusBarViewModel : ViewBoss
	{
		/// <summary>
		/// Read through the profile's Instance each time. SettingsReloaded re-raises State so
		/// bindings pick up the reloaded settings.
		/// </summary>
		public ApplicationSettings State => OverwriteSettingsProfile<ApplicationSettings>.Instance;
		void SettingsReloaded(object sender, EventArgs e) => RaisePropertyChanged(nameof(State));
		public StatusBarViewModel()
			: base(null, "StatusBar")
		{
			// A static event; OnDispose removes the handler so the event does not keep this
			// instance alive.
			OverwriteSettingsProfile<ApplicationSettings>.Reloaded += SettingsReloaded;
			SelectWorkingFrame = new SelectWorkingFrameViewModel();
		}
		private ApplicationVersionInfoViewModel _applicationVersionInfoVm;
		#region Live Readout

		/// <summary>
		/// An invalid position and a NaN error each drop their part from the readout text.
		/// </summary>
		private NVector3 _livePosition = NVector3.Invalid;
		private string _liveName = string.Empty;
		private double _liveError = double.NaN;

		public string LiveReadoutText
		{
			get
			{
				// A null name means nothing is under the mouse.
				if (_liveName == null) return string.Empty;

				string posText;
				if (_livePosition.IsValid())
				{
					var displayCoord = Facade.Building.Converter.ToDisplayCoordinate(_livePosition);
					posText = " | " + displayCoord.DisplayValue;
				}
				else
				{
					posText = string.Empty;
				}
				// For example, a name, a valid position and an error of 0.02 give "name | coord |
				// Error: 0.02" in the converter's display units.
				var errorText = double.IsNaN(_liveError)
					? string.Empty
					: " | " + UI.Localization.PropertyStrings.Error + ": " +
					  Facade.Building.Converter.ToDisplay(_liveError).DisplayValue;

				return _liveName + posText + errorText;
			}
		}

		protected override void OnFacadeWillChange()
		{
			base.OnFacadeWillChange();
			// The handler is removed from the old facade before the facade is replaced.
			if (Facade != null)
				Facade.GraphicsPaneMgr.OnMouseoverChangedEvent -= OnUpdateLiveReadout;
		}

		protected override void OnFacadeDidChange()
		{
			base.OnFacadeDidChange();
			// Makes the unit selector show the new facade's units. The version view model setter
			// disposes the previous instance.
			Facade.RequestRefresh(LengthUnits);
			Facade.GraphicsPaneMgr.OnMouseoverChangedEvent += OnUpdateLiveReadout;
			ApplicationVersionInfoVm = new ApplicationVersionInfoViewModel(GetVersion(), Facade.Settings.GDTProfile);
		}

		protected override void OnDispose()
		{
			// Assumes a facade has been set.
			Facade.GraphicsPaneMgr.OnMouseoverChangedEvent -= OnUpdateLiveReadout;
			OverwriteSettingsProfile<ApplicationSettings>.Reloaded -= SettingsReloaded;
			base.OnDispose();
		}

		private void OnUpdateLiveReadout(SelectedObInfo obInfo)
		{
			try
			{
				// Any object that is not a toy view model, or has no toy, clears the readout.
				var toy = (obInfo?.Ob as IToyViewModel)?.GetToy();
				if (toy == null)
				{
					_liveName = null;
					RaisePropertyChanged(nameof(LiveReadoutText));
					return;
				}

				// The name is "[descriptive name] path" and is set before position and error are
				// chosen.
				_liveName = "[" + toy.DescriptiveName + "] " + toy.GetPath();

				switch (obInfo)
				{
					// For CAD models only the name is shown.
					case SelectedObCADModelInfo _:
						_livePosition = NVector3.Invalid;
						_liveError = double.NaN;
						break;

					case SelectedObCloudPointsInfo cloudInfo:
						// Uses the first selected point. With no indices, position and error keep
						// their previous values.
						if (cloudInfo.PointIndices.Any())
						{
							var cloud = (Cloud) toy;
							var index = cloudInfo.PointIndices.First();
							if (index > cloud.PointCount)
								return;

							_livePosition = cloud.GetPointInWorldFrameAtIndex(index);
							// Only Error clouds carry per-point errors.
							_liveError = cloud.CloudType == CloudType.Error ? cloud.GetError(index) : double.NaN;
						}
						break;

					// A mesh carrying per-vertex values shows the value at the selected vertex as
					// the error. Any other mesh shows its transform's translation and no error.
					case SelectedObMeshInfo meshInfo:
						if (toy is MeshToy meshToy)
						{
							var meshData = meshToy.GetReferenceToMeshDataInLocal() as NValueMesh;
							if (meshData != null)
							{
								_livePosition = meshInfo.SelectedVertex;
								_liveError = meshData.Values[(int)meshInfo.SelectedVertexIndex];
							}
							else
							{
								_livePosition = meshToy.Transform.GetTranslation();
								_liveError = double.NaN;
							}
						}
						else
						{
							_liveError = double.NaN;
							if (toy is IPointReducible pointReducible)
								_livePosition = pointReducible.GetReduciblePoint();
							else if (toy is PhysicalToy physicalToy)
								_livePosition = physicalToy.Transform.GetTranslation();
							else
								_livePosition = NVector3.Invalid;
						}
						break;

					default:
						if (toy is IPointReducible reducible)
						{
							_liveError = double.NaN;
							_livePosition = reducible.GetReduciblePoint();
						}
						else if (toy is VectorGroupToy groupToy)
						{
							// obInfo.Index picks the vector. Its origin is the position and its
							// signed magnitude the error.
							var item = groupToy.Vectors[obInfo.Index];
							_livePosition = item.Origin;
							_liveError = item.GetSignedMagnitude();
						}
						else if (toy is PhysicalToy physToy)
						{
							_livePosition = physToy.Transform.GetTranslation();
							_liveError = double.NaN;
						}
						else
						{
							_livePosition = NVector3.Invalid;
							_liveError = double.NaN;
						}
						break;
				}

				RaisePropertyChanged(nameof(LiveReadoutText));
			}
			catch
			{
			}
		}
		[Refreshable]
		public SelectWorkingFrameViewModel SelectWorkingFrame { get; }

		#endregion
		public ApplicationVersionInfoViewModel ApplicationVersionInfoVm
		{
			get => _applicationVersionInfoVm;
			// Assigning an equal value does nothing. Otherwise the old instance is disposed so its
			// profile subscription ends.
			private set
			{
				if (Equals(value, _applicationVersionInfoVm)) return;
				_applicationVersionInfoVm?.Dispose();
				_applicationVersionInfoVm = value;
				RaisePropertyChanged(nameof(ApplicationVersionInfoVm));
			}
		}
		private SelectableValue<UnitType> _lengthUnits;
		[Refreshable]
		public SelectableValue<UnitType> LengthUnits
		{
			get
			{
				// Created once, on first read. dataSource reads the facade's current units, or the
				// default when there is no facade. A user selection runs
				// SetWorkingLengthUnitCommand with the chosen unit.
				if (_lengthUnits == null)
				{
					_lengthUnits = new SelectableValue<UnitType>(
						listCanChange: false,
						optionSource: () => UnitsOptionsViewModel.GetOrderedLengthUnits,
						dataSource: () => Facade?.Building.Converter.DisplayFormatter.LengthUnits ?? default(UnitType),
						label: () => string.Empty,
						namer: v => EnumHelper.GetLocalizationKey(v).Translate())
					{
						OnUserChanged = () => new SetWorkingLengthUnitCommand(Facade, _lengthUnits.CurrentSelection)
					};
				}
				return _lengthUnits;
			}
		}
		/// <summary>
		/// Each prompting command writes AdvancedPromptingTarget on the shared settings instance.
		/// </summary>
		public ICommand OnPromptingModeFeature
		{
			get
			{
				return new DelegateCommand(() =>
					State.AdvancedPromptingTarget = UI.Settings.SettingsModels.AdvancedPromptingTarget.Feature);
			}
		}
		public ICommand OnPromptingModeActual
		{
			get
			{
				return new DelegateCommand(() =>
					State.AdvancedPromptingTarget = UI.Settings.SettingsModels.AdvancedPromptingTarget.Actual);
			}
		}
		public ICommand OnPromptingModeNominal
		{
			get
			{
				return new DelegateCommand(() =>
					State.AdvancedPromptingTarget = UI.Settings.SettingsModels.AdvancedPromptingTarget.Nominal);
			}
		}
		public string GetVersion()
		{
			var inspireAssembly = Assembly.GetEntryAssembly();
			return inspireAssembly != null ? $"v{inspireAssembly.GetName().Version}" : "v1.0.0.0";
		}
		public override void ProcessorRefresh()
		{
			base.ProcessorRefresh();
			// Rebuilds the readout text, which is formatted through the converter.
			RaisePropertyChanged(nameof(LiveReadoutText));
		}
	}
}
