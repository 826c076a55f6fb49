/*
 * A set of small user actions, each pairing execute logic with menu metadata. Some also have a
 * static AddUserActionsForContext that decides from the current selection whether to offer the
 * action. Two actions create an auto-measure play toy through prompt steps: one is seeded with the
 * selected AutoMeasurePoints toys and one prompts for its input. The watch-window action builds a
 * prompt workflow whose targets come either straight from the selection, when Control is held, or
 * from a selection step. The rest configure instrument connection parameters, clear the selection,
 * trigger advanced RPS alignment through an injected command, and force a background refresh of
 * the context toys.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Geometry;
using GARSALIA.Instruments.PluginSupport;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.Injection;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.Commands;



public class AddPlayAutoMeasurePointsFromAutoMeasurePoints
    : AddPlayToyUserActionWithPromptSteps<PlayAutoMeasureToys>
{
    private readonly List<AutoMeasurePoints> _autoMeasurePoints;

    public static void AddUserActionsForContext(IFacade facade,
        List<IUserAction> actionList,
        List<ICubbyViewModel> _,
        List<IToyViewModel> __,
        List<Toy> toys)
    {
        // All returns true for an empty list, so an empty toy list also adds the action; otherwise
        // every toy must be AutoMeasurePoints for the cast below to succeed.
        if (toys.All(t => t is AutoMeasurePoints))
            actionList.Add(new AddPlayAutoMeasurePointsFromAutoMeasurePoints(facade, toys.Cast<AutoMeasurePoints>().ToList()));
    }


    public AddPlayAutoMeasurePointsFromAutoMeasurePoints(
        IFacade facade,
        List<AutoMeasurePoints> autoMeasurePoints)
        : base(facade, () => PropertyStrings.Execute_Automeasure)
    {
        _autoMeasurePoints = autoMeasurePoints;
    }


    /// <summary>
    /// The step is added after the play toy exists, and its lambdas read the bucket and the stored
    /// toys only when the step runs, not when the list is built.
    /// </summary>
    protected override List<IPromptStep> AfterPlayToyCreation(ToyHolder<PlayAutoMeasureToys> holder)
    {
        return
        [
            new AddToysToInputBucketStep(
                Facade,
                () => holder.Toy.GetAutoMeasureBucket(),
                () => _autoMeasurePoints.Cast<Toy>().ToList()
            )
        ];
    }

    public override int Priority => 951;
}

public class AddPlayAutoMeasurePointsUserAction
    : AddPlayToyUserActionWithPromptSteps<PlayAutoMeasureToys>
{
    public AddPlayAutoMeasurePointsUserAction(IFacade facade)
        : base(facade, () => PropertyStrings.Execute_Automeasure)
    {
    }

    /// <summary>
    /// Unlike the variant above, the step is handed the new toy's own input bucket as a one-item
    /// list, and the user supplies the inputs interactively.
    /// </summary>
    protected override List<IPromptStep> AfterPlayToyCreation(ToyHolder<PlayAutoMeasureToys> holder)
    {
        return
        [
            new Prompting.Steps.AddToPlayAutoMeasureInputBucket(
                Facade,
                () => ((Toy)holder.Toy.GetAutoMeasureBucket()).YieldList()
            )
        ];
    }

    public override int Priority => 951;
}

public class AddWatchWindowUserAction : UserAction
{
    public override string IconResource { get; } = "WatchWindowIcon";

    public AddWatchWindowUserAction(IFacade facade) : base(facade)
    {
    }

    protected override async Task OnExecute()
    {
        // The same list object is shared by the selection step, which fills it, and the show step,
        // which reads it.
        List<IProjectionTarget> projectionHolder = [];
        ToyHolder<Instrument> toyHolder = new();
        var selectStep = new SelectIProjectionTargetStep(Facade, projectionHolder,
            () => projectionHolder.Any()
                ? string.Format(PromptingStrings.AddWatchWindowPromptFormatString, PromptingStrings.SelectItemsToWatch, projectionHolder.Count)
                : string.Format(PromptingStrings.AddWatchWindowPromptNothingSelectedFormatString, PromptingStrings.SelectItemsToWatch)
            );
        List<IPromptStep> steps = [];
        // This runs before the selection branch, so any step it appends to steps comes ahead of
        // both the selection and show steps.
        SelectInstrumentCustomCommandStep.AutoPickInstrumentIfApplicable(Facade, toyHolder, steps);
        // Holding Control, outside unit tests, skips the selection prompt and takes targets
        // directly from the context toys.
        if (!Globals.InUnitTest && IoC.GetInstance<IKeyboardHelper>().IsModifierKeyPressed(ModifierKeys.Control))
        {
            // This reassignment must happen before showStep is constructed, because the show step
            // captures whichever list projectionHolder holds at that moment.
            projectionHolder = GetProjectionTargets();
        } else
        {
            steps.Add(selectStep);
        }

        CreateAndShowWatchWindowStep showStep = new(Facade, projectionHolder, toyHolder);
        steps.Add(showStep);

        // Create and begin prompt workflow
        PromptWorkflow workflow = new(Facade, steps, () => PropertyStrings.Add_Watch_Window, null);

        workflow.LogSingleCommandToScriptRecorder = typeof(AddWatchWindowToyCommand);

        Facade.PromptingManager.BeginPrompt(workflow);
    }

    public override string MenuTitle { get; } = null;

    public override string Tooltip => TooltipStrings.Open_Watch_Window_Tooltip;

    /// <summary>
    /// Each Construction is replaced by its nominal or computed nominal, or by its actual if
    /// neither exists. Only IProjectionTarget results are kept, and duplicates are removed; for
    /// example, selecting a construction together with the toy it resolves to yields that toy once.
    /// </summary>
    private List<IProjectionTarget> GetProjectionTargets()
    {
        List<Toy> toysToAdd = [];
        foreach (var toy in ContextToys)
        {
            if (toy is Construction construction)
            {
                var nominalOrComputedNominal = construction.GetNominalOrComputedNominal()
                    ?? construction.GetActual();
                toysToAdd.Add(nominalOrComputedNominal);
            }
            else
            {
                toysToAdd.Add(toy);
            }
        }
        return [.. toysToAdd.OfType<IProjectionTarget>().ToList().Distinct()];
    }
}


public class ConfigureConnectionParametersUserAction(IFacade facade) : UserAction(facade)
{
    public static void AddUserActionsForContext(IFacade facade,
        List<IUserAction> actionList, List<ICubbyViewModel> cubbyVMs, List<IToyViewModel> _, List<Toy> __)
    {
        if (cubbyVMs.Count == 1)
        {
            InstrumentToyViewModel vm = (InstrumentToyViewModel)cubbyVMs[0].ToyViewModel;
            // The action is offered only for a single selected cubby whose instrument has
            // connection parameters and no live instrument view model.
            if (vm.ConnectionAttributes.HasConnectionParameters && vm.LiveInstrumentVM == null)
            {
                actionList.Add(new ConfigureConnectionParametersUserAction(facade));
            }
        }
    }

    /// <summary>
    /// The menu offer is decided from cubby view models, while enabling re-checks the context toys
    /// through ValidateSelection.
    /// </summary>
    protected override bool CanExecute()
    {
        return ValidateSelection() != null;
    }
    protected override bool IsSupportedInSpcSampleContext => true;

    protected override async Task OnExecute()
    {
        Instrument instrument = ValidateSelection();
        var vm = instrument.GetViewModel<InstrumentToyViewModel>(Facade);
        PluginAndInst pluginId = new(instrument.PluginId, instrument.InstId);
        // If the plugin is unavailable, the action returns without showing anything.
        if (!InstrumentPluginManager.IsAvailable(pluginId))
        {
            // Bail! We shouldn't even have gotten here.
            return;
        }
        InstrumentConnectionViewModel connectionVm = new(
            vm.ConnectionAttributes,
            pluginId,
            true);
        await connectionVm.Show();
    }

    /// <summary>
    /// This returns the instrument only when exactly one toy is in context, it is a non-Classic
    /// Instrument with no live instrument, and it has connection parameters; in every other case it
    /// returns null.
    /// </summary>
    private Instrument ValidateSelection()
    {
        var toys = ContextToys;
        if (toys.Count != 1 || toys[0] is not Instrument instrument)
            return null;
        var instrumentVm = (IInstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(instrument);
        return instrumentVm.Type != InstType.Classic && instrumentVm.LiveInstrument == null && instrumentVm.ConnectionAttributes.HasConnectionParameters
            ? instrument : null;
    }

    public override string MenuTitle => CommandStrings.Configure_Connection;

    public override int Priority => 910;
}


public class DeselectAllUserAction(IFacade facade) : UserAction(facade)
{
    protected override async Task OnExecute()
    {
        await Facade.SelectionManager.DeselectAll();
    }

    public sealed override string MenuTitle => Strings.Deselect_All;
    public override string InputGestureText => "Ctrl+Shift+A";

    protected override bool IsSupportedInInspireViewer => true;
    protected override bool IsSupportedInSpcSampleContext => true;
}

public class EnableAdvancedRpsAlignmentUserAction : UserAction
{
    private readonly RpsAlignmentViewModel _rpsAlignmentVm;
    private readonly ICommandBase _enableAdvanced;

    public EnableAdvancedRpsAlignmentUserAction(RpsAlignmentViewModel rpsAlignmentVm, ICommandBase enableAdvanced)
    {
        _rpsAlignmentVm = rpsAlignmentVm;
        _enableAdvanced = enableAdvanced;
    }

    protected override async Task OnExecute()
    {
        _enableAdvanced.Do();
    }

    protected override bool CanExecute()
    {
        // The action is enabled only when the alignment's last constraint situation equals this
        // one specific Underconstrained value.
        return _rpsAlignmentVm.Behavior.LastConstraintSituation == AlignmentFeaturePoints.ConstraintSituation.Underconstrained_LooksLikeOverThere;
    }

    public override string MenuTitle => CommandStrings.Enable_Advanced_RPS_Alignment;
}

public class ForceRefreshUserAction(IFacade facade) : UserAction(facade)
{
    protected override async Task OnExecute()
    {
        // The whole refresh runs on a background task, and the completion toast is published only
        // after the command's Run has finished.
        await Task.Run(async () =>
        {
            ForceRefreshCommand command = new(Facade, ContextToys);
            await command.Run();
            ShowToastPayload payload = new(CommandStrings.RefreshComplete, "");
            Aggregator.GetEvent<ShowToastEvent>().Publish(payload);
        });
    }

    public override string MenuTitle => Strings.ForceRefreshMenuTitle;
    public override string InputGestureText => "Ctrl+R";
    protected override bool IsSupportedInSpcSampleContext => true;
    protected override bool IsSupportedInInspireViewer => true;
}
