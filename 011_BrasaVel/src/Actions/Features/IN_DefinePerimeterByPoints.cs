/*
 * Deprecated scripting command holding a perimeter name and a list of boundary points. RunTask
 * performs no work and GetCommandFromThis returns null. SetThisFromCommand fills both properties
 * from a dictionary of values keyed by property name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;

namespace BrasaVel.Actions.Features;

/// <summary>
/// Marks exposure to scripting as superseded.
/// </summary>
[Category("Features")]
[DeprecatedAttribute(DeprecationReason.Superseded, "11/26/2024", Type = DeprecationType.ExposureToScripting)]
[ExposeToScripting(Description = "Define points for a perimeter feature.")]
public class IN_DefinePerimeterByPoints : ScriptingCommand, IScriptingCommand
{
    /// <summary>
    /// Starts true and is set false only when SetThisFromCommand receives no values.
    /// </summary>
    public bool CommandResult { get; set; } = true;

    public IN_DefinePerimeterByPoints()
	{ }

	public IN_DefinePerimeterByPoints (string perimeterName, List<IN_NVector> perimeterPts)
	{
		PerimeterName = perimeterName;
		BoundaryPoints = perimeterPts;
	}

	/// <summary>
	/// The name of the perimeter.
	/// </summary>
	[Input("Name of the perimeter feature.")]
	public string? PerimeterName { get; set; }

	/// <summary>
	/// The points the define the perimeter.
	/// </summary>
	[VectorListInput("Points that define perimeter boundary.  Must provide at least 3 points.", VectorType.NVector, order: 1, ExcludeFromValidation = true)]
	public List<IN_NVector>? BoundaryPoints { get; set; }

	/// <summary>
	/// Runs the task.
	/// </summary>
	/// <returns><see cref="Task"/>.</returns>
	protected override async Task RunTask()
	{
	}

	public ICommandBase GetCommandFromThis()
	{
		return null;
	}

	/// <summary>
	/// The command argument is not read; only cmdValues supplies data.
	/// </summary>
	public void SetThisFromCommand(ICommandBase cmd, Dictionary<string, object>? cmdValues = null)
	{
		// Null values set CommandResult to false before throwing, so the failure is recorded as
		// well as raised.
		if (cmdValues is null)
		{
			CommandResult = false;
			throw new ScriptCommandException("Command not initialized with values", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
		}

		// The indexer throws if a key is absent; a value of the wrong type becomes null through
		// the as cast.
		PerimeterName = cmdValues[nameof(PerimeterName)] as string;

		BoundaryPoints = cmdValues[nameof(BoundaryPoints)] as List<IN_NVector>;
	}

	public IScriptingCommand MappedSetCommand { get; set; }

	public bool IgnoreCommand { get; set; }
}
