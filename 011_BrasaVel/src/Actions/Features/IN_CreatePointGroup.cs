/*
 * Creates a point group under an optional parent from a list of existing items.
 * OnGetCommandFromThis uses InputValidator to turn the Parent path into a Cubby and the Inputs
 * paths into a Cubby list. It then builds a CreatePointGroupCommand carrying the
 * measurement-target and action-list flags and the name. After the command runs, HarvestResults
 * wraps the first new cubby as the NewPointGroup output.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace BrasaVel.Actions.Features;

[Category("Features")]
[ExposeToScripting(Description = "Creates a point group.")]
public class IN_CreatePointGroup : ScriptingCommandWithFacade<CreatePointGroupCommand>
{
	[Data.Input("The name for the point group.")]		
	public string? Name { get; set; }

	/// <summary>
	/// The "None" default places the group at the root; the parsed Cubby is passed as the command's
	/// parent.
	/// </summary>
	[Data.CubbyInput("Parent path for the new point group. 'None' puts it at the root.", order: 1, defaultValue: "None", MappedArgument = "ParentCubby")]
	[CanBeNullAttribute]
	public string? Parent { get; set; }
	
	[Data.ListInput("Points to add to the point group.", typeof(string), typeof(Cubby), order: 2, defaultValue: "None", MappedArgument = nameof(Inputs))]
	[CanBeNullAttribute]
	public List<string>? Inputs { get; set; }

	/// <summary>
	/// MappedArgument ties this input to the command's SetMeasurementTarget property when scripts
	/// are recorded from commands.
	/// </summary>
	[Data.Input("Set point group as measurement target?", order: 3, defaultValue: "True", MappedArgument = nameof(CreatePointGroupCommand.SetMeasurementTarget))]
	public bool SetAsMeasurementTarget { get; set; } = true;
	
	[Data.Input("Add point group to Action list?", order: 4, defaultValue: "True", MappedArgument = nameof(CreatePointGroupCommand.AddPlayToy))]
	public bool AddActionItem { get; set; } = true;

	public IN_CreatePointGroup() { }

	/// <summary>
	/// The addPlayItem parameter fills AddActionItem, which maps to the command's AddPlayToy.
	/// </summary>
	public IN_CreatePointGroup(string? name = null, 
								string? parent = null, 
								List<string>? inputs = null,
								bool setAsMeasurementTarget = true,
								bool addPlayItem = true)
	{
		Name = name;
		Parent = parent;
		Inputs = inputs;
		SetAsMeasurementTarget = setAsMeasurementTarget;
		AddActionItem = addPlayItem;
	}

	protected override CreatePointGroupCommand OnGetCommandFromThis()
	{
		InputValidator.Parse(() => Parent, out Cubby parentCubby);
		InputValidator.Parse(() => Inputs, out List<Cubby> cubbyList);
		var cmd = new CreatePointGroupCommand(CurrentFacade, parentCubby, cubbyList, SetAsMeasurementTarget, AddActionItem)
		{
			Name = Name
		};
		return cmd;
	}
	protected override void HarvestResults()
	{
		// The created cubby is read only after WaitForChanges returns.
		WaitForChanges();
		// Only the first cubby the command created is wrapped, even if it created more.
		NewPointGroup = _command.FirstNewCubbyCreated.GetToy().Wrap(CurrentFacade);
	}
	
	[Data.Output("New Point Group.")]
	public IN_Data NewPointGroup { get; private set; }

}
