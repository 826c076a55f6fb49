/*
 * Extracts geometry features from cloud selections. Two static tables drive the choices script
 * editors see. The first maps each ExtractionMode to a display label, and the second maps that
 * label to a tooltip resource. Helper chains them to offer each mode with its label, a translated
 * description and the enum as source. OnGetCommandFromThis parses the mode and selections into an
 * ExtractGeometryFromCloudCommand. HarvestResults wraps each new cubby and adds the geometry
 * constructions to ExtractionResults.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using static UI.BusinessLogic.Commands.ExtractGeometryFromCloudCommand;
using UI.Localization;
using ExtractionMode = UI.BusinessLogic.Commands.ExtractGeometryFromCloudCommand.ExtractionMode;

namespace BrasaVel.Actions.Features;

[Category("Features")]
[ExposeToScripting(Description = "Extracts a feature from a cloud.")]
public class IN_ExtractFeatureFromCloud : ScriptingCommandWithFacade<ExtractGeometryFromCloudCommand>
{
	/// <summary>
	/// Nine modes; each label must equal a key in TranslatedExtractionModes, since descriptions are
	/// looked up by label.
	/// </summary>
	private static readonly Dictionary<ExtractionMode, string> ExtractionModes = new()
	{
		{ ExtractGeometryFromCloudCommand.ExtractionMode.CircleFromPlane, "Single Circle From Plane" },
		{ ExtractGeometryFromCloudCommand.ExtractionMode.CircleFromCylinder, "Single Circle From Cylinder" },
		{ ExtractGeometryFromCloudCommand.ExtractionMode.CirclesFromPlane, "Multiple Circles From Plane" },
		{ ExtractGeometryFromCloudCommand.ExtractionMode.Plane, "Single Plane" },
		{ ExtractGeometryFromCloudCommand.ExtractionMode.Cylinder, "Single Cylinder" },
		{ ExtractGeometryFromCloudCommand.ExtractionMode.RoundSlotFromPlane, "Single Round Slot From Plane" },
		{ ExtractGeometryFromCloudCommand.ExtractionMode.SquareSlotFromPlane, "Single Square Slot From Plane" },
		{ ExtractGeometryFromCloudCommand.ExtractionMode.PointFeatureFromCloud, "Point Feature" },
		{ ExtractGeometryFromCloudCommand.ExtractionMode.Sphere, "Sphere" },
	};

	/// <summary>
	/// Keys are the display labels from ExtractionModes, not enum names.
	/// </summary>
	private static readonly Dictionary<string, string> TranslatedExtractionModes = new()
	{
		{ "Single Circle From Plane", TooltipStrings.ExtractCircleFromPlaneTooltip },
		{ "Single Circle From Cylinder", TooltipStrings.ExtractCircleFromCylinderTooltip },
		{ "Multiple Circles From Plane", TooltipStrings.ExtractCirclesFromPlaneTooltip },
		{ "Single Plane", TooltipStrings.ExtractPlaneTooltip },
		{ "Single Cylinder", TooltipStrings.ExtractCloudCylinderTooltip },
		{ "Single Round Slot From Plane", TooltipStrings.ExtractRoundSlotFromCloudTooltip },
		{ "Single Square Slot From Plane", TooltipStrings.ExtractSquareSlotFromCloudTooltip },
		{ "Point Feature", TooltipStrings.ExtractPointFromCloudTooltip },
		{ "Sphere", TooltipStrings.ExtractSphereTooltip },
	};

	public IN_ExtractFeatureFromCloud() { }

	public IN_ExtractFeatureFromCloud(string extractionMode, List<IN_CloudSelection> cloudSelections)
	{
		ExtractionMode = extractionMode;
		CloudSelections = cloudSelections;
	}

	[Output("Cloud extraction results")]
	public List<IN_Feature> ExtractionResults { get; private set; } = [];

	[Data.EnumInput("Type of extraction (e.g., Circle From Plane)", typeof(ExtractionMode), order: 0, MappedArgument = "Mode")]
	public string ExtractionMode { get; set; }
	
	[Data.CloudSelectionListInput("Selection details on cloud", order: 1, MappedArgument = nameof(CloudSelections))]
	public List<IN_CloudSelection> CloudSelections { get; set; }
	
	protected override ExtractGeometryFromCloudCommand OnGetCommandFromThis()
	{
		// The mode text is checked against the ExtractionMode enum and cast back to it below.
		InputValidator.Parse<ExtractionMode>(() => ExtractionMode, out var extractionMode);
		InputValidator.Parse(() => CloudSelections, out List<CloudSelection> cloudSelections);
		return new ExtractGeometryFromCloudCommand(CurrentFacade, cloudSelections, (ExtractionMode)extractionMode, true);
	}
	protected override void HarvestResults()
	{
		if (_command == null)
		{
			return;
		}
		// Every cubby the command created is visited; one extraction can yield several features,
		// for example multiple circles from a plane.
		var newCubbies = _command.NewCubbiesCreated;
		var domain = _command.Facade;
		foreach (var createdCubby in newCubbies)
		{
			// Waits for each toy to be wrapped before its type is checked.
			var toy = createdCubby.GetToy().WaitForToyToBeWrapped(domain);
			// New cubbies that are not geometry constructions are skipped and never reach
			// ExtractionResults.
			if (toy is GeometryConstructionToyViewModel { } geometryConstruction)
			{
				var wrappedGeometry = new IN_Feature(geometryConstruction);
				ExtractionResults.Add(wrappedGeometry);
			}
		}
	}

	[AutoComplete]
	public new static AutoCompleteItems? Helper(IFacade f, string propertyName)
	{
		if (propertyName == nameof(ExtractionMode))
		{
			AutoCompleteItem item = new(typeof(string));
			// Value is the display label, Description the translated tooltip text, Source the enum
			// member.
			item.AddRange(ExtractionModes.Select(kvp => new ValueDetail { Value = kvp.Value, Description = GetTranslatedDescription(kvp.Value), Source = kvp.Key }));
			return [item];
		}
		return null;
	}

	internal static string GetTranslatedDescription(string key)
	{
		TranslatedExtractionModes.TryGetValue(key, out var tooltip);
		// Only the text before the first '|' is kept, so a translated tooltip "A|B" yields "A".
		return tooltip.Translate(CultureInfo.CurrentCulture).Split('|')[0];
	}
}
