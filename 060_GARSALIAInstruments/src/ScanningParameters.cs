/*
 * Factory methods for the parameter objects of area, line and combined scanning actions, each
 * giving a display name, default value and range; the action builders place the results into their
 * parameter lists. Choice lists go through CreateStringList, which adds every mode and flags the
 * mode equal to the default as selected, and length values go through CreateLength with the
 * caller's unit type. The region and poly-line container factories seed each container with one
 * template entry. CreateAreaScanInstruction and CreateLineScanInstruction then copy such a
 * template's settings into a new entry with no geometry.
 */
using GARSALIA.Core;

namespace GARSALIA.Instruments;

/// <summary>
/// Builds the parameters of the scanning actions (area, line and combined), each with its name,
/// default and range.
/// </summary>
public static class ScanningParameters
{
    public const string GetsScanned = "Gets Scanned";
    public const string GrowShrinkWidth = "growShrinkWidth";
    public const string SignalFilterName = "Signal_Filter";
    public const string IntensityFilter = "Intensity Filter";
    public const string ScanMode = "Scan Mode";
    public const string SendAsCloud = "Send As Cloud";
    public const string NewFeaturePerRegion = "New Feature Per Region";
    public const string NewFeaturePerPolyLine = "New Feature Per Poly-Line";
    public const string EstimatedScanTime = "Estimated Scan Time";
    public const string ScanRegions = "Scan_Regions";
    public const string ScanPolyLines = "Scan Poly-Lines";

    /// <summary>Fast, Standard or Precise, with the given one selected.</summary>
    public static ActionParamStringList CreateAccuracyOrSpeed(string selected)
    {
        // The accuracy list's modes are added in the order Fast, Standard, Precise, and the mode
        // equal to selected is flagged.
        return CreateStringList(InstStrings.Accuracy, selected, InstStrings.Fast, InstStrings.Standard, InstStrings.Precise);
    }

    public static ActionParamStringList CreateScanMode()
    {
        // Modes are the ScanType names in declaration order, with Area flagged as selected.
        return CreateStringList(ScanMode, nameof(ScanType.Area), Enum.GetNames<ScanType>());
    }

    public static ActionParamStringList CreateSignalFilter()
    {
        // Modes are the SignalFilter names, with Medium flagged as selected.
        return CreateStringList(SignalFilterName, nameof(SignalFilter.Medium), Enum.GetNames<SignalFilter>());
    }

    public static UnitlessParamRangedDouble CreateIntensityFilter()
    {
        return new UnitlessParamRangedDouble(IntensityFilter, 0, 0, 255);
    }

    /// <summary>Nearest distance from the instrument at which points are kept (default 0).</summary>
    public static LengthActionParamRangedDouble CreateMinDistance(UnitOfLength.UnitType units)
    {
        // The numbers are passed through unscaled, so the 80000 upper bound means 80 m only for
        // Millimeters, which is the unit the combined scanning action passes.
        return CreateLength(InstStrings.MinDistance, units, 0, 0, 80000);
    }

    /// <summary>Farthest distance from the instrument at which points are kept (default 80 m).</summary>
    public static LengthActionParamRangedDouble CreateMaxDistance(UnitOfLength.UnitType units)
    {
        // The default equals the upper bound, so by default no far points are cut.
        return CreateLength(InstStrings.MaxDistance, units, 80000, 0, 80000);
    }

    /// <summary>
    /// The point, line and grow/shrink lengths have no fixed defaults; each caller supplies its own
    /// value and range.
    /// </summary>
    public static LengthActionParamRangedDouble CreatePtToPt(UnitOfLength.UnitType units, double value, double min, double max)
    {
        return CreateLength(InstStrings.PointToPoint, units, value, min, max);
    }

    public static LengthActionParamRangedDouble CreateLineToLine(UnitOfLength.UnitType units, double value, double min, double max)
    {
        return CreateLength(InstStrings.LineToLine, units, value, min, max);
    }

    public static LengthActionParamRangedDouble CreateLineWidth(UnitOfLength.UnitType units, double value, double min, double max)
    {
        return CreateLength(InstStrings.LineWidth, units, value, min, max);
    }

    public static LengthActionParamRangedDouble CreateGrowShrinkWidth(UnitOfLength.UnitType units, double value, double min, double max)
    {
        return CreateLength(GrowShrinkWidth, units, value, min, max);
    }

    /// <summary>
    /// Gets Scanned and Send As Cloud default to true; the two new-feature flags default to false.
    /// </summary>
    public static ActionParamBool CreateGetsScanned() => new ActionParamBool(GetsScanned, true);
    public static ActionParamBool CreateSendAsCloud() => new ActionParamBool(SendAsCloud, true);
    public static ActionParamBool CreateNewFeaturePerRegion() => new ActionParamBool(NewFeaturePerRegion, false);
    public static ActionParamBool CreateNewFeaturePerPolyLine() => new ActionParamBool(NewFeaturePerPolyLine, false);

    public static ActionParamButton CreateDefineFromOVCButton() => new ActionParamButton(InstStrings.DefineViewOVC);
    public static ActionParamButton CreateSetFromOVCButton() => new ActionParamButton(InstStrings.SetFromOVC);
    /// <summary>
    /// The points and faces requests return dedicated parameter types rather than plain buttons.
    /// </summary>
    public static RequestScanPointsParam CreatePerimetersFromPointsButton() => new RequestScanPointsParam(InstStrings.PerimetersFromPoints);
    public static RequestScanPerimetersParam CreatePerimetersFromFacesButton() => new RequestScanPerimetersParam(InstStrings.PerimetersFromFaces);
    public static RequestScanPointsParam CreateLinesFromPointsButton() => new RequestScanPointsParam(InstStrings.LinesFromPoints);
    public static RequestScanPerimetersParam CreateLinesFromFacesButton() => new RequestScanPerimetersParam(InstStrings.LinesFromFaces);

    /// <summary>The instrument's estimate of the scan time, shown read-only.</summary>
    public static ActionParamTimeSpan CreateEstimatedScanTime(IEstimateScanTime scanProfile)
    {
        // A non-empty Label from the profile replaces the default display name. scanProfile is
        // dereferenced here, so the combined action builder calls this only when a profile exists.
        return new ActionParamTimeSpan(string.IsNullOrEmpty(scanProfile.Label) ? EstimatedScanTime : scanProfile.Label, scanProfile.EstimatedScanTime) { isReadOnly = true };
    }

    /// <summary>The regions of an area scan, holding one empty region as the settings template.</summary>
    public static ActionParamRegions CreateScanRegionsParameters(AreaScanActionBuilder.Defaults defaults)
    {
        // If defaults.Accuracy is none of Fast, Standard or Precise, no accuracy mode ends up
        // flagged.
        var regions = new ActionParamRegions(ScanRegions) { accuracy = CreateAccuracyOrSpeed(defaults.Accuracy) };
        // The single region added here is the template that CreateAreaScanInstruction later
        // copies.
        regions.AddRegion(AreaScanActionBuilder.CreateNewRegion(defaults));
        return regions;
    }

    /// <summary>The poly-line sets of a line scan, holding one empty set as the settings template.</summary>
    public static ActionParamPolyLinesCollection CreateScanPolyLinesCollection(LineScanActionBuilder.Defaults defaults)
    {
        var collection = new ActionParamPolyLinesCollection(ScanPolyLines) { accuracy = CreateAccuracyOrSpeed(defaults.Accuracy) };
        // Same seeding as the regions: one template poly-line set, holding the line defaults.
        collection.AddPolyLines(LineScanActionBuilder.CreateNewPolyLines(defaults));
        return collection;
    }

    /// <summary>A new, empty area instruction with the settings of the given one.</summary>
    public static IScanAreaParameter CreateAreaScanInstruction(IScanAreaParameter settings)
    {
        // The new region takes the template's name.
        var region = new RegionActionParam(settings.name);
        region.SetEqualTo(settings);
        // Perimeters are cleared after SetEqualTo, so anything that call copied is removed and the
        // new instruction starts with no perimeters.
        region.perims.Clear();
        return region;
    }

    /// <summary>A new, empty line instruction with the settings of the given one.</summary>
    public static IScanLinesParameter CreateLineScanInstruction(IScanLinesParameter settings)
    {
        var lines = new PolyLinesActionParam(settings.name);
        lines.SetEqualTo(settings);
        // As with regions, the lines are cleared after copying the settings, leaving an empty line
        // instruction.
        lines.lines.Clear();
        return lines;
    }

    private static LengthActionParamRangedDouble CreateLength(string name, UnitOfLength.UnitType units, double value, double min, double max)
    {
        return new LengthActionParamRangedDouble(name, units, value, min, max);
    }

    private static ActionParamStringList CreateStringList(string name, string selected, params string[] modes)
    {
        // The list is created with the selected name before any modes are added.
        var list = new ActionParamStringList(name, selected);
        foreach (var mode in modes)
        {
            // A mode is flagged only when it matches selected exactly (ordinal string equality),
            // so a default that differs only in case flags nothing.
            list.AddMode(mode, mode == selected);
        }
        return list;
    }
}
