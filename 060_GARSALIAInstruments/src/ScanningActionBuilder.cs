/*
 * Builds one ScanAreaAndLine action whose parameter list joins the area-scan settings (the regions
 * and their accuracy list) with the line-scan poly-line sets, taking both sets of defaults from
 * the area and line builders. Parameters appear in the order they are added: accuracy, distance
 * limits and filters first, then output flags and buttons, and the two containers last. The two
 * entries that read the scan profile are added only when a profile is given.
 */
using GARSALIA.Core;

namespace GARSALIA.Instruments;

/// <summary>
/// Builds the combined scanning action of instruments that scan areas and lines in one profile
/// (ATS800 defaults).
/// </summary>
public static class ScanningActionBuilder
{
    public static readonly string ActionName = "Scanning";

    public static InstrumentAction CreateScanAction(IAreaScanProfileAdapter scanProfile)
    {
        // The regions parameter is built first so that its accuracy list can head the parameter
        // list; the regions themselves are added near the end.
        var regions = ScanningParameters.CreateScanRegionsParameters(AreaScanActionBuilder.ATS800);
        var parameters = new List<IActionParameter>
        {
            regions.accuracy,
            ScanningParameters.CreateMinDistance(UnitOfLength.UnitType.Millimeters),
            ScanningParameters.CreateMaxDistance(UnitOfLength.UnitType.Millimeters),
            ScanningParameters.CreateIntensityFilter(),
            ScanningParameters.CreateSignalFilter(),
        };
        // With a null profile only the max incidence angle and, further down, the estimated scan
        // time are left out.
        if (scanProfile is not null)
        {
            parameters.Add(AreaScanActionBuilder.CreateMaxIncidenceAngle(scanProfile, AreaScanActionBuilder.DefaultInstUnits.AngleUnits));
        }
        parameters.Add(ScanningParameters.CreateSendAsCloud());
        parameters.Add(ScanningParameters.CreateNewFeaturePerRegion());
        parameters.Add(ScanningParameters.CreateDefineFromOVCButton());
        parameters.Add(ScanningParameters.CreateSetFromOVCButton());
        parameters.Add(ScanningParameters.CreatePerimetersFromPointsButton());
        parameters.Add(ScanningParameters.CreatePerimetersFromFacesButton());
        if (scanProfile is not null)
        {
            parameters.Add(ScanningParameters.CreateEstimatedScanTime(scanProfile));
        }
        parameters.Add(regions);
        parameters.Add(ScanningParameters.CreateScanPolyLinesCollection(LineScanActionBuilder.ATS800));

        // The action is tagged ScanAreaAndLine.
        return new InstrumentAction(AcType.ScanAreaAndLine)
        {
            name = ActionName,
            parameters = parameters
        };
    }
}
