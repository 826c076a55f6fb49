/*
 * Holds the shared flow for actions that add an input-bucket play toy, either straight from the
 * current selection or through a prompt. Subclasses supply the per-toy eligibility test, the
 * command built from a selection, the target-selection step and the label. With fromSelection set,
 * OnExecute builds and runs a command at once. Otherwise it starts a workflow that creates the
 * play toy, shows its properties and lets the user pick targets.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Interfaces.Prompting;
using GARSALIA.Data.Metrology.Play_Toys;

namespace UI.BusinessLogic.Commands;

public abstract class AddPlayInputBucketUserAction<TPlayInputBucket> : PlayToyUserActionBase where TPlayInputBucket : PlayToyInputBucket, new ()
{
	private readonly Func<string> _menuName;
	private readonly bool _fromSelection;

	protected abstract bool CanBeInputForPlayToy(Toy toy);
	protected abstract ICommandBase CommandFromSelection(List<Toy> selectedToys);
	
	protected abstract SelectTargetsForPlayInputBucketStep<TPlayInputBucket> GetSelectTargetsStep(IFacade facade,
		ToyHolder<TPlayInputBucket> holder);

	protected abstract string PlayToyLabel { get; }

	public AddPlayInputBucketUserAction(IFacade facade, Func<string> menuName = null, bool fromSelection = true, Toy parent = null) : base(facade, parent)
	{
		_menuName = menuName;
		_fromSelection = fromSelection;
	}

	public override ICommandBase BuildCommand()
	{
		var selectedToys = ContextToys;
		// A null return means nothing is run. An empty selection also returns null, even though
		// All alone would be true.
		if (selectedToys.Any() && selectedToys.All(CanBeInputForPlayToy))
		{
			return CommandFromSelection(selectedToys);
		}

		return null;
	}

	protected virtual Type LogSingleCommandToScriptRecorder { get; } = null;

	protected override async Task OnExecute()
	{
		if (_fromSelection)
		{
			var cmd = BuildCommand();
			if (cmd!=null)
				await cmd.Run();
		}
		else
		{
			var holder = new ToyHolder<TPlayInputBucket>();

			// Order matters: the properties step reads holder.Toy through a lambda, and holder.Toy
			// only has a value once the create step has run.
			var steps = new List<IPromptStep>
			{
				new CreatePlayToyStep<TPlayInputBucket>(Facade, holder, PlayToyLabel),
				new ShowToyPropertiesStep(Facade, () => holder.Toy.Yield()),
				GetSelectTargetsStep(Facade, holder)

			};

			var workflow = new PromptWorkflow(Facade, steps,
				() => string.Format(Strings.Add_0_Action, PlayToyLabel));

			if (LogSingleCommandToScriptRecorder!=null)
				workflow.LogSingleCommandToScriptRecorder = LogSingleCommandToScriptRecorder;

			Facade.PromptingManager.BeginPrompt(workflow);
		}
	}
	protected override bool CanExecute()
	{
		// The prompt path needs only a parent to add into, since targets are picked later in the
		// workflow.
		if (!_fromSelection)
			return TargetParent!=null;

		var selectedToys = ContextToys;
		return TargetParent!=null && selectedToys.Any() && selectedToys.All(CanBeInputForPlayToy) && AddInputsToNewPlayToyCommand<TPlayInputBucket>.CanExecute(ContextToys);
	}

	public override string MenuTitle => _menuName?.Invoke()??string.Format(Strings.Add_0_Action, PlayToyLabel);

	public override int Priority => 999;
}
