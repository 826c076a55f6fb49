/*
 * Backs the iterative RPS settings of one alignment: a toggle, an editable iteration tolerance and
 * a read-only worst point deviation, all exposed as display properties. Switching the toggle on
 * goes through SetPropertyOrFieldCommand to the private UseIterativeModeValue setter, which starts
 * an IterateRpsPointsCommand on its own queued runner. Switching it off requests cancellation.
 * When that command's task ends, a continuation disposes the runner and clears the state.
 * Subscriptions to instrument connection and to the facade's IterativeRpsAlignmentMode keep the
 * toggle current until disposal.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Single.Alignments
{
    public class IterativeRpsSettingsBindable : RefreshableVmBase
    {
        private readonly IFacade _facade;
        private readonly Alignment _toy;
        /// <summary>
        /// Backing flag, written only by EnableIterativeMode, DisableIterativeMode and the
        /// command's continuation; the setter never assigns it itself.
        /// </summary>
        private bool _useIterativeModeValue;
        private IDisposable? _instrumentConnectedEventToken;
        private IDisposable? _facadeIterativeModeChangedToken;
        private BoolValue _useIterativeMode = null!;
        private LengthValue _iterationTolerance = null!;
        private LengthValue _worstDeviationValue = null!;
        /// <summary>
        /// Set while a started iteration runs and cleared by its continuation. While it is set, a
        /// second start is refused.
        /// </summary>
        private IterateRpsPointsCommand? _iterateRpsPointsCommand;

        public bool UseIterativeModeValue
        {
            get => _useIterativeModeValue;
            private set
            {
                // Setting the same value again does nothing, so a repeated command neither
                // restarts nor cancels the iteration.
                if (_useIterativeModeValue == value)
                {
                    return;
                }

                if (!value)
                {
                    DisableIterativeMode();
                }
                else
                {
                    EnableIterativeMode();
                }
            }
        }
        private ILogIt logger = LogItFactory.Instance.GetLogger("IterativeRpsSettingsBindable");

        public IterativeRpsSettingsBindable(IFacade facade,
                                             Alignment toy)
        {
            _facade = facade;
            _toy = toy;

            InitPropertiesAndListeners();
        }

        public void InitPropertiesAndListeners()
        {
            // The toggle is disabled while the facade reports iterative mode, unless this object's
            // own flag is on, so it stays clickable for switching off the run it started.
            _useIterativeMode = new(
              () => Strings.Iterate,
              DisplayPropertyTooltip.None)
            {
                DataSource = () => UseIterativeModeValue,
                CommandWhenChanged = value => new SetPropertyOrFieldCommand(_facade, this, nameof(UseIterativeModeValue), value),
                EnabledCheck = () => !_facade.State.IterativeRpsAlignmentMode || _useIterativeModeValue
            };

            // Tolerance edits go to the behaviour settings cast to AlignmentFeaturePointsSettings,
            // with a lower bound of 0, and editing is blocked while the alignment is locked.
            _iterationTolerance = new(
              () => _facade,
              () => Strings.Tolerance,
              DisplayPropertyTooltip.None,
              false)
            {
                DataSource = () => ((AlignmentFeaturePointsSettings)_toy.Behavior.Settings).IterationTolerance,
                CommandWhenChanged = value => new SetPropertyOrFieldCommand(_facade,
                                                                            _toy.Behavior.Settings,
                                                                            nameof(AlignmentFeaturePointsSettings.IterationTolerance),
                                                                            value,
                                                                            _toy),
                EnabledCheck = () => _toy?.Locked != true,
                MinValue = 0d
            };

            _worstDeviationValue = new(
              () => _facade,
              () => "Max Point Distance To Axis",
              DisplayPropertyTooltip.None,
              true)
            {
                DataSource = () => ((AlignmentFeaturePoints)_toy.Behavior).LastWorstPointDeviation
            };

            StartListening();
        }

        [Refreshable]
        public BoolValue UseIterativeMode => _useIterativeMode;
        [Refreshable]
        public LengthValue IterationTolerance => _iterationTolerance;
        [Refreshable]
        public LengthValue WorstDeviationValue => _worstDeviationValue;

        private void StartListening()
        {
            _instrumentConnectedEventToken = Aggregator.GetEvent<InstrumentConnectedEvent>()
                .Subscribe(i =>
                { UseIterativeMode.ProcessorRefresh(); });

            _facadeIterativeModeChangedToken = _facade.State.ObservePropertyChanged()
                .Where(e => e.EventArgs.PropertyName == nameof(IFacadeRunTimeState.IterativeRpsAlignmentMode))
                .Subscribe(_ =>
                {
                    // While this object's own iteration runs, facade mode changes are ignored; the
                    // continuation refreshes the toggle when the run ends.
                    if (_iterateRpsPointsCommand == null)
                    {
                        UseIterativeMode.ProcessorRefresh();
                    }
                });
        }

        private void StopListening()
        {
            _instrumentConnectedEventToken?.Dispose();
            _facadeIterativeModeChangedToken?.Dispose();
        }

        public void DisableIterativeMode()
        {
            _iterateRpsPointsCommand?.RequestCancellation();
            // The flag drops at once even though the command may still be finishing. The command
            // field stays set, so a new start is refused until the continuation clears it.
            _useIterativeModeValue = false;
        }

        private void EnableIterativeMode()
        {
            // Returns without touching the flag when iterative mode is already active in the
            // facade or here.
            if (_facade.State.IterativeRpsAlignmentMode || _iterateRpsPointsCommand != null)
            {
                return;
            }

            _useIterativeModeValue = true;

            var manipulateCommandsSource = _facade.CommandRunner?.ActiveRunner?.ManipulateCommandsToProvideUserExperience;
            // The iteration gets its own QueuedCommandRunner, given the active runner's
            // ManipulateCommandsToProvideUserExperience source, or null when there is no active
            // runner.
            var dedicatedRunner = new QueuedCommandRunner(manipulateCommandsSource, _facade);

            _iterateRpsPointsCommand = new IterateRpsPointsCommand(_facade, _toy, false) { Runner = dedicatedRunner };
            _iterateRpsPointsCommand.Run()
                .ContinueWith(t =>
                {
                    // Runs whether the task completes, faults or is cancelled, on the default
                    // thread-pool scheduler. Only faults are logged, with inner exceptions
                    // flattened.
                    if (t.IsFaulted && t.Exception != null)
                    {
                        var flattened = t.Exception.Flatten();
                        logger.Error($"Iterative RPS command failed: {flattened}");
                    }

                    dedicatedRunner.Dispose();

                    // Clearing the command and the flag, then refreshing the toggle, returns the
                    // object to a state where the iteration can be started again.
                    _iterateRpsPointsCommand = null;
                    _useIterativeModeValue = false;
                    UseIterativeMode.ProcessorRefresh();
                }, TaskScheduler.Default);
        }

        protected override void OnDispose()
        {
            StopListening();
            base.OnDispose();
        }
    }
}
