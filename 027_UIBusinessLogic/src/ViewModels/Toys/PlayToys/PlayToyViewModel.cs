/*
 * Base view model for playable toys. It holds the playback settings (skip, auto-advance, message
 * text, message timeout), shows them as lazily built display properties whose edits run as
 * commands, and saves them through the serializer or a settings object. Playing goes through
 * MasterPlayCommand, which runs a before-play command, may show a message toast with an optional
 * one-shot timer, runs the subclass's GetPlay command (with a status dialog when it asks for one),
 * and then runs an after-play command. It undoes earlier steps on cancellation or failure. The
 * running timer is shared through CurrentTimer, so that leaving the toy can end the message early.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Commands.UserActions;
using Timer = System.Timers.Timer;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
	[Blur("PlayToyViewModel")]
	public abstract class PlayToyViewModel<T> : ToyViewModel<T>, IPlayToyViewModel where T : PlayToy
	{
		protected bool _skip;
		protected bool _automaticallyAdvance;
		string _instructionText;
		bool _timeout;
		/// <summary>
		/// The play step multiplies this by 1000 for the timer interval, so 2.5 becomes a 2500 ms
		/// one-shot timer; the editor keeps it at 0.1 or more.
		/// </summary>
		double _timeoutDuration = 1; // seconds
		protected bool _showMessage;
		/// <summary>
		/// Set by MasterPlayCommand while a timed message is up and cleared when that timer is
		/// disposed or detached; OnLeaving disposes it to end the message early.
		/// </summary>
		protected Timer CurrentTimer;

		TextValue _displayName;
		BoolValue _skipDisplay;
		protected BoolValue _automaticallyAdvanceDisplay;
		BoolValue _showMessageValue;
		TextValue _instructionTextValue;
		BoolValue _timeoutValue;
		UnitlessValue _timeoutDurationValue;
		protected abstract ICommandBase GetPlay();

		/// <summary>
		/// Fields are written after the base data in a fixed order that the serializing constructor
		/// must read back identically; adding a field means changing both places.
		/// </summary>
		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(_skip);
			s.Write(_automaticallyAdvance);
			s.Write(_instructionText);
			s.Write(_timeout);
			s.Write(_timeoutDuration);
			s.Write(_showMessage);
		}

		/// <summary>
		/// Reads in exactly the order Serialize writes. CommonInit runs after the fields are loaded
		/// because the message group takes its initial expanded state from _showMessage.
		/// </summary>
		protected PlayToyViewModel(BlurSerializer s) : base(s)
		{
			_skip = s.ReadBool();
			_automaticallyAdvance = s.ReadBool();
			_instructionText = s.ReadString();
			_timeout = s.ReadBool();
			_timeoutDuration = s.ReadDouble();
			_showMessage = s.ReadBool();
			CommonInit();
		}

        public override string IconResource => "PlayToyTreeIcon";

        protected PlayToyViewModel(T toy, IFacade facade)
			: base(toy, facade)
		{
			CommonInit();
		}

		/// <summary>
		/// Shared by both constructors. IsExpanded copies _showMessage once here, while the other
		/// group settings are lambdas that are re-evaluated. The license subscription made here is
		/// removed in OnDispose.
		/// </summary>
		void CommonInit()
		{
			MessageGroup = new ContainerDetailWithCheckBox(() => ShowMessageValue, "CheckBoxExpanderStyle", true)
			{
				AlwaysShow = ShowMessageGroup,
				IsVisible = () => ShowMessageGroup,
				IsExpanded = _showMessage,
				IsContentLocked = () => LockedByUser
			};
            Inspire.OnLicenseStateChanged += InspireOnOnLicenseStateChanged;
        }

        /// <summary>
        /// SetActive builds a new command on every read, so raising its change lets bindings fetch
        /// one whose can-execute reflects the new license state.
        /// </summary>
        private void InspireOnOnLicenseStateChanged(bool islicensed)
        {
            RaisePropertyChanged(nameof(SetActive));
        }

		public ICommandBase MasterPlay()
		{
			return new MasterPlayCommand(Facade, this);
		}
		
		/// <summary>
		/// Wrapped in a Func so the before-play command is built when a play starts;
		/// BeforePlayCommand returns a fresh instance on each read.
		/// </summary>
		Func<ICommandBase> BeforePlay => () => BeforePlayCommand;
		
		public virtual bool ValidPlay => true;

		protected virtual bool CaptureExternalCommandsDuringPlay => true;

		ICommandBase AfterPlay => AfterPlayCommand;

		/// <summary>
		/// Only when no playback is running, or auto-advance is off, the current message is torn
		/// down. Disposing a live timer fires its Disposed handler, which removes the toast.
		/// Without a timer, a shown message is removed directly. Returns the subclass's leaving
		/// command, or null.
		/// </summary>
		public Func<ICommandBase> OnLeaving => () =>
		{
			if (!Facade.PlayToysManager.PlaybackInProgress || !AutomaticallyAdvance)
			{
				if (CurrentTimer != null)
				{
					CurrentTimer.Dispose();
				}
				else if(_showMessage)
				{
					GarsaliaLightVmBase.Aggregator.GetEvent<KillToastEvent>().Publish(Toy);
				}
			}

			return OnLeavingCommand?.Invoke();
		};

		public virtual bool CanMovePlayhead()
		{
			return true;
		}

		/// <summary>
		/// When true, MasterPlayCommand waits for the message timer to finish before running the
		/// after-play command.
		/// </summary>
		protected virtual bool BlockingMessage { get; } //default is to not block

		protected virtual Func<ICommandBase> OnLeavingCommand { get; } //default: no leaving command

		/// <summary>
		/// These two paired defaults bracket a play: IsComputing is true from before-play until
		/// after-play, and each undo restores the opposite value.
		/// </summary>
		protected virtual ICommandBase BeforePlayCommand => new GenericCommand(Facade)
		{
			OnDo = async () => IsComputing = true,
			OnUndo = async () => IsComputing = false
		};

		protected virtual ICommandBase AfterPlayCommand => new GenericCommand(Facade)
		{
			OnDo = async () => IsComputing = false,
			OnUndo = async () => IsComputing = true
		};

		public bool IsActive => Facade.PlayToysManager.ActivePlayToy == Toy;

		/// <summary>
		/// Marks playback as in progress first. Only when another toy is playing does it cancel the
		/// running commands and run this toy; otherwise it just sets the flag. It can execute only
		/// while licensed.
		/// </summary>
		public IAsyncCommand SetActive => new AsyncDelegateCommand(async _ =>
		{
			var playToysManager = Facade.PlayToysManager;
			playToysManager.PlaybackInProgress = true;
			if (playToysManager.CurrentlyPlayingToy != Toy)
			{
				Facade.CommandRunner.Cancel();

				var runPlayToyCommand = new RunPlayToyCommand(Facade, Toy, false);
				await runPlayToyCommand.Run();
			}
		}, _ => Inspire.IsLicensed);
		
		/// <summary>
		/// Raises a change only when the value actually differs.
		/// </summary>
		public virtual bool Skip
		{
			get { return _skip; }

			set
			{
				if (value == _skip) return;
				_skip = value;
				RaisePropertyChanged(nameof(Skip));
			}
		}

		public virtual bool AutomaticallyAdvance => _automaticallyAdvance;

		public override HashSet<Type> GetMenuItems()
		{
			return new HashSet<Type>
			{
				typeof(PushToPropertiesPanelUserAction),
				typeof(DeleteSelectedObjectsUserAction),
				typeof(PlayActionUserAction),
				typeof(GroupUserAction)
			};
		}

		#region message

		[Container(Group.Message, Group.None, 1000, null, false, Order = 999)]
		public ContainerDetail MessageGroup { get; protected set; }

		protected virtual bool ShowMessageGroup => true;

		/// <summary>
		/// Virtual so subclasses can replace the Skip editor; edits go through GetSetSkipCommand
		/// with the new checkbox value.
		/// </summary>
		protected virtual BoolValue GetSkipDisplayProperty()
		{
			return new BoolValue(() => Strings.Skip, DisplayPropertyTooltip.None)
			{
				DataSource = () => Skip,
				CommandWhenChanged = GetSetSkipCommand,
				EnabledCheck = () => !LockedByUser
			};
		}

		public SetSkipPlayToyCommand GetSetSkipCommand(bool skipValue) =>
			new SetSkipPlayToyCommand(Facade, Toy, skipValue, this.GetPropOrField(nameof(_skip)));

		#region displaynames

		[Property(Group.None, true, 1, null, CompositeGroup.None, false, false, PreferedTemplate = "TextEntryLabelLeft")]
		public ITextValue DisplayName
		{
			// Built once on first access. User edits take the bindable text at edit time and apply
			// it as a building command on this toy.
			get
			{
				// ReSharper disable once ConvertIfStatementToNullCoalescingExpression
				if (_displayName == null)
					_displayName = new TextValue(() => Facade, () => PropertyStrings.DisplayName, DisplayPropertyTooltip.None)
					{
						DataSource = () => Toy.DisplayName,
						OnUserChanged = () => new SetCosmeticPropertyOrFieldInBuildingCommand(Facade, Toy.Yield(), nameof(DisplayName), _displayName.BindableText, Toy.Yield()),
						EnabledCheck = () => !LockedByUser,
					};
				return _displayName;
			}
		}

		/// <summary>
		/// Created on first read and then cached, so overriding GetSkipDisplayProperty only affects
		/// instances that have not read it yet.
		/// </summary>
		[Property(Group.None, true, 5, null, CompositeGroup.None, false, false, PreferedTemplate = "BoolEntryLabelLeft")]
		public BoolValue SkipDisplay => _skipDisplay ?? (_skipDisplay = GetSkipDisplayProperty());

		[Property(Group.None, true, 10, null, CompositeGroup.None, false, false, PreferedTemplate = "BoolEntryLabelLeft")]
		public virtual BoolValue AutomaticallyAdvanceDisplay => _automaticallyAdvanceDisplay ?? (_automaticallyAdvanceDisplay = GetAutomaticallyAdvanceBoolValue());

		protected BoolValue GetAutomaticallyAdvanceBoolValue()
		{
			return new BoolValue(() => PropertyStrings.AutomaticallyAdvance, DisplayPropertyTooltip.None)
			{
				DataSource = () => _automaticallyAdvance,
				VisibilityCheck = () => true,
				CommandWhenChanged = GetSetAutomaticallyAdvanceCommand,
				EnabledCheck = () => !LockedByUser
			};
		}

		public SetViewModelPropertyCommand GetSetAutomaticallyAdvanceCommand(bool newValue)
		{
			// Targets the _automaticallyAdvance field on this toy's view model, so the change goes
			// through the command system rather than a direct assignment.
			return new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_automaticallyAdvance)), Toy, toyVm => toyVm, newValue, () => CommandStrings.SetAutoAdvance);
		}

		[Refreshable]
		public BoolValue ShowMessageValue
		{
			get { return _showMessageValue ?? (_showMessageValue = new BoolValue(() => PropertyStrings.Show_Message, DisplayPropertyTooltip.None) { DataSource = () => _showMessage, CommandWhenChanged = GetSetShowMessageCommand, VisibilityCheck = () => ShowMessageGroup, EnabledCheck = () => !LockedByUser }); }
		}

		public SetViewModelPropertyCommand GetSetShowMessageCommand(bool showMessage)
		{
			return new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_showMessage)), new List<Toy> { Toy }, vm => vm, showMessage, null);
		}

		[Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = "ToyGeneralMultiLineTextEntry", Order = 901, Group = Group.Message)]
		public TextValue InstructionTextValue
		{
			get
			{
				// The edit command reads BuildingValue when the user commits, not when the
				// property is built.
				if (_instructionTextValue == null)
					_instructionTextValue = new TextValue(() => Facade, () => PropertyStrings.Message, DisplayPropertyTooltip.None)
					{
						DataSource = () => _instructionText,
						OnUserChanged = () => GetSetInstructionTextCommand(_instructionTextValue.BuildingValue),
						VisibilityCheck = () => ShowMessageGroup,
						EnabledCheck = () => !LockedByUser,
					};
				return _instructionTextValue;
			}
		}

		public SetViewModelPropertyCommand GetSetInstructionTextCommand(string instructionText)
		{
			return new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_instructionText)), Toy, toyVm => toyVm, instructionText, () => CommandStrings.SetMessageText);
		}

		public virtual bool ShowTimeout => true;

		[Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Order = 902, Group = Group.Message, Composite = CompositeGroup.PlayInstructionDuration)]
		public BoolValue TimeoutValue
		{
			get
			{
				if (_timeoutValue == null)
				{
					// No label of its own, because it shares the PlayInstructionDuration composite
					// with the duration editor.
					_timeoutValue = new BoolValue(null, DisplayPropertyTooltip.None);
					_timeoutValue.DataSource = () => _timeout;
					_timeoutValue.OnUserChanged = () => GetSetTimeoutCommand(_timeoutValue.BuildingValue);
					_timeoutValue.VisibilityCheck = () => ShowTimeout && ShowMessageGroup;
					_timeoutValue.EnabledCheck = () => !LockedByUser;
				}
				return _timeoutValue;
			}
		}

		public SetViewModelPropertyCommand GetSetTimeoutCommand(bool timeout)
		{
			return new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_timeout)), Toy, toyVM => toyVM, timeout, () => CommandStrings.ToggleMessageTimeout);
		}

		[Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Order = 902, Group = Group.Message, Composite = CompositeGroup.PlayInstructionDuration)]
		public UnitlessValue TimeoutDurationValue
		{
			get
			{
				if (_timeoutDurationValue == null)
				{
					_timeoutDurationValue = new UnitlessValue(() => Facade, null);
					_timeoutDurationValue.DataSource = () => _timeoutDuration;
					_timeoutDurationValue.OnUserChanged = () => GetSetTimeoutDurationCommand(_timeoutDurationValue.BuildingValue);
					// Duration is editable only while the timeout checkbox is on.
					_timeoutDurationValue.EnabledCheck = () => _timeout && !LockedByUser;
					// Keeps the editor from accepting zero; the play step also skips the timer for
					// a duration of zero or less.
					_timeoutDurationValue.MinValue = 0.1;
					_timeoutDurationValue.VisibilityCheck = () => ShowMessageGroup;
				}
				return _timeoutDurationValue;
			}
		}

		public SetViewModelPropertyCommand GetSetTimeoutDurationCommand(double duration)
		{
			return new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_timeoutDuration)), Toy, toyVm => toyVm, duration, () => CommandStrings.SetTimeoutDuration);
		}

		#endregion

		#endregion

		#region processor

		/// <summary>
		/// Re-raises Skip and ValidPlay because processing may change them without going through
		/// their setters.
		/// </summary>
		public override void ProcessorRefresh()
		{
			base.ProcessorRefresh();
			RaisePropertyChanged(nameof(Skip));
			RaisePropertyChanged(nameof(ValidPlay));
		}
		
		/// <summary>
		/// Detaches the handler attached in CommonInit so the license event no longer references
		/// this view model.
		/// </summary>
		protected override void OnDispose()
		{
            Inspire.OnLicenseStateChanged -= InspireOnOnLicenseStateChanged;
			base.OnDispose();
		}

		#endregion

		#region vm settings

		public PlayToyViewModelSettings GetSettings()
		{
			var s = new PlayToyViewModelSettings
			{
				Skip = _skip,
				AutomaticallyAdvance = _automaticallyAdvance,
				InstructionText = _instructionText,
				Timeout = _timeout,
				TimeoutDuration = _timeoutDuration,
				ShowMessage = _showMessage
			};
			return s;
		}

		/// <summary>
		/// Assigns the fields directly and raises no property changes; callers must refresh
		/// bindings themselves.
		/// </summary>
		public void SetSettings(PlayToyViewModelSettings s)
		{
			_skip = s.Skip;
			_automaticallyAdvance = s.AutomaticallyAdvance;
			_instructionText = s.InstructionText;
			_timeout = s.Timeout;
			_timeoutDuration = s.TimeoutDuration;
			_showMessage = s.ShowMessage;
		}

		#endregion

		#region inner class

		class MasterPlayCommand : CommandBase
		{
			readonly PlayToyViewModel<T> _playToyVm;
			ICommandBase _beforePlay, _play, _afterPlay;
			CaptureExternalCommands _captureExternalCommands;

			public override Exception CanExecuteException => null;

			public MasterPlayCommand(IFacade facade, PlayToyViewModel<T> playToyVm) : base(facade)
			{
				_playToyVm = playToyVm;
			}

			public override IProgressDialogBehavior ProgressDialogBehavior => DoNotShowProgressDialog.Instance;

			public override bool IsCancelable => true;

			public override void Do(CancellationToken cancelToken = default(CancellationToken))
			{
				// Created only once per command. External commands run during the play are
				// recorded and later appended to the nested commands so that Undo reverts them.
				if (_playToyVm.CaptureExternalCommandsDuringPlay && _captureExternalCommands == null)
				{
					_captureExternalCommands = new CaptureExternalCommands(Facade);
				}
				_beforePlay = _playToyVm.BeforePlay();
				if (_beforePlay != null)
					DoNestedCommand(_beforePlay, cancelToken);

				// Stops before showing any message if the caller cancelled or the before-play
				// command failed.
				if (_beforePlay != null && (cancelToken.IsCancellationRequested || !_beforePlay.LastResult))
				{
					LastResult = false;
					return;
				}

				// These locals are captured by the local functions below, so the timer handlers
				// and CancelPlay all act on the same timer and waiter.
				Timer timer = null;
				ManualResetEventSlim waiter = null;
				// The timer fires once (AutoReset is false) and disposes itself, which triggers
				// KillTimer.
				void ZeroTimer(object a, ElapsedEventArgs b)
				{
					timer.Dispose();
				}

				// Runs on the timer's Disposed event, whether the timer expired or was disposed
				// early. It removes the toast, releases anyone waiting on the message, and clears
				// the shared timer.
				void KillTimer(object a, EventArgs b)
				{
					GarsaliaLightVmBase.Aggregator.GetEvent<KillToastEvent>().Publish(_playToyVm.Toy);
					waiter.Set();
					_playToyVm.CurrentTimer = null;
				}

				// With a timer, disposing it removes the toast through KillTimer before the waiter
				// is disposed. Without one, the toast is removed directly.
				void CancelPlay()
				{
					if (timer != null)
					{
						timer.Stop();
						timer.Dispose();
						waiter.Dispose();
						_playToyVm.CurrentTimer = null;
					}
					else //Kill Toast.
						GarsaliaLightVmBase.Aggregator.GetEvent<KillToastEvent>().Publish(_playToyVm.Toy);
				}

				if (_playToyVm._showMessage)
				{
					// A zero duration keeps the toast up until it is removed, and the toy as the
					// ID lets the kill events target this toast.
					var toastPayload = new TopShowToastPayload(_playToyVm._instructionText)
					{
						ToastDuration = TimeSpan.Zero,
						ToastID = _playToyVm.Toy
					};
					GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(toastPayload);
					// A timer is made only when the timeout is on and positive, e.g. 1.5 s gives a
					// 1500 ms one-shot timer.
					if (_playToyVm._timeout && _playToyVm._timeoutDuration > 0)
					{
						waiter = new ManualResetEventSlim(false);
						timer = new Timer(_playToyVm._timeoutDuration * 1000) {AutoReset = false};
						timer.Elapsed += ZeroTimer;
						timer.Disposed += KillTimer;
						_playToyVm.CurrentTimer = timer;
						timer.Start();
					}
				}

				// Store the AfterPlay command so we have a reference to execute / undo later...
				_afterPlay = _playToyVm.AfterPlay;

				// Get Play Task
				try
				{
					// If building the play command throws, the after-play step still runs, the
					// message is removed and capturing stops. A cancellation stops playback and
					// returns quietly; any other exception is rethrown.
					_play = _playToyVm.GetPlay();
				}
				catch (Exception ex)
				{
					if (_afterPlay != null)
						DoNestedCommand(_afterPlay, cancelToken);

					CancelPlay();

					CaptureCommands_Off();

					if (ex is OperationCanceledException)
					{
						Facade.PlayToysManager.StopPlayback();
						return;
					}
					
					throw;
				}

				Exception exception = null;
				// Don't mess with null play commands
				if (_play != null)
				{
					var behavior = _play.ProgressDialogBehavior;
					CancellationTokenSource cancelThisDialogSource = null, token; //token means linkedtokensource
					StatusDialogViewModel statusVm = null;

					// If the play command supplies a progress dialog, we'll show a status dialog for it...
					if (!(behavior is DoNotShowProgressDialog))
					{
						Action cancelDialog = null;
						// A cancelable play gets its own source linked with the caller's token, so
						// the status dialog can cancel this play alone.
						if (_play.IsCancelable)
						{
							var statusDialogCancelTokenSource = new CancellationTokenSource();
							token = CancellationTokenSource.CreateLinkedTokenSource(cancelToken, statusDialogCancelTokenSource.Token);
							cancelThisDialogSource = statusDialogCancelTokenSource;
							cancelDialog = () => statusDialogCancelTokenSource.Cancel();
						}
						else
						{
							// Linking with CancellationToken.None still yields a disposable source
							// whose state follows the caller's token.
							token = CancellationTokenSource.CreateLinkedTokenSource(cancelToken, CancellationToken.None);
						}

						// Set the status dialog up...
						var statusUpdater = new UI.BusinessLogic.Helpers.StatusUpdater(behavior);
						statusVm = new StatusDialogViewModel(behavior, statusUpdater, null, cancelDialog);
					}
					else
					{
						token = CancellationTokenSource.CreateLinkedTokenSource(cancelToken, CancellationToken.None);
					}

					try
					{
						// A cancellation is swallowed and detected through the token below. Other
						// exceptions are stored and rethrown only after cleanup.
						DoNestedCommand(_play, token.Token);
					}
					catch (OperationCanceledException) { }
					catch (Exception ex)
					{
						exception = ex;
					}

					// Notify the status dialog that we are done.
					statusVm?.Completed();

					// Read before the sources are disposed, since the token cannot be queried
					// afterwards.
					var play_cancel_requested = token.IsCancellationRequested;
					cancelThisDialogSource?.Dispose();
					token.Dispose();

					// Exit if the nested play command has been cancelled...
					if (play_cancel_requested || !_play.LastResult)
					{
						// Only the before-play step is undone here; the play command is not.
						CancelPlay();

						_beforePlay?.Undo();
						LastResult = false;

						CaptureCommands_Off();

						if (exception != null)
							throw exception;
						return;
					}
				}

				// With a timed message: an exception undoes and removes the message. A blocking
				// message waits for the timer. Otherwise the timer keeps running on its own and is
				// detached from the view model.
				if (timer != null)
				{
					if (exception != null)
					{
						_beforePlay?.Undo();
						LastResult = false;
						CancelPlay();
					}
					else if (_playToyVm.BlockingMessage)
					{
						// Polls every 100 ms so cancellation is noticed; a 2 s timeout takes about
						// 20 polls before KillTimer sets the waiter.
						while (waiter.Wait(100) == false)
						{
							if (cancelToken.IsCancellationRequested)
							{
								CancelPlay();
								_play?.Undo();
								_beforePlay?.Undo();
								LastResult = false;

								CaptureCommands_Off();
								return;
							}
						}
					}
					else
					{
						waiter.Dispose();
						_playToyVm.CurrentTimer = null;
					}
				}

				if (_afterPlay != null)
					DoNestedCommand(_afterPlay, cancelToken);

				// A cancellation or a failed after-play undoes play and before-play and marks the
				// command as failed.
				if (cancelToken.IsCancellationRequested || _afterPlay?.LastResult == false)
				{
					_play?.Undo();
					_beforePlay?.Undo();
					LastResult = false;
				}

				// Capture stops last so commands run by the after-play step are also recorded.
				CaptureCommands_Off();

				if (exception != null)
				{
					// A CommandFailureException keeps its message; any other stored exception
					// becomes a generic localized failure.
					if (exception is CommandFailureException)
					{
						throw new CommandFailureException(exception.Message);
					}
					throw new CommandFailureException(CommandStrings.Command_Failure);
				}
			}

			/// <summary>
			/// Undoes in reverse: after-play first, then the nested and captured commands reversed
			/// in place, then before-play.
			/// </summary>
			public override void Undo()
			{
				_afterPlay?.Undo();
				_nestedCommands.Reverse();
				foreach (var c in _nestedCommands)
				{
					c.Undo();
				}
				_beforePlay?.Undo();
			}

			public override string Description
			{
				get { return Strings.Play_Action; }
				set { /* Nothing to see here */ }
			}

			/// <summary>
			/// Does nothing when not capturing. Clearing the field makes repeated calls on the
			/// various exit paths harmless.
			/// </summary>
			void CaptureCommands_Off()
			{
				if (_captureExternalCommands == null) return;
				var captured = _captureExternalCommands.Off();
				_nestedCommands.AddRange(captured);
				_captureExternalCommands = null;
			}
		}

		#endregion
	}
}
