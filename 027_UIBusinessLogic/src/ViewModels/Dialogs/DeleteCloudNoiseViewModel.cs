/*
 * Previews and then deletes noise points from a set of clouds. Each cloud gets a background
 * preview at start and again whenever its view model reports it was cleaned, and changing the
 * threshold previews all clouds at once. Every preview reports each cloud to
 * ProcessPreviewResults, which draws the flagged points as a display-only overlay and counts down
 * _inProgressCount, setting _waiter when it reaches zero. Accept and Cancel stop new previews
 * under the _clouds lock and wait for running ones, so no overlay is drawn after Closing clears
 * them.
 */
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Core.ExtensionMethods;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.GraphicsPanes;
using Prism.Commands;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands.Clouds;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Dialogs;

public class DeleteCloudNoiseViewModel : ViewBoss
{
	private readonly IFacade _facade;
	private readonly List<CloudViewModel> _cloudVms;
	private readonly List<Cloud> _clouds;
	private readonly IGraphicsPane _targetGraphicsPane;
	private readonly List<IDisposable> _toyDeletedTokens;
	private readonly ManualResetEventSlim _waiter;
	/// <summary>
	/// Number of cloud results still owed by running previews; it changes only under the _clouds
	/// lock.
	/// </summary>
	private int _inProgressCount;
	/// <summary>
	/// Cleared once by Accept or Cancel, after which no preview starts.
	/// </summary>
	private Boolean _allowPreviewsToStart = true;
	private int _parameter = 3;

	public DeleteCloudNoiseViewModel(IFacade facade, List<Cloud> clouds, IGraphicsPane targetGraphicsPane)
		: base(new WindowParameters(null, false, null, true, true), null, true, true, true, true)
	{
		_facade = facade;
		_waiter = new ManualResetEventSlim();
		_clouds = clouds;
		_targetGraphicsPane = targetGraphicsPane;
		_cloudVms = new List<CloudViewModel>();
		_tempCloudVms = _clouds.Count.CreateListWithSize<DisplayOnlyCloudViewModel>(); // list must be mapped to clouds by indexing.
		_toyDeletedTokens = new List<IDisposable>();

		foreach (var cloud in _clouds)
		{
			var cloudVm = (CloudViewModel)_facade.ViewModelManager.ViewModelForToy( cloud);
			_cloudVms.Add(cloudVm);
			// Deleting any of the clouds closes the dialog.
			_toyDeletedTokens.Add(cloudVm.EventManager.Register(ToyVmEvent.ObjectDeletedEvent, ForceClose));

			cloudVm.OnCloudCleaned += OnCloudComputed;
			OnCloudComputed(cloud);
		}
	}

	public override string Title => Strings.DeleteCloudNoise;

    #region PUBLIC PROPERTIES

    private IIterativeValue? _parameterDp;

	public IIterativeValue ParameterDp
	{
		get
		{
			// Built once on first read and reused afterwards. The slider runs from 1 to 100 and
			// starts at 3.
			if (_parameterDp == null)
			{
				var intVal = new IntValue(() => _facade, () => PropertyStrings.Threshold, DisplayPropertyTooltip.None, false)
				{
					DataSource = () => _parameter,
					MinValue = 1,
					MaxValue = 100,
					CommandWhenChanged = value =>
					{
						// Each new value reserves one result per cloud. For example, with 3 clouds
						// the count rises by 3, and the three reports bring it back to 0.
						if (!StartPreviewIfPossible(_clouds.Count)) return null!; // dont run a command here if we are shutting down...
						return new IdentifyCloudNoiseCommand(Facade, _clouds, value, ProcessPreviewResults);
					}
				};

				// The drag setter writes _parameter, which later single-cloud previews and the
				// final delete both read.
				_parameterDp = new IntIteratorDialogSimpleDrag(() => _facade, intVal, val => _parameter = val) { TickStep = 20};
			}
			return _parameterDp;
		}
	}

	#endregion

	#region private methods
	private void OnCloudComputed(Cloud cloud)
	{
		if(!StartPreviewIfPossible(1))
			return;
		Task.Run(()=>
		{
			var cmd = new IdentifyCloudNoiseCommand(Facade, new List<Cloud>() { cloud }, _parameter, ProcessPreviewResults);
			cmd.Do();
		});
	}

	private bool StartPreviewIfPossible(int incrementBy)
	{
		lock (_clouds)
		{
			if (!_allowPreviewsToStart)
				return false; // user cancelled or accepted
			// Reset under the same lock as the increment, so a waiter cannot pass while this
			// preview's results are still owed.
			_waiter.Reset();
			_inProgressCount+= incrementBy; // increments, since the behavior of ProcessPreviewResults is to decrement
		}
		return true;
	}

	protected override void OnDispose()
	{
		foreach (var vm in _cloudVms)
			vm.OnCloudCleaned -= OnCloudComputed;
		foreach (var token in _toyDeletedTokens)
			token?.Dispose();
		base.OnDispose();
	}

	public override Boolean Closing()
	{
		ClearPreviewGraphics();
		return base.Closing();
	}

	private bool ProcessPreviewResults(Cloud cld, List<NVector3> badPoints)
	{
		var index = _clouds.IndexOf(cld);
		UpdatePreviewGraphics(index, badPoints);
		lock (_clouds) //maybe overkill since there will be one wave of these decrements, but probably safer to lock.
		{
			_inProgressCount--;
			if (_inProgressCount == 0)
				_waiter.Set();
		}
		return true;
	}

	/// <summary>
	/// One overlay per cloud, null until that cloud's first preview result arrives and again after
	/// ClearPreviewGraphics.
	/// </summary>
	private readonly List<DisplayOnlyCloudViewModel?> _tempCloudVms;

	private void ClearPreviewGraphics()
	{
		// Graphics are removed from the pane before the overlays are disposed and their slots
		// emptied.
		_targetGraphicsPane!.RemoveGraphicsForObjects(_tempCloudVms);
		for (var i = 0; i < _tempCloudVms.Count; i++)
		{
			var temp = _tempCloudVms[i];
			if (temp == null)
				continue;
			temp.Dispose();
			_tempCloudVms[i] = null;
		}
	}

	private void UpdatePreviewGraphics(int index, List<NVector3> badPts)
	{
		var meshCloud = _clouds[index];
		var realCloudVm = _cloudVms[index];
		var displayOnlyCloudVm = _tempCloudVms[index];
		if (displayOnlyCloudVm == null)
		{
			// On the first result for this cloud, the overlay copies the cloud's color, render
			// size and transform, is highlighted and unselectable, and is added to the pane.
			displayOnlyCloudVm = new DisplayOnlyCloudViewModel(Facade, badPts, meshCloud.ObjectColor, realCloudVm.RenderSize);
			_tempCloudVms[index] = displayOnlyCloudVm;
			displayOnlyCloudVm.VisibilityState = VisibilityState.Visible;
			displayOnlyCloudVm.IsSelectable = false;
			displayOnlyCloudVm.IsGraphicallyHighlighted = true;
			displayOnlyCloudVm.Frame = new NTransform(meshCloud.Transform);
			_targetGraphicsPane!.AddToObjectFilter(displayOnlyCloudVm.Yield());
		}
		else
		{
			// Later results replace the points and frame and ask the pane to redraw the overlay.
			displayOnlyCloudVm.Points = badPts;
			displayOnlyCloudVm.Frame = new NTransform(meshCloud.Transform);
			_targetGraphicsPane.UpdateGraphicsForObjects(new List<Object> { displayOnlyCloudVm }, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
		}
	}
	#endregion


	#region COMMANDS

	private bool _disabledAcceptButton;

	public ICommand Accept => new DelegateCommand(() =>
	{
		if (_clouds.Any(cld => cld is CloudWithInputs)) // warn if something other than a mesh cloud
		{
			IGarsaliaMessageBoxService server = Injector.GetInstance<IGarsaliaMessageBoxService>();
			var box = new GarsaliaMessageBox
			{
				Title = Strings.Warning,
				Header = CommandStrings.OperationWillFinalizeClouds,
				Message = CommandStrings.OperationWillFinalizeCloudsDetail,
				Type = DialogIcon.Caution,
				RightButton = DialogButton.Cancel,
				RightButtonShortcut = 'C',
				MiddleButton = DialogButton.NO,
				MiddleButtonShortcut = 'o',
				DefaultButton = DialogButton.Cancel,
				CancelButton = DialogButton.Cancel
			};
			DialogButton buttonResult = server.ShowCustom(box);
			// Only Cancel closes without deleting; the No button or any other result goes on to
			// delete.
			if (buttonResult == DialogButton.Cancel)
			{
				ForceClose();
				return;
			}
		}

		// Makes CanAccept return false so the command cannot start twice.
		_disabledAcceptButton = true;
		Task.Run(() =>
		{
			lock (_clouds)
				_allowPreviewsToStart = false;
			// Blocks this thread-pool thread, not the caller, until the running previews have
			// reported.
			_waiter.Wait();
			_waiter.Dispose();

			ForceClose();
			// Deletion uses the last threshold set on the slider.
			var cmd = new DeleteCloudNoiseCommand(Facade, _clouds, _parameter);
			cmd.Run();
		});

	}, CanAccept);

	private bool CanAccept()
	{
		if (_disabledAcceptButton) return false;
		foreach (var cld in _clouds)
		{
			// Any locked cloud blocks Accept while the SPC control node is active.
			if (cld.Locked && Facade.SPCManager.ControlNodeIsActive)
				return false;
		}
		return true;
	}



	public ICommand Cancel => new DelegateCommand(() =>
	{
		OnUserCanceled();
		Task.Run(() =>
		{
			// No new previews may start after this, and running ones finish before closing so none
			// draws after the preview graphics are cleared.
			bool mustWait;
			lock (_clouds)
			{
				_allowPreviewsToStart = false;
				// The flag and the count are read in one lock, so no preview can start between
				// clearing the flag and deciding whether to wait.
				mustWait = _inProgressCount > 0;
			}
			if (mustWait)
				_waiter.Wait();
			ForceClose();
		});
	});

	#endregion
}
