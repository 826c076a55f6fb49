/*
 * Finalizes clouds named by path. OnGetCommandFromThis uses InputValidator to parse the path
 * strings into CloudWithInputs objects and passes them with the current facade to
 * FinalizeCloudsCommand.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Commands.Clouds;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Features;

[Category("Features")]
[ExposeToScripting(Description = "Finalize cloud(s).")]
public class IN_FinalizeClouds : ScriptingCommandWithFacade<FinalizeCloudsCommand>
{
	public IN_FinalizeClouds() { }
	public IN_FinalizeClouds(List<string> clouds)
	{
		CloudsToFinalize = clouds;
	}

	/// <summary>
	/// The list of clouds to finalize.
	/// </summary>
	[Data.ListInput("List of clouds to finalize", typeof(string), typeof(CloudWithInputs), order: 0, MappedArgument = nameof(FinalizeCloudsCommand.CloudsToFinalize))]
	public List<string> CloudsToFinalize { get; set; }
	
	protected override FinalizeCloudsCommand OnGetCommandFromThis()
	{
		// Each path must resolve to a CloudWithInputs; MappedArgument links this list to the
		// command's CloudsToFinalize.
		InputValidator.Parse<CloudWithInputs>(() => CloudsToFinalize, out var cloudsToFinalize);
		return new FinalizeCloudsCommand(CurrentFacade, cloudsToFinalize);
	}
}
