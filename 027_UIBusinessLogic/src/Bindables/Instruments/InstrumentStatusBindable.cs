/*
 * Shows an instrument's current state in the UI as a status message and three buttons whose
 * visibility depends on that state. Each access calls the supplied delegate for the instrument,
 * then looks up its view models and live interface through the facade, so any of them can be null.
 * SetCurrentState stores the state, which updates the message and redraws the instrument's
 * graphics, then refreshes this object so the buttons recheck their visibility. Button clicks pass
 * the live-instrument calls to background tasks and return at once.
 */
using System;
using System.Windows.Input;
using GARSALIA.Core.Annotations;
using GARSALIA.Instruments.Interface;
using GARSALIA.Data.Metrology;
using Prism.Commands;
using PropertyStrings = UI.Localization.PropertyStrings;
using System.Threading.Tasks;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.InstrumentInterfaces;
using UI.Interfaces.Navigation;
using UI.Interfaces.UI;
using UI.Interfaces.Attributes;
using System.Collections.Concurrent;
using GARSALIA.Core;
using GARSALIA.Instruments;
namespace UI.BusinessLogic.Bindables.Instruments
{
	public class InstrumentStatusBindable : RefreshableVmBase, IInstrumentStatus
	{
		private readonly IFacade _facade;
		private readonly Func<Instrument> _getInstrument;
		/// <summary>
		/// Calls the delegate on each read, so later members see whatever instrument the delegate
		/// returns at that moment.
		/// </summary>
		private Instrument Instrument => _getInstrument();
		
		public InstrumentStatusBindable(IFacade facade, Func<Instrument> getInstrument)
		{
			_facade = facade;
			_getInstrument = getInstrument;
		}

		[CanBeNull]
		private InstrumentToyViewModel InstrumentVm => Instrument.GetViewModel<InstrumentToyViewModel>(_facade);
		[CanBeNull]
		private LiveInstrumentViewModel LiveInstrumentVm => InstrumentVm?.LiveInstrumentVM;
		[CanBeNull]
		private LiveInstrumentInterface LiveInstrument => LiveInstrumentVm?.LiveInstrument;
		
		/// <summary>
		/// This is the only way to change the state from outside, because the CurrentState setter
		/// is private.
		/// </summary>
		public void SetCurrentState(InstrumentState state)
		{
			CurrentState = state;
			
			// refresh just this
			ProcessorRefresh();
		}

		private InstrumentState _currentState;
		public InstrumentState CurrentState
		{
			get => _currentState;
			private set
			{
				// Setting the same state again returns here, with no message change, notification
				// or graphics update.
				if (value == _currentState) return;
				_currentState = value;
				// A state with no branch below still changes, but the previous status message
				// stays shown.
				if (value == InstrumentState.READY)
				{
					CurrentStatusMsg = PropertyStrings.Ready;
				}
				else if (value == InstrumentState.MEASURING)
				{
					CurrentStatusMsg = PropertyStrings.Measuring___;
				}
				else if (value == InstrumentState.DRIVING)
				{
					CurrentStatusMsg = PropertyStrings.Driving___;
				}
				else if (value == InstrumentState.NOTREADY)
				{
					CurrentStatusMsg = Strings.Not_Ready;
				}
				else if (value == InstrumentState.SEARCHING)
				{
					CurrentStatusMsg = PropertyStrings.Searching___;
				}
				else if (value == InstrumentState.WAITINGFORMOVE)
				{
					CurrentStatusMsg = PropertyStrings.Waiting_For_Move___;
				}
				else if (value == InstrumentState.WAITINGFORSTABLE)
				{
					CurrentStatusMsg = PropertyStrings.Waiting_For_Stable___;
				}
				else if (value == InstrumentState.CHANGEFACE)
				{
					CurrentStatusMsg = PropertyStrings.Changing_Face___;
				}
				else if (value == InstrumentState.WAITINGFORTARGET)
				{
					CurrentStatusMsg = PropertyStrings.Waiting_For_Target___;
				}
		
				RaisePropertyChanged(nameof(CurrentState));
				// just reset graphics now to run right colors
				if (_facade.Building != null)
				{
					_facade.GraphicsPaneMgr?.UpdateGraphicsForObjects(InstrumentVm.Yield());
				}
			}
		}

		private string _currentStatusMsg;
		public string CurrentStatusMsg
		{
			get => _currentStatusMsg;
			private set
			{
				if (_currentStatusMsg != value)
				{
					_currentStatusMsg = value;
					RaisePropertyChanged(nameof(CurrentStatusMsg));
				}
			}
		}

		private ButtonValue _startSearchForTargetDisplayProperty = null;
		[Refreshable]
		public IButtonValue StartSearchForTargetDisplayProperty
		{
		    get
		    {
			    // The button is built on first access and cached, so later reads return the same
			    // object.
			    if (_startSearchForTargetDisplayProperty == null)
			    {
				    _startSearchForTargetDisplayProperty = new ButtonValue(
					    () => "StartSearchForTargetButton",
					    () => null,
					    DisplayPropertyTooltip.None,
					    HorizontalAlignment.Center)
				    {
					    OnUserClicked = () =>
					    {
						    // A missing profile throws here because the visibility check hides
						    // this button when there is no profile.
						    var acq = LiveInstrument.TargetSearchProfile;
						    if (acq == null) throw new InvalidOperationException("Button should not be enabled to do this action if no search Parameters!");
						    
						    // Runs on a background task: it shows a non-modal progress dialog,
						    // links its cancel action to stopping the search, blocks in
						    // DoTargetSearch, then disposes the status dialog.
						    Task.Run(() =>
						    {
							    var progressBehavior = new UI.BusinessLogic.ViewModels.Dialogs.ProgressDialogBehavior()
							    {
								    LocalizedHeader = PropertyStrings.TargetSearch,
								    LocalizedMessage = PropertyStrings.Searching___,
								    IsModal = false,
							    }.ShowsDialogImmediately();
							    // Declared before it is assigned so the cancel lambda can capture
							    // statusVm and call Completed on it.
							    StatusDialogViewModel statusVm = null;
							    statusVm = new StatusDialogViewModel(progressBehavior, cancelAction: () =>
							    {
								    LiveInstrument.CancelSearchForTarget();
								    statusVm.Completed();
							    });
							    LiveInstrument.DoTargetSearch(acq);
							    statusVm.Dispose();
						    });
						    // Nothing comes back from the click, because the work is left to the
						    // task.
						    return null;
					    },
					    VisibilityCheck = () =>
					    {
						    // The button is visible only when the instrument is NOTREADY and a
						    // live instrument with a search profile exists.
						    return CurrentState == InstrumentState.NOTREADY && (LiveInstrument?.TargetSearchProfile != null);
					    }
				    };
			    }

			    return _startSearchForTargetDisplayProperty;
			}
		}
		
		/// <summary>
		/// A new command is created on each read of this property; it awaits the search-profile
		/// dialog on the live instrument view model.
		/// </summary>
		public ICommand ConfigureSearchParameters => new AsyncDelegateCommand(async _ =>
		{
			await LiveInstrumentVm.TargSearchProfileBind.ShowDialog();
		});
		
	    private ButtonValue _cancelSearchForTarget = null;
		[Refreshable]
		public IButtonValue CancelSearchForTarget
		{
		    get
		    {
			    if (_cancelSearchForTarget == null)
			    {
				    _cancelSearchForTarget = new ButtonValue(
					    () => "CancelSearchForTargetButton",
					    () => null,
					    DisplayPropertyTooltip.None,
					    HorizontalAlignment.Center)
				    {
					    OnUserClicked = () =>
					    {
						    Task.Run(() => LiveInstrument.CancelSearchForTarget());
						    return null;
					    },
					    VisibilityCheck = () =>
					    {
						    // The button shows only while searching and only if the live
						    // instrument reports CanSearchForProbe.
						    return CurrentState == InstrumentState.SEARCHING && LiveInstrument.CanSearchForProbe;
					    }
				    };
			    }

			    return _cancelSearchForTarget;
			}
		}
		
		private ButtonValue _cancelWaitingForTarget = null;
		[Refreshable]
		public IButtonValue CancelWaitingForTarget
		{
		    get
		    {
			    if (_cancelWaitingForTarget == null)
			    {
				    _cancelWaitingForTarget = new ButtonValue(
					    () => "CancelWaitingForTargetButton",
					    () => null,
					    DisplayPropertyTooltip.None,
					    HorizontalAlignment.Center)
				    {
					    OnUserClicked = () =>
					    {
						    Task.Run(() => LiveInstrument.CancelWaitingForTarget());
						    return null;
					    },
					    VisibilityCheck = () =>
					    {
						    // The button shows only while waiting for a target and only if the
						    // live instrument reports CanDriveToPoint.
						    return CurrentState == InstrumentState.WAITINGFORTARGET && LiveInstrument.CanDriveToPoint;
					    }
				    };
			    }

			    return _cancelWaitingForTarget;
			}
		}
	}
}
