/*
 * Builds the area-scan instrument action. A static entry point creates a short-lived builder that
 * holds a units profile and an optional scan profile. The builder puts together an ordered
 * parameter list and wraps it in a ScanArea action. The region collection comes from the ATS600
 * defaults. Its accuracy sub-parameter leads the list, and the collection itself goes last. The
 * max incidence angle and estimated scan time need the scan profile, so they are left out when
 * none is given. Static helpers also build single regions from a Defaults record.
 */
using System.Collections.Generic;
using GARSALIA.Core;

namespace GARSALIA.Instruments;

public class AreaScanActionBuilder
{
	public static readonly UnitsProfile DefaultInstUnits = new UnitsProfile
	(
		UnitOfLength.UnitType.Millimeters,
		UnitOfAngle.UnitType.Degrees,
		UnitOfPressure.UnitType.Pascal,
		UnitOfTemperature.UnitType.Celsius,
		UnitOfTime.UnitType.Seconds
	);

	public static readonly string ActionName = "Area Scan";
	public static readonly string ScanRegionName = "Selected Points";

	/// <summary>
	/// Holds the default, minimum and maximum point-to-point spacing and grow/shrink width, which
	/// CreateNewRegion applies in millimeters; Accuracy is "Fast" unless given.
	/// </summary>
	public record Defaults(double PtToPt, double GrowShrink, double PtToPtMin, double PtToPtMax, double GrowShrinkMin, double GrowShrinkMax, string Accuracy = "Fast");

	public static readonly Defaults ATS600 = new(PtToPt: 20, GrowShrink: 1, PtToPtMin: 0.1, PtToPtMax: 100, GrowShrinkMin: 0.1, GrowShrinkMax: 10);
	/// <summary>
	/// Unlike ATS600, this allows a negative grow/shrink width (down to -2000) and a wider spacing
	/// range; nothing inside this class uses it.
	/// </summary>
	public static readonly Defaults ATS800 = new(PtToPt: 20, GrowShrink: 1, PtToPtMin: 0.01, PtToPtMax: 1000, GrowShrinkMin: -2000, GrowShrinkMax: 2000);

	private readonly UnitsProfile _unitsProfile;
	private readonly IAreaScanProfileAdapter _scanProfile;

	private AreaScanActionBuilder(UnitsProfile unitsProfile, IAreaScanProfileAdapter scanProfile = null)
	{
		_unitsProfile = unitsProfile;
		_scanProfile = scanProfile;
	}

	/// <summary>
	/// The units profile is read only when a scan profile is given, for its angle units, so both
	/// may be null together and the profile-dependent parameters are then skipped.
	/// </summary>
	public static InstrumentAction CreateScanAction(UnitsProfile unitsProfile, IAreaScanProfileAdapter lmfAreaScanProfile)
	{
		var builder = new AreaScanActionBuilder(unitsProfile, lmfAreaScanProfile);
		var parameters = builder.CreateParameters();
		return builder.CreateAction(parameters);
	}

	private InstrumentAction CreateAction(List<IActionParameter> parameters)
	{
		return new InstrumentAction(AcType.ScanArea)
		{
			name = ActionName,
			parameters = parameters
		};
	}

	private List<IActionParameter> CreateParameters()
	{
		// Built first so its accuracy parameter can head the list, while the region collection
		// itself is appended at the end.
		var regions = ScanningParameters.CreateScanRegionsParameters(ATS600);

		var parameters = new List<IActionParameter>();
		parameters.Add(regions.accuracy);
		parameters.Add(ScanningParameters.CreateScanMode());
		// Distances are always created in millimeters, whatever the units profile says.
		parameters.Add(ScanningParameters.CreateMinDistance(UnitOfLength.UnitType.Millimeters));
		parameters.Add(ScanningParameters.CreateMaxDistance(UnitOfLength.UnitType.Millimeters));
		parameters.Add(ScanningParameters.CreateIntensityFilter());
		parameters.Add(ScanningParameters.CreateSignalFilter());
		if (_scanProfile is not null)
		{
			// This is the only read of the units profile, so a non-null scan profile needs a
			// non-null units profile.
			parameters.Add(CreateMaxIncidenceAngle(_scanProfile, _unitsProfile.AngleUnits));
		}
		parameters.Add(ScanningParameters.CreateSendAsCloud());
		parameters.Add(ScanningParameters.CreateNewFeaturePerRegion());
		parameters.Add(ScanningParameters.CreateDefineFromOVCButton());
		parameters.Add(ScanningParameters.CreateSetFromOVCButton());

		parameters.Add(ScanningParameters.CreatePerimetersFromPointsButton());
		parameters.Add(ScanningParameters.CreatePerimetersFromFacesButton());

		if (_scanProfile is not null)
		{
			parameters.Add(ScanningParameters.CreateEstimatedScanTime(_scanProfile));
		}

		parameters.Add(regions);

		return parameters;
	}

	/// <summary>
	/// Returns null for a null profile; otherwise the default, minimum and maximum come from the
	/// profile's FilterThreshold, shown in the given angle units.
	/// </summary>
	public static AngleActionParamRangedDouble CreateMaxIncidenceAngle(IAreaScanProfileAdapter areaScanProfile, UnitOfAngle.UnitType angleUnits)
	{
		if (areaScanProfile is null)
		{
			return null;
		}

		var threshold = areaScanProfile.FilterThreshold;
		return new AngleActionParamRangedDouble("Max Incidence Angle", angleUnits,
			threshold.DefaultValue, threshold.MinValue, threshold.MaxValue);
	}

	public static IScanAreaParameter CreateNewRegion()
	{
		return CreateNewRegion(ATS600);
	}

	/// <summary>
	/// Example with ATS600: a region named "Selected Points" with point-to-point 20 mm (range 0.1
	/// to 100) and grow/shrink 1 mm (range 0.1 to 10), plus a gets-scanned flag.
	/// </summary>
	public static IScanAreaParameter CreateNewRegion(Defaults defaults)
	{
		return new RegionActionParam(ScanRegionName)
		{
			growShrinkWidth = ScanningParameters.CreateGrowShrinkWidth(UnitOfLength.UnitType.Millimeters, defaults.GrowShrink, defaults.GrowShrinkMin, defaults.GrowShrinkMax),
			ptToPt = ScanningParameters.CreatePtToPt(UnitOfLength.UnitType.Millimeters, defaults.PtToPt, defaults.PtToPtMin, defaults.PtToPtMax),
			getsScanned = ScanningParameters.CreateGetsScanned()
		};
	}
}
