/*
 * Adds a play toy built around a toy of type TData that the user picks in a prompt workflow.
 * OnExecute chains a step that selects that toy into a shared holder, then a step that creates the
 * play toy from it, then any steps a subclass supplies. Subclasses can also swap the selection
 * step, name the command type logged to the script recorder, or override OnExecute to bypass the
 * prompt.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Interfaces.Prompting;
using UI.BusinessLogic.Prompting;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;

namespace UI.BusinessLogic.Commands;

public class AddPlayToyWithDataFromPromptUserAction<T, TData> : UserAction
	where T : PlayToyWithData<TData>, new()
	where TData : MetrologyBuildingToy
{
	
	private readonly Func<string> _newPlayToyName;
	private readonly Func<string> _promptText;
	private readonly Func<string> _menuName;
	private readonly Predicate<Toy> _optionalIsSelectableFilter;

	public AddPlayToyWithDataFromPromptUserAction(IFacade facade, Func<string> newPlayToyName,
		Func<string> promptText, Func<string> menuName=null, Predicate<Toy> optionalIsSelectableFilter=null)  : base(facade)
	{
		_newPlayToyName = newPlayToyName;
		_menuName = menuName;
		_optionalIsSelectableFilter = optionalIsSelectableFilter;
		this._promptText = promptText;
	}

	protected virtual Func<Func<T>, List<IPromptStep>> AdditionalSteps { get; }

	protected virtual Type LogSingleCommandToScriptRecorder { get; } = null;

	protected virtual SelectionStep GetSelectToyStep(ToyHolder<TData> holder, Func<string> promptText, Predicate<Toy> optionalIsSelectableFilter = null)
	{
		// The prompt text is read once, when this step is built.
		return new SelectToyStep<TData>(Facade, holder, promptText(), optionalIsSelectableFilter);
	}

	protected override async Task OnExecute()
	{
		var toyHolder = new ToyHolder<TData>();

		var selectTargetStep = GetSelectToyStep(toyHolder, this._promptText, this._optionalIsSelectableFilter);
		var createActionStep = new CreatePlayToyWithDataStep<T, TData>(Facade, toyHolder, _newPlayToyName());

		var steps = new List<IPromptStep> { selectTargetStep, createActionStep};

		// The lambda defers reading NewPlayToy until an added step calls it, which happens after
		// the create step has run. When AdditionalSteps is null, no steps are added.
		var additional = AdditionalSteps?.Invoke(()=>createActionStep.NewPlayToy);
		if (additional!=null)
			steps.AddRange(additional);

		var workflow = new PromptWorkflow(Facade, steps, () => string.Format(Strings.Add_0_Action, _newPlayToyName()));
		if (LogSingleCommandToScriptRecorder!=null)
			workflow.LogSingleCommandToScriptRecorder = LogSingleCommandToScriptRecorder;

		Facade.PromptingManager.BeginPrompt(workflow);
	}

	protected override bool CanExecute()
	{
		return Facade.PlayToysManager.ActivePlayList != null;
	}

	/// <summary>
	/// When no menu name was given, the whole left side is null, so the title falls back to the Add
	/// format with the play toy name.
	/// </summary>
	public override string MenuTitle => _menuName?.Invoke().Translate() ?? string.Format(Strings.Add_0_Action, _newPlayToyName());

	public override int Priority => 951;
}
