/*
 * Extracts a new construction from CAD selections. Its inputs are the selections, an extraction
 * mode given as text, an optional name and parent, a reference location, an insert index and
 * projection flags. OnGetCommandFromThis uses InputValidator to parse each input into its model
 * type, including the mode into the CadExtractionMode enum, and passes them to
 * CreateConstructionFromPhysicalToyExtractCommand. HarvestResults waits for changes, then waits
 * for the new construction to be wrapped as a view model, and exposes it as NewConstruction.
 * AutoCompleteSource gives script editors the enum type behind ExtractionMode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;

namespace BrasaVel.Actions.Features;

[Category("Features")]
[ExposeToScripting(Description = "Extracts a feature from CAD.")]
public class IN_ExtractFeatureFromCAD : ScriptingCommandWithFacade<CreateConstructionFromPhysicalToyExtractCommand>
{
	/// <summary>
	/// -1 is the default index and is passed unchanged to the command's index argument.
	/// </summary>
	[Data.Input("Specific index where extracted feature should be added.", order: 8, defaultValue: "-1")]
	public int Index { get; set; } = -1;

	public IN_ExtractFeatureFromCAD() { }
	/// <summary>
	/// Parameter order differs from the input order attributes: index comes last here but has order
	/// 8.
	/// </summary>
	public IN_ExtractFeatureFromCAD(List<IN_CADSelectionDetails> extractionDetails, 
									string extractionMode, 
									string? name = null,
									string? parent = null,
									bool projectTocloud = false,
									bool createMarker = false,
									bool useProjPlane = true, 
									string? referenceLocation = null,
									int index = -1)
	{
		Selection = extractionDetails;
		ExtractionMode = extractionMode;
		Name = name;
		Parent = parent;
		ProjectToCloud = projectTocloud;
		CreateMarker = createMarker;
		UseProjectionPlane = useProjPlane;
		ReferenceLocation = referenceLocation;
		Index = index;
	}
	
	[CADSelectionListInput("The details for the selection in CAD", "ExtractMode", order: 0, MappedArgument = nameof(CreateConstructionFromPhysicalToyExtractCommand.CadSelections))]
	public List<IN_CADSelectionDetails> Selection { get; set; }
	
	[Data.EnumInput("Cad extraction mode", typeof(CadExtractionMode), order: 1, MappedArgument = nameof(CreateConstructionFromPhysicalToyExtractCommand.ExtractMode))]
	public string ExtractionMode { get; set; }

	[Data.Input("Provide a custom name for the extracted feature, if desired.", order: 2, MappedArgument = nameof(CreateConstructionFromPhysicalToyExtractCommand.CustomName))]
	public string? Name { get; set; }
	
	[Data.CubbyInput("The parent for this feature. 'None' will create the feature at the root of the tree.", order: 3, defaultValue: "None", MappedArgument = nameof(CreateConstructionFromPhysicalToyExtractCommand.ParentCubby))]
	[CanBeNullAttribute]
	public string? Parent { get; set; }

	/// <summary>
	/// Has no MappedArgument; its value reaches the command through the projectToCloud argument.
	/// </summary>
	[Data.Input("Project new feature to a cloud?", order: 4, defaultValue: "False")]
	public bool ProjectToCloud { get; set; }

	[Data.Input("Create Cad marker.", 5, false, "False", null, -1, false, "", true)]
	[DeprecatedAttributeInConstructor(DeprecationReason.Superseded, "02/14/2024", Type = DeprecationType.ParameterSource)]
	public bool CreateMarker { get; set; }

	[Data.Input("Use a projection plane for the new feature.", order: 6, defaultValue: "True", MappedArgument = nameof(CreateConstructionFromPhysicalToyExtractCommand.UseProjPlane))]
	public bool UseProjectionPlane { get; set; } = true;
	
	/// <summary>
	/// Parsed into a Cubby that becomes the command's refParentCubby.
	/// </summary>
	[CubbyInput("Copies the feature to another location. Default is 'None'.", "Reference location \"{0}\" does not exist.", order: 7, defaultValue: "", MappedArgument = nameof(CreateConstructionFromPhysicalToyExtractCommand.ReferenceParentCubby))]
	[CanBeNullAttribute]
	public string? ReferenceLocation { get; set; }

	[Output("Newly created construction")]
	public IN_Feature NewConstruction { get; private set; }

	protected override CreateConstructionFromPhysicalToyExtractCommand OnGetCommandFromThis()
	{
		InputValidator.Parse(() => Selection, out List<ICadComponentSelection> cadSelections);
		InputValidator.Parse(() => Parent, out Cubby parentCubby);
		InputValidator.Parse(() => ReferenceLocation, out Cubby referenceParentCubby);
		// The text is checked against CadExtractionMode; Parse yields a plain Enum, which is cast
		// back when the command is built.
		InputValidator.Parse<CadExtractionMode>(() => ExtractionMode, out Enum extractionMode);
		return new CreateConstructionFromPhysicalToyExtractCommand(CurrentFacade, cadSelections, parentCubby, (CadExtractionMode)extractionMode,
																	Name, refParentCubby: referenceParentCubby, index: Index, 
																	projectToCloud: ProjectToCloud, useProjPlane: UseProjectionPlane);
	}
	protected override void HarvestResults()
	{
		// With no command built, no output is set and NewConstruction keeps its default.
		if (_command == null)
		{
			return;
		}
		WaitForChanges();
		// Blocks until the view model manager has wrapped the command's new construction.
		var wrapped = _command.Facade.ViewModelManager.WaitForToyToBeWrapped(_command.NewConstruction);
		// Any wrapper other than a geometry construction view model is reported as a failed
		// creation.
		if (wrapped is not GeometryConstructionToyViewModel construction)
		{
			throw new ScriptCommandException("New construction not successfully created", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
		}
		NewConstruction = new IN_Feature(construction);
	}
	
	/// <summary>
	/// Returns the enum type only for ExtractionMode; every other property gets (null, null).
	/// </summary>
	[AutoCompleteEnum]
	public static (Type?, List<string>?) AutoCompleteSource(IFacade f, string propertyName)
	{
		if (propertyName == nameof(ExtractionMode))
		{
			return (typeof(CadExtractionMode), null);
		}
		return (null, null);
	}
}
