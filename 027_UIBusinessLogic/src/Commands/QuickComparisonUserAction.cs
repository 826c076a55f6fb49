/*
 * Starts a two-step prompt that adds a quick surface-point comparison and then asks for a CAD
 * model or mesh for its reference bucket. One ToyHolder links the steps. The second step reads
 * toyHolder.Toy only through a lambda when it runs, after the first step has had its turn.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps.Comparison;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class QuickComparisonUserAction : SubscribingUserAction
{
	public override string IconResource { get; } = "SurfacePointIcon";

	public QuickComparisonUserAction(IFacade facade) : base(facade)
	{
	}

	/// <summary>
	/// These three subscriptions correspond to the HUD model, CAD and mesh conditions checked in
	/// GetCanExecutes.
	/// </summary>
	protected override Subscriptions Subscription => Subscriptions.CadExistenceInFacade | Subscriptions.PrimaryHudModelExists | Subscriptions.MeshExistenceInFacade;

	protected override async Task OnExecute()
	{
		ToyHolder<ComparisonToy> toyHolder = new ToyHolder<ComparisonToy>();
		List<IPromptStep> promptSteps = new List<IPromptStep>
		{
			new AddQuickComparisonStep(Facade, toyHolder),
			new SelectCadOrMeshStep(Facade, () => toyHolder.Toy.GetReferenceBucket().Yield(), false)
		};
		Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, promptSteps, () => Strings.CreateSurfacePointComparison));
	}

	public override string MenuTitle => Strings.CreateSurfacePointComparison;

	public override string Tooltip => Strings.CreateSurfacePointComparison;

	protected override List<Func<bool>> GetCanExecutes()
	{
		// Because && binds tighter than ||, this means a primary HUD model exists and either CAD
		// or mesh can execute. For example, a HUD model with only a mesh still enables the action.
		return new List<Func<bool>> { () => PrimaryHudModelExists() && CadCanExecute() || PrimaryHudModelExists() && MeshCanExecute() };
	}
}
