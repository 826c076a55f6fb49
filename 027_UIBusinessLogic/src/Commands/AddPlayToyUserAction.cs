/*
 * Defines the menu actions that add play toys under a target parent, either directly as a command
 * or through a prompt workflow. AddPlayToyUserAction<T> builds one AddPlayToyCommand for a new T,
 * and its prompt-step subclass instead starts a PromptWorkflow whose steps share one ToyHolder.
 * AddPlayToyWithDataFromSelectionUserAction builds one AddPlayToyWithDataCommand per selected toy
 * and wraps them in a MultiCommand, but only when every selected toy is of the data type. The
 * concrete subclasses fix the play-toy and data types and the display string. Many also expose a
 * static AddUserActionsForContext that appends an instance to the action list when the current
 * selection matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Core;
using UI.Interfaces.Commands.Base;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Framework;
using UI.Localization;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using GARSALIA.Data.Metrology.Spreadsheet;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.BusinessLogic.ViewModels.Toys.Drawings;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Adds a single new play toy of type T; the new() constraint lets the add command create the
    /// instance itself.
    /// </summary>
    public class AddPlayToyUserAction<T> : PlayToyUserActionBase
        where T : PlayToy, new()
    {
        /// <summary>
        /// Kept as a delegate and invoked on every use, so the toy name and the titles are read
        /// when needed rather than fixed at construction; protected so the prompt-step subclass can
        /// pass it to its creation step.
        /// </summary>
        protected readonly Func<string> _newPlayToyName;
        /// <summary>
        /// Optional; when null, MenuTitle falls back to formatting Strings.Add_0_Action with the
        /// new toy name.
        /// </summary>
        readonly Func<string> _menuName;

        /// <summary>
        /// The optional parent goes to the base class, which exposes TargetParent, ContextToys and
        /// IndexToAdd.
        /// </summary>
        public AddPlayToyUserAction(IFacade facade, Func<string> newPlayToyName, Func<string> menuName = null, Toy parent = null) : base(facade, parent)
        {
            _newPlayToyName = newPlayToyName;
            _menuName = menuName;
        }

        /// <summary>
        /// Returns the work command for this user action given the current selection within the app state tree.
        /// </summary>
        public override ICommandBase BuildCommand()
        {
            // The name delegate is invoked twice: once for the new toy's name and once for the
            // command description built from Strings.Add_0_Action.
            return new AddPlayToyCommand<T>(Facade, _newPlayToyName.Invoke(), TargetParent, string.Format(Strings.Add_0_Action, _newPlayToyName.Invoke()), IndexToAdd);
        }

        /// <summary>
        /// Runs the work command for this user action given the current selection within the app state tree.
        /// </summary>
        protected override async Task OnExecute()
        {
            // A fresh command is built on each run, so it uses the TargetParent and IndexToAdd
            // current at that moment.
            await BuildCommand().Run();
        }

        /// <summary>
        /// Whether or not this user action can be executed based on the selection within the app state tree.
        /// </summary>
        protected override bool CanExecute()
        {
            // Needs a target parent and no locked toy in the context; an empty context passes the
            // lock check because Any returns false.
            return TargetParent != null && !ContextToys.Any(t => t.Locked);
        }

        /// <summary>
        /// The title for the user action based on the selection within the app state tree.
        /// </summary>
        public override string MenuTitle => _menuName?.Invoke().Translate() ?? string.Format(Strings.Add_0_Action, _newPlayToyName.Invoke());

        /// <summary>
        /// Fixed ordering value for this action; subclasses further down override it with their own
        /// numbers.
        /// </summary>
        public override int Priority => 120;
    }

    /// <summary>
    /// Replaces the direct command with a prompt workflow: the toy is created by a prompt step, its
    /// properties are shown, then subclass-specific steps follow.
    /// </summary>
    public abstract class AddPlayToyUserActionWithPromptSteps<T> : AddPlayToyUserAction<T>
    where T : PlayToy, new()
    {
        /// <summary>
        /// Receives the same holder that CreatePlayToyStep fills, so the returned steps can read
        /// holder.Toy once the creation step has run.
        /// </summary>
        protected abstract List<IPromptStep> AfterPlayToyCreation(ToyHolder<T> holder);
        /// <summary>
        /// Forwards all arguments unchanged; the prompt-step behaviour comes only from the
        /// OnExecute override.
        /// </summary>
        public AddPlayToyUserActionWithPromptSteps(IFacade facade, Func<string> newPlayToyName, Func<string> menuName = null, Toy parent = null)
        : base(facade, newPlayToyName, menuName, parent)
        {
        }

        /// <summary>
        /// Null by default, which leaves the workflow's own setting untouched; override it to hand
        /// the workflow a type.
        /// </summary>
        protected virtual Type LogSingleCommandToScriptRecorder => null;

        /// <summary>
        /// Contains no await: the method returns once BeginPrompt has accepted the workflow, not
        /// when the prompts finish.
        /// </summary>
        protected override async Task OnExecute()
        {
            // One holder shared by every step of this workflow run; a new one is made per
            // execution.
            var holder = new ToyHolder<T>();
            // Step order matters: the creation step comes first so the properties step, whose
            // lambda reads holder.Toy only when the step calls it, sees the created toy.
            var steps = new List<IPromptStep>()
            {
                new CreatePlayToyStep<T>(Facade, holder, _newPlayToyName.Invoke()),
                new ShowToyPropertiesStep(Facade, () => holder.Toy.Yield()),
            };
            // Subclass steps are appended after the two fixed steps and run after them.
            steps.AddRange(AfterPlayToyCreation(holder));
            // The title is passed as a delegate, so the workflow formats it from the current name
            // whenever it asks.
            var workflow = new PromptWorkflow(Facade, steps, ()=>string.Format(Strings.Add_0_Action, _newPlayToyName.Invoke()));
            // Assigned only when overridden, so the workflow keeps its default otherwise.
            if(LogSingleCommandToScriptRecorder != null)
            {
                workflow.LogSingleCommandToScriptRecorder = LogSingleCommandToScriptRecorder;
            }
            // Hands the workflow to the prompting manager, which drives the steps from here.
            Facade.PromptingManager.BeginPrompt(workflow);
        }
    }


    /// <summary>
    /// Adds a specific play toy. What it does depends on the selection in the state tree.
    /// </summary>
    public abstract class AddPlayToyWithDataFromSelectionUserAction<T, TData> : PlayToyUserActionBase
        where T : PlayToyWithData<TData>, new()
        where TData : MetrologyBuildingToy
    {
        /// <summary>
        /// Evaluated on every use for the toy name, the command description and the menu title.
        /// </summary>
        readonly Func<string> _newPlayToyName;

        /// <summary>
        /// Parent is optional and is forwarded to the base, which resolves TargetParent.
        /// </summary>
        public AddPlayToyWithDataFromSelectionUserAction(IFacade facade, Func<string> newPlayToyName, Toy parent = null) : base(facade, parent)
        {
            _newPlayToyName = newPlayToyName;
        }

        /// <summary>
        /// Returns the work command for this user action given the current selection within the app state tree.
        /// </summary>
        public override ICommandBase BuildCommand()
        {
            // ContextToys is read once into a local so the checks and the commands below all use
            // the same selection.
            var selectedToys = ContextToys;
            // An empty selection yields no command.
            if (!selectedToys.Any())
                return null;
            // The selection must be homogeneous: for example, two alignments plus one instrument
            // fails this check and null is returned.
            if (selectedToys.All(s => s is TData))
            {
                // One add command per selected toy, in selection order, all with the same
                // TargetParent and IndexToAdd; three selected toys give three commands.
                var sequentialCommands = new List<ICommandBase>(selectedToys.Cast<TData>().Select((toy) => new AddPlayToyWithDataCommand<T, TData>(Facade, _newPlayToyName.Invoke(), TargetParent, toy, string.Format(Strings.Add_0_Action, _newPlayToyName.Invoke()), IndexToAdd)));
                // Wraps the per-toy commands into one multi command labelled with the action
                // title.
                return MultiCommand.CreateForUnexecutedCommands(sequentialCommands, string.Format(Strings.Add_0_Action, _newPlayToyName.Invoke()));
            }
            return null;
        }

        /// <summary>
        /// Runs the work command for this user action given the current selection within the app state tree.
        /// </summary>
        protected override async Task OnExecute()
        {
            // Repeats BuildCommand's checks so an empty or mixed selection returns before any
            // command is built.
            var selectedToys = ContextToys;
            if (!selectedToys.Any() || !selectedToys.All(s => s is TData))
                return;
            // Builds the command from the same selection rules; a null result means there is
            // nothing to run.
            var builtCommand = BuildCommand();
            // Guards against BuildCommand returning null, so an empty or mixed selection does
            // nothing.
            if (builtCommand != null)
                await builtCommand.Run();
        }

        /// <summary>
        /// Whether or not this user action can be executed based on the selection within the app state tree.
        /// </summary>
        protected override bool CanExecute()
        {
            // All returns true for an empty context, so the action can be enabled with nothing
            // selected; BuildCommand then returns null and OnExecute does nothing.
            return TargetParent != null && ContextToys.All(s => s is TData) && !ContextToys.Any(t => t.Locked);
        }

        /// <summary>
        /// The title for the user action based on the selection within the app state tree.
        /// </summary>
        public override string MenuTitle => string.Format(Strings.Add_0_Action, _newPlayToyName.Invoke());

        /// <summary>
        /// Default ordering for the selection-based actions; several subclasses override it.
        /// </summary>
        public override int Priority => 951;
    }

    /// <summary>
    /// Adds a PlayAlignment for each selected Alignment.
    /// </summary>
    public class AddPlayAlignmentUserAction : AddPlayToyWithDataFromSelectionUserAction<PlayAlignment, Alignment>
    {
        /// <summary>
        /// Offered only when every toy view model is an AlignmentToyViewModel; an empty toyVms list
        /// also passes. The cubby list and the last list are not read.
        /// </summary>
        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> a, List<IToyViewModel> toyVms, List<Toy> ____)
        {
            if (toyVms.All(tvm => tvm is AlignmentToyViewModel))
            {
                actionList.Add(new AddPlayAlignmentUserAction(facade));
            }
        }

        /// <summary>
        /// Overrides the base value of 951 with its own ordering.
        /// </summary>
        public override int Priority => 997;

        /// <summary>
        /// The display name comes from PropertyStrings.SetAlignmentState.
        /// </summary>
        public AddPlayAlignmentUserAction(IFacade facade, Toy parent = null) : base(facade, () => PropertyStrings.SetAlignmentState, parent)
        {
        }
    }

	/// <summary>
	/// Adds a PlayInstrumentConnection for each selected Instrument.
	/// </summary>
	public class AddPlayInstrumentConnectionUserAction : AddPlayToyWithDataFromSelectionUserAction<PlayInstrumentConnection, Instrument>
	{
		/// <summary>
		/// Offered whenever exactly one cubby view model is selected, whatever the toy view models
		/// are; CanExecute still requires every context toy to be an Instrument.
		/// </summary>
		public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubbyVMs, List<IToyViewModel> __, List<Toy> ____)
		{
			if (cubbyVMs.Count == 1)
			{
				actionList.Add(new AddPlayInstrumentConnectionUserAction(facade));
			}
		}

		public AddPlayInstrumentConnectionUserAction(IFacade facade, Toy parent = null) : base(facade, () => PropertyStrings.Connect_Disconnect_Instrument, parent)
		{
		}
	}

    /// <summary>
    /// Adds a PlayIterateRpsPoints for each selected Alignment.
    /// </summary>
    public class AddPlayIterateRpsPointsUserAction : AddPlayToyWithDataFromSelectionUserAction<PlayIterateRpsPoints, Alignment>
    {
        /// <summary>
        /// Offered only for a single toy view model.
        /// </summary>
        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> a, List<IToyViewModel> toyVms, List<Toy> ____)
        {
            if(toyVms.Count == 1)
            {
                // That view model must be an AlignmentToyViewModel whose toy is an Alignment with
                // an AlignmentFeaturePoints behavior.
                if (toyVms.First() is AlignmentToyViewModel alignmentVM && alignmentVM.GetToy() is Alignment alignment && alignment.Behavior is AlignmentFeaturePoints)
                {
                    actionList.Add(new AddPlayIterateRpsPointsUserAction(facade));
                }
            }
        }

        /// <summary>
        /// Overrides the base value of 951 with its own ordering.
        /// </summary>
        public override int Priority => 998;

        public AddPlayIterateRpsPointsUserAction(IFacade facade, Toy parent = null) : base(facade, () => Strings.Iterate_over_RPS_Points, parent)
        {
        }
    }

    /// <summary>
    /// Has no static AddUserActionsForContext. A call with only a facade picks the one-parameter
    /// constructor, which gives the same null parent as the optional one.
    /// </summary>
    public class AddPlayReportUserAction : AddPlayToyWithDataFromSelectionUserAction<PlayReport, ReportToy>
    {

        public AddPlayReportUserAction(IFacade facade, Toy parent = null) : base(facade, () => Strings.Show_Report, parent)
        {
        }

        public AddPlayReportUserAction(IFacade facade) : base(facade, () => Strings.Show_Report)
        {
        }
    }

    /// <summary>
    /// Adds a PlayCloudToCloudGuidePoints for each selected CloudToCloudAlignmentToy.
    /// </summary>
    public class AddPlayCloudToCloudGuidePointsUserAction : AddPlayToyWithDataFromSelectionUserAction<PlayCloudToCloudGuidePoints, CloudToCloudAlignmentToy>
    {
        /// <summary>
        /// Unlike most subclasses, this constructor requires the parent to be passed.
        /// </summary>
        public AddPlayCloudToCloudGuidePointsUserAction(IFacade facade, Toy parent) : base(facade, () => Strings.Set_Guide_Points_for_Alignment, parent)
        {
        }

        public AddPlayCloudToCloudGuidePointsUserAction(IFacade facade) : base(facade, () => Strings.Set_Guide_Points_for_Alignment)
        {
        }
    }

    /// <summary>
    /// Adds a PlaySaveReport for each selected ReportToy.
    /// </summary>
    public class AddPlaySaveReportUserAction : AddPlayToyWithDataFromSelectionUserAction<PlaySaveReport, ReportToy>
    {

        public AddPlaySaveReportUserAction(IFacade facade, Toy parent) : base(facade, () => PropertyStrings.Save_Report, parent)
        {
        }

        public AddPlaySaveReportUserAction(IFacade facade) : base(facade, () => PropertyStrings.Save_Report)
        {
        }
    }

    /// <summary>
    /// Prompt-based rather than selection-based: the frame is chosen during a prompt, and only
    /// unlocked toys are passed as selectable.
    /// </summary>
    public class AddPlaySetWorkingFrameFromPromptUserAction : AddPlayToyWithDataFromPromptUserAction<PlayWorkingFrame, FrameToy>
    {
        public AddPlaySetWorkingFrameFromPromptUserAction(IFacade facade, Func<string> newPlayToyName, Func<string> promptText, Func<string> menuName = null) : base(facade, newPlayToyName, promptText, menuName, toy => !toy.Locked)
        {
        }

        /// <summary>
        /// Ignores promptText and the filter and always uses SetPlayWorkingFrameStep, which fills
        /// the same holder.
        /// </summary>
        protected override SelectionStep GetSelectToyStep(ToyHolder<FrameToy> holder, Func<string> promptText, Predicate<Toy> optionalIsSelectableFilter = null)
        {
            return new SetPlayWorkingFrameStep(Facade, holder);
        }
    }

    public class AddPlaySetWorkingFrameUserAction : AddPlayToyWithDataFromSelectionUserAction<PlayWorkingFrame, FrameToy>
    {
        /// <summary>
        /// Returns a new delegate on each get; a toy view model qualifies when its toy is a
        /// FrameToy.
        /// </summary>
        public static Predicate<IToyViewModel> CanBeWorkingFrame
        {
            get
            {
                return tvm => tvm.GetToy() is FrameToy;
            }
        }

        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubVms, List<IToyViewModel> toyVms, List<Toy> ____)
        {
            // Offered when every toy view model holds a FrameToy and no selected cubby lies under
            // the facade's active play list.
            if (toyVms.All(t => CanBeWorkingFrame(t)) && !cubVms.Any(cvm => cvm.IsDescendentOf(facade.ActivePlayList)))
            {
                actionList.Add(new AddPlaySetWorkingFrameUserAction(facade));
            }
        }

        public AddPlaySetWorkingFrameUserAction(IFacade facade) : base(facade, () => Strings.Set_Working_Frame)
        {
        }
    }

    /// <summary>
    /// Accepts any MetrologyBuildingToy, so CanExecute passes for every selected toy of that type.
    /// </summary>
    public class AddPlayMeasurementTargetUserAction : AddPlayToyWithDataFromSelectionUserAction<PlayMeasurementTarget, MetrologyBuildingToy>
    {
        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> a, List<IToyViewModel> toyVms, List<Toy> ____)
        {
            // Reuses the remeasure predicate, so this action appears exactly where remeasuring is
            // allowed for all selected toys.
            if (toyVms.All(tvm => RemeasureUserAction.CanRemeasureToyVm(tvm)))
            {
                actionList.Add(new AddPlayMeasurementTargetUserAction(facade));
            }
        }

        public AddPlayMeasurementTargetUserAction(IFacade facade, Toy parent = null) : base(facade, () => Strings.Set_Measurement_Target, parent)
        {
        }
    }

    /// <summary>
    /// Adds a PlayWatchWindow for each selected WatchWindowToy.
    /// </summary>
    public class AddPlayWatchWindowUserAction : AddPlayToyWithDataFromSelectionUserAction<PlayWatchWindow, WatchWindowToy>
    {

        public AddPlayWatchWindowUserAction(IFacade facade, Toy parent = null) : base(facade, () => PropertyStrings.Show_Hide_Watch_Window, parent)
        {
        }

        public AddPlayWatchWindowUserAction(IFacade facade) : base(facade, () => PropertyStrings.Show_Hide_Watch_Window)
        {
        }
    }

    /// <summary>
    /// Adds a PlayJumpInstrument for each selected Instrument.
    /// </summary>
    public class AddPlayJumpInstrumentUserAction : AddPlayToyWithDataFromSelectionUserAction<PlayJumpInstrument, Instrument>
    {
        /// <summary>
        /// Same rule as the other Instrument actions: exactly one cubby view model.
        /// </summary>
        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubbyVMs, List<IToyViewModel> __, List<Toy> ____)
        {
            if (cubbyVMs.Count == 1)
            {
                actionList.Add(new AddPlayJumpInstrumentUserAction(facade));
            }
        }

        public AddPlayJumpInstrumentUserAction(IFacade facade, Toy parent = null) : base(facade, () => Strings.Jump_Instrument, parent)
        {
        }
    }

    /// <summary>
    /// Adds a PlaySetProbe for each selected Instrument.
    /// </summary>
    public class AddPlaySetProbeUserAction : AddPlayToyWithDataFromSelectionUserAction<PlaySetProbe, Instrument>
	{
		/// <summary>
		/// Offered when exactly one cubby view model is selected.
		/// </summary>
		public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubbyVMs, List<IToyViewModel> __, List<Toy> ____)
		{
			if (cubbyVMs.Count == 1)
			{
				actionList.Add(new AddPlaySetProbeUserAction(facade));
			}
		}

		public AddPlaySetProbeUserAction(IFacade facade, Toy parent = null) : base(facade, () => Strings.Set_Probe_Reflector, parent)
		{
		}
	}

	/// <summary>
	/// Adds a PlaySetTooling for each selected Instrument.
	/// </summary>
	public class AddPlaySetToolingUserAction : AddPlayToyWithDataFromSelectionUserAction<PlaySetTooling, Instrument>
	{
		/// <summary>
		/// Offered when exactly one cubby view model is selected.
		/// </summary>
		public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubbyVMs, List<IToyViewModel> __, List<Toy> ____)
		{
			if (cubbyVMs.Count == 1)
			{
				actionList.Add(new AddPlaySetToolingUserAction(facade));
			}
		}

		public AddPlaySetToolingUserAction(IFacade facade, Toy parent = null) : base(facade, () => Strings.Set_Instrument_Tooling, parent)
		{
		}
	}

    /// <summary>
    /// Adds a PlaySetMeasurementProfile for each selected Instrument.
    /// </summary>
    public class AddPlaySetMeasurementProfileUserAction : AddPlayToyWithDataFromSelectionUserAction<PlaySetMeasurementProfile, Instrument>
    {
        /// <summary>
        /// Offered when exactly one cubby view model is selected.
        /// </summary>
        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubbyVMs, List<IToyViewModel> __, List<Toy> ____)
        {
            if (cubbyVMs.Count == 1)
            {
                actionList.Add(new AddPlaySetMeasurementProfileUserAction(facade));
            }
        }

        public AddPlaySetMeasurementProfileUserAction(IFacade facade, Toy parent = null) : base(facade, () => PropertyStrings.Set_Instrument_Acquisition_Profile, parent)
        {
        }
    }

    /// <summary>
    /// Adds a PlayToggleLevelReadout for each selected Instrument.
    /// </summary>
    public class AddPlayToggleLevelReadoutUserAction : AddPlayToyWithDataFromSelectionUserAction<PlayToggleLevelReadout, Instrument>
    {
        /// <summary>
        /// Offered when exactly one cubby view model is selected.
        /// </summary>
        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubbyVMs, List<IToyViewModel> __, List<Toy> ____)
        {
            if (cubbyVMs.Count == 1)
            {
                actionList.Add(new AddPlayToggleLevelReadoutUserAction(facade));
            }
        }

        public AddPlayToggleLevelReadoutUserAction(IFacade facade, Toy parent = null) : base(facade, () => XamlStrings.ToggleLevelReadout, parent)
        {
        }
    }

    /// <summary>
    /// Adds a PlayDataField for each selected DataFieldToy.
    /// </summary>
    public class AddPlayDataFieldUserAction : AddPlayToyWithDataFromSelectionUserAction<PlayDataField, DataFieldToy>
    {
        public AddPlayDataFieldUserAction(IFacade facade, Toy parent = null) : base(facade, () => PropertyStrings.Prompt_for_Data_Field, parent)
        {
        }

        public AddPlayDataFieldUserAction(IFacade facade) : base(facade, () => PropertyStrings.Prompt_for_Data_Field)
        {
        }
    }

    /// <summary>
    /// Adds a PlayDrawing for each selected DrawingToy.
    /// </summary>
    public class AddPlayDrawingUserAction : AddPlayToyWithDataFromSelectionUserAction<PlayDrawing, DrawingToy>
    {
        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> a, List<IToyViewModel> toyVms, List<Toy> ____)
        {
            // Returns early if any view model is not a DrawingToyViewModel, which matches an All
            // check; an empty list still adds the action.
            if (toyVms.Any(tvm => !(tvm is DrawingToyViewModel)))
                return;
            actionList.Add(new AddPlayDrawingUserAction(facade));
        }

        public AddPlayDrawingUserAction(IFacade facade, Toy parent = null) : base(facade, () => PropertyStrings.Show_Drawing, parent)
        {
        }
    }

    /// <summary>
    /// Adds a PlaySaveSpreadsheet for each selected SpreadsheetToy; its first constructor requires
    /// an explicit parent.
    /// </summary>
    public class AddPlaySaveSpreadsheetUserAction : AddPlayToyWithDataFromSelectionUserAction<PlaySaveSpreadsheet, SpreadsheetToy>
    {

        public AddPlaySaveSpreadsheetUserAction(IFacade facade, Toy parent) : base(facade, () => CommandStrings.Save_Spreadsheet, parent)
        {

        }

        public AddPlaySaveSpreadsheetUserAction(IFacade facade) : base(facade, () => CommandStrings.Save_Spreadsheet)
        {

        }
    }
}
