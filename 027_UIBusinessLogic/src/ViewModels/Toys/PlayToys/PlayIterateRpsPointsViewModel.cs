/*
 * Backs a play toy that iterates RPS points on an alignment. A button starts a two-step prompt
 * that picks an unlocked feature-points alignment and stores it as the toy's data. A length field
 * edits that alignment's iteration tolerance through a property-setting command. Playing starts
 * IterateRpsPointsCommand asynchronously on its own queued runner and keeps IsComputing true until
 * the task ends. Moving the playhead or deleting the toy asks a running iteration to cancel.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

[Blur(nameof(PlayIterateRpsPointsViewModel))]
public class PlayIterateRpsPointsViewModel : PlayToyWithDataViewModel<PlayIterateRpsPoints, Alignment>
{
    private ButtonValue _selectDataForPlayToy;
    private LengthValue _iterationTolerance;
    /// <summary>
    /// Set only while an iteration runs and reset to null when its task finishes, so the
    /// cancellation requests do nothing when idle.
    /// </summary>
    private IterateRpsPointsCommand _iterateRpsPointsCommand;
    private readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(PlayIterateRpsPointsViewModel));

    public PlayIterateRpsPointsViewModel(IFacade facade, PlayIterateRpsPoints toy) : base(toy, facade)
    {
        CommonInit();
    }

    /// <summary>
    /// The deserialization path builds no display values. OnFacadeAssigned creates them once a
    /// facade exists, as the public constructor does.
    /// </summary>
    protected PlayIterateRpsPointsViewModel(BlurSerializer s) : base(s)
    {
    }

    public override void OnFacadeAssigned()
    {
        base.OnFacadeAssigned();
        CommonInit();
    }

    /// <summary>
    /// This is null when the toy has no data or the alignment's behaviour settings are not
    /// AlignmentFeaturePointsSettings. In that case the tolerance field is disabled and play
    /// produces no command.
    /// </summary>
    private AlignmentFeaturePointsSettings _settings => Toy.GetData()?.Behavior.Settings as AlignmentFeaturePointsSettings;

    private void CommonInit()
    {
        _selectDataForPlayToy = new ButtonValue(() => BuildingStrings.RPS_Alignment, () => Toy.GetData()?.Name ?? Strings.Pick, DisplayPropertyTooltip.None, HorizontalAlignment.Stretch)
        {
            OnUserClicked = () =>
            {
                // The first step stores the chosen alignment in toyHolder. The second step reads
                // that holder to replace this toy's data, so the steps must stay in this order.
                var workflowSteps = new List<IPromptStep>();

                var toyHolder = new ToyHolder<Alignment>();
                workflowSteps.Add(new SelectToyStep<Alignment>(Facade, toyHolder,
                    Strings.Select_RPS_Alignment_to_Iterate_Points,
                    toy => !toy.Locked && toy is Alignment alignment && alignment.Behavior is AlignmentFeaturePoints));

                workflowSteps.Add(new ReplacePlayToyDataStep<PlayIterateRpsPoints, Alignment>(Facade, Toy, toyHolder));

                Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, workflowSteps, () => PropertyStrings.SetAlignmentForAction));
                // The click itself yields no command, because the data change happens inside the
                // prompt workflow.
                return null;
            },
            EnabledCheck = () => !Toy.Locked
        };

        _iterationTolerance = new LengthValue(() => Facade, () => Strings.Tolerance, DisplayPropertyTooltip.None)
        {
            DataSource = () => _settings?.IterationTolerance,
            CommandWhenChanged = val =>
            {
                // The tolerance is set on the settings object by member name through a command
                // rather than by direct assignment.
                return new SetPropertyOrFieldCommand(Facade, _settings, nameof(_settings.IterationTolerance), val, Toy.GetData());
            },
            EnabledCheck = () => !Toy.Locked && _settings != null,
            MinValue = 0.0
        };
    }

    [Property(Mapping.Group.None, true, 1000, null, Mapping.CompositeGroup.None, false, false, PreferedTemplate = "CapsuleLabelLeft", Order = 15)]
    public ButtonValue SelectDataForPlayToy => _selectDataForPlayToy;

    [Property(Mapping.Group.None, true, 1000, null, Mapping.CompositeGroup.None, false, false, PreferedTemplate = "TextEntryLabelLeft", Order = 20)]
    public LengthValue IterationTolerance => _iterationTolerance;

    [Property(Mapping.Group.None, true, 10, null, Mapping.CompositeGroup.None, false, false, PreferedTemplate = "BoolEntryLabelLeft", Hide = true)]
    public override BoolValue AutomaticallyAdvanceDisplay => _automaticallyAdvanceDisplay ??= GetAutomaticallyAdvanceBoolValue();

    protected override ICommandBase BeforePlayCommand => null;
    protected override ICommandBase AfterPlayCommand => null;

    protected override ICommandBase GetPlay()
    {
        // With no feature-points settings there is nothing to iterate, so play has no command.
        if (_settings == null)
        {
            return null;
        }

        return new GenericCommand(Facade)
        {
            OnDo = () =>
            {
                // This wraps whatever manipulator the active runner offers. The null-conditional
                // chain can pass null when no runner is active.
                var commandRunner = Facade.CommandRunner?.ActiveRunner?.ManipulateCommandsToProvideUserExperience;
                var dedicatedRunner = new QueuedCommandRunner(commandRunner, Facade);

                _iterateRpsPointsCommand = new IterateRpsPointsCommand(Facade, Toy.GetData(), true)
                {
                    Runner = dedicatedRunner
                };

                // IsComputing is set before the task starts, and only the continuation clears it.
                IsComputing = true;

                // The continuation runs on the default (thread-pool) scheduler whether the task
                // succeeded, faulted or was cancelled. A fault is only logged and is not rethrown.
                _iterateRpsPointsCommand.Run().ContinueWith(t =>
                {
                    if (t.IsFaulted && t.Exception != null)
                    {
                        var flattened = t.Exception.Flatten();
                        logger.Error($"Iterative RPS command failed: {flattened}");
                    }

                    // The dedicated runner is disposed and the command cleared before IsComputing
                    // returns to false.
                    dedicatedRunner.Dispose();
                    _iterateRpsPointsCommand = null;
                    IsComputing = false;
                }, TaskScheduler.Default);
            },
            OnUndo = () =>
            {
            }
        };
    }

    public override bool CanMovePlayhead()
    {
        // A running iteration is asked to cancel before the base class decides whether the
        // playhead may move.
        _iterateRpsPointsCommand?.RequestCancellation(Strings.IterativeRPS_ModeCancelled);
        return base.CanMovePlayhead();
    }

    protected override bool CaptureExternalCommandsDuringPlay => false;

    public override void OnDeleted()
    {
        // Deleting the toy also cancels a running iteration before base cleanup.
        _iterateRpsPointsCommand?.RequestCancellation(Strings.IterativeRPS_ModeCancelled);
        base.OnDeleted();
    }
}
