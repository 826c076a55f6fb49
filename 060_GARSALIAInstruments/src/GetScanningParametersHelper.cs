/*
 * Produces a flat list of scanning parameters for each instrument family. It builds full actions
 * with no profiles, so profile-dependent parameters are absent. Request parameters and buttons are
 * then dropped. For ATS600 the area and line scan lists are merged by name; for ATS800 one
 * scanning action is filtered.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;

namespace GARSALIA.Instruments;

public static class GetScanningParametersHelper
{
	public static List<IActionParameter> GetScanningParametersATS600()
	{
		var areaScanAction = AreaScanActionBuilder.CreateScanAction(null, null);
		var lineScanAction = LineScanActionBuilder.CreateScanAction(null);
		// Only entries of type InstrumentActionParameter take part; any others are dropped before
		// merging.
		return MergeParameters(areaScanAction.parameters.OfType<InstrumentActionParameter>(), lineScanAction.parameters.OfType<InstrumentActionParameter>());
	}

	public static List<IActionParameter> GetScanningParametersATS800()
	{
		var scanningAction = ScanningActionBuilder.CreateScanAction(null);
		return FilterParameters(scanningAction.parameters.OfType<InstrumentActionParameter>());
	}

	private static List<IActionParameter> FilterParameters(IEnumerable<InstrumentActionParameter> parameters)
	{
		return new List<IActionParameter>(parameters.Where(param => param is not RequestParam && param is not ActionParamButton));
	}

	private static List<IActionParameter> MergeParameters(IEnumerable<InstrumentActionParameter> areaParameters, IEnumerable<InstrumentActionParameter> lineParameters)
	{
		var mergedParameters = areaParameters.ToList();
		foreach (var lineParam in lineParameters)
		{
			// Matching is by name and is checked against the growing merged list, so a name shared
			// with the area scan, such as max distance, keeps the area version and appears once.
			if (!mergedParameters.Contains(lineParam, InstrumentActionParameter.NameComparer))
			{
				mergedParameters.Add(lineParam);
			}
		}
		// Filtering runs after the merge, so buttons also count toward name matching.
		return new List<IActionParameter>(mergedParameters.Where(param => param is not RequestParam && param is not ActionParamButton));
	}
}
