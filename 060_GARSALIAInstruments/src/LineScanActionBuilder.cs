/*
 * Builds the line-scan instrument action. A static entry point creates a builder holding an
 * optional scan-time profile. It assembles an ordered list of distance, filter, output and button
 * parameters. The list ends with a polyline collection built from the ATS600 defaults and is
 * wrapped in a ScanLine action. The estimated scan time is added only when a profile is present.
 * CreateNewPolyLines makes one polyline entry from a Defaults record.
 */
using System.Collections.Generic;
using GARSALIA.Core;

namespace GARSALIA.Instruments;

public class LineScanActionBuilder
{
	public static readonly string ActionName = "Line Scan";
	public static readonly string ScanRegionName = "Selected LPoints";

	/// <summary>
	/// Holds the default, minimum and maximum point spacing, line spacing and line width, which
	/// CreateNewPolyLines applies in millimeters.
	/// </summary>
	public record Defaults(double PtToPt, double LineToLine, double LineWidth, double PtToPtMin, double PtToPtMax, double LineToLineMin, double LineToLineMax, double LineWidthMin, double LineWidthMax, string Accuracy = "Fast");

	public static readonly Defaults ATS600 = new(PtToPt: 20, LineToLine: 20, LineWidth: 40, PtToPtMin: 0.1, PtToPtMax: 1000, LineToLineMin: 0.1, LineToLineMax: 1000, LineWidthMin: 0.1, LineWidthMax: 1000);
	/// <summary>
	/// Much finer than ATS600 (0.4 mm points, 2 mm lines) and uses "Standard" accuracy; nothing
	/// inside this class uses it.
	/// </summary>
	public static readonly Defaults ATS800 = new(PtToPt: 0.4, LineToLine: 2, LineWidth: 10, PtToPtMin: 0.01, PtToPtMax: 1000, LineToLineMin: 0.01, LineToLineMax: 1000, LineWidthMin: 0.5, LineWidthMax: 1000, Accuracy: "Standard");

	private readonly IEstimateScanTime _lmfScanProfile;

	private LineScanActionBuilder(IEstimateScanTime lmfScanProfile = null)
	{
		_lmfScanProfile = lmfScanProfile;
	}

	/// <summary>
	/// A null profile is allowed and only leaves out the estimated scan time.
	/// </summary>
	public static InstrumentAction CreateScanAction(IEstimateScanTime lmfScanProfile)
	{
		var builder = new LineScanActionBuilder(lmfScanProfile);
		var parameters = builder.CreateParameters();
		return builder.CreateAction(parameters);
	}

	private InstrumentAction CreateAction(List<IActionParameter> parameters)
	{
		return new InstrumentAction(AcType.ScanLine)
		{
			name = ActionName,
			parameters = parameters
		};
	}

	private List<IActionParameter> CreateParameters()
	{
		var parameters = new List<IActionParameter>();
		// Unlike the area scan, this list has no accuracy or scan mode entries at its head.
		parameters.Add(ScanningParameters.CreateMinDistance(UnitOfLength.UnitType.Millimeters));
		parameters.Add(ScanningParameters.CreateMaxDistance(UnitOfLength.UnitType.Millimeters));
		parameters.Add(ScanningParameters.CreateIntensityFilter());
		parameters.Add(ScanningParameters.CreateSignalFilter());
		parameters.Add(ScanningParameters.CreateSendAsCloud());
		parameters.Add(ScanningParameters.CreateNewFeaturePerPolyLine());
		parameters.Add(ScanningParameters.CreateDefineFromOVCButton());
		parameters.Add(ScanningParameters.CreateSetFromOVCButton());

		parameters.Add(ScanningParameters.CreateLinesFromPointsButton());
		parameters.Add(ScanningParameters.CreateLinesFromFacesButton());

		if (_lmfScanProfile is not null)
		{
			parameters.Add(ScanningParameters.CreateEstimatedScanTime(_lmfScanProfile));
		}

		// The polyline collection always goes last, after the optional scan-time entry.
		parameters.Add(ScanningParameters.CreateScanPolyLinesCollection(ATS600));

		return parameters;
	}

	public static PolyLinesActionParam CreateNewPolyLines()
	{
		return CreateNewPolyLines(ATS600);
	}

	public static PolyLinesActionParam CreateNewPolyLines(Defaults defaults)
	{
		// Entries get an empty name, unlike named area regions. Example with ATS600: point spacing
		// 20, line spacing 20 and width 40 mm, each limited to 0.1 to 1000.
		return new PolyLinesActionParam("")
		{
			ptToPt = ScanningParameters.CreatePtToPt(UnitOfLength.UnitType.Millimeters, defaults.PtToPt, defaults.PtToPtMin, defaults.PtToPtMax),
			lineToLine = ScanningParameters.CreateLineToLine(UnitOfLength.UnitType.Millimeters, defaults.LineToLine, defaults.LineToLineMin, defaults.LineToLineMax),
			lineWidth = ScanningParameters.CreateLineWidth(UnitOfLength.UnitType.Millimeters, defaults.LineWidth, defaults.LineWidthMin, defaults.LineWidthMax),
			getsScanned = ScanningParameters.CreateGetsScanned()
		};
	}
}
