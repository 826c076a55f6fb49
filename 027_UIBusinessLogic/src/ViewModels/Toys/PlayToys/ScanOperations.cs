/*
 * Two scan operations for a live instrument. ScanAreasAndLinesOperation builds a scan action from
 * the instruction set's parameters and the instrument's current CommandSet probing profile,
 * converts its geometry to machine coordinates and units, runs area and line scans as separate
 * passes, and then restores the earlier profile. ScanOvcOperation instead asks the instrument's
 * surface scan capability which scan kinds are enabled and runs the matching named profiles. Both
 * return NothingToDo when there is nothing to scan, and both share the same result messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Injection;
using UI.Interfaces;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Instruments;
using System.Threading;
using GARSALIA.Instruments.Interface;
using UI.BusinessLogic.Bindables.Instruments;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

public class ScanAreasAndLinesOperation : IInstrumentOperation, IInstrumentOperationMessageStrings, IHavePreFlightCheck, ICancelable
{
    /// <summary>
    /// The reciprocal of UnitOfLength's millimeters-to-inches conversion factor. TransformAndScale
    /// multiplies each mapped vector by it.
    /// </summary>
    private static readonly double MillimetersToInch = 1.0 / UnitOfLength.GetConversionFactor(UnitOfLength.UnitType.Millimeters, UnitOfLength.UnitType.Inches);

    private readonly ScanInstructionSetToy _instruction;

    public ScanAreasAndLinesOperation(ScanInstructionSetToy instruction)
    {
        _instruction = instruction;
    }

    /// <summary>
    /// Fails when no acquisition profile has an action type accepted by
    /// InstrumentAction.CanAcTypeMeasurePerimeter. The message is built lazily.
    /// </summary>
    public OperationDriveStatus PreFlightCheck(LiveInstrumentViewModel liveInstVm)
    {
        var driveStatus = new OperationDriveStatus();

        if (CanMeasurePerimeters(liveInstVm) == false)
        {
            driveStatus.AddFailure(
                () => string.Format(PropertyStrings._0__cannot_measure_perimeter_, liveInstVm.InstrumentToy.Name));
        }

        return driveStatus;
    }

    private bool CanMeasurePerimeters(LiveInstrumentViewModel liveInstVm)
    {
        return liveInstVm
            .MyAcqProfiles
            .Select(profile => profile.InstrumentAction.actionType)
            .Any(InstrumentAction.CanAcTypeMeasurePerimeter);
    }

    /// <summary>
    /// Returns NothingToDo when no action can be built, or when the action has neither regions nor
    /// polylines. Returns Failed when either pass reports false, and Success otherwise.
    /// </summary>
    public OperationResult Drive(LiveInstrumentViewModel liveInstVm)
    {
        LiveInstrumentInterface liveInst = liveInstVm.LiveInstrument;
        InstrumentAction scanInst = BuildScanAction(liveInst);
        if (scanInst == null)
            return OperationResult.NothingToDo;

        TransformAndScale(scanInst.parameters, liveInstVm);

        var hasAreas = scanInst.GetParameter<IScanRegionsParameter>()?.regions?.Any() ?? false;
        var hasLines = scanInst.GetParameter<IPolyLinesCollectionParameter>()?.polyLinesCol?.Any() ?? false;

        if (!hasAreas && !hasLines)
            return OperationResult.NothingToDo;

        var currentProfile = liveInst.CurrentProbingProfiles?.GetActionByType(AcType.CommandSet);
        // A copy of the current CommandSet profile is kept so the finally block can put it back
        // even when a scan throws.
        var originalProfile = currentProfile?.MakeCopy();
        // Without a token source, the scan runs with CancellationToken.None.
        var token = CancellationTokenSource?.Token ?? CancellationToken.None;

        var succeeded = true;
        try
        {
            if (hasAreas)
            {
                // Each pass gets its own copy with the other kind of geometry cleared, so the
                // areas pass sends only regions and the lines pass sends only polylines. When both
                // are present, areas run first.
                var areaScanInst = scanInst.MakeCopy();
                areaScanInst.GetParameter<IPolyLinesCollectionParameter>()?.ClearThingsToScan();
                if (liveInst.MeasureScanPerimetersAndWaitForResults(areaScanInst, token) == false)
                    succeeded = false;
            }

            if (hasLines)
            {

                var lineScanInst = scanInst.MakeCopy();
                lineScanInst.GetParameter<IScanRegionsParameter>()?.ClearThingsToScan();

                if (liveInst.MeasureScanPerimetersAndWaitForResults(lineScanInst, token) == false)
                    succeeded = false;
            }
        }
        finally
        {
            if (originalProfile != null)
                liveInst.UpdateProbingProfile(originalProfile);
        }

        if (!succeeded)
            return OperationResult.Failed;
        return OperationResult.Success;
    }

    /// <summary>
    /// Returns null when the instruction set has no scan parameters or the instrument's CommandSet
    /// action is of type Null. Otherwise returns that action copy with every filled parameter set
    /// onto it.
    /// </summary>
    private InstrumentAction BuildScanAction(LiveInstrumentInterface liveInst)
    {
        var parameters = _instruction.ScanParameters;
        if (parameters == null)
            return null;

        // Filling and later transforming go through these MakeCopy results, not the instruction's
        // own parameter objects.
        var scanParameters = parameters.Select(p => p.MakeCopy()).ToList();
        AddToInstructionSets(ScanInstructionsBuilder.CreateScanInstructions(_instruction), scanParameters);

        var scanInst = liveInst.CurrentProbingProfiles.GetActionByType(AcType.CommandSet).MakeCopy();
        if (scanInst.actionType == AcType.Null)
            return null;

        foreach (var param in scanParameters)
            scanInst.SetParameterEqualTo(param);

        return scanInst;
    }

    private static void AddToInstructionSets(List<IScanInstruction> scanInstructions,
        List<IActionParameter> scanParameters)
    {
        // Every instruction set is emptied first, so only the instructions built in this call end
        // up in them.
        scanParameters.OfType<IScanInstructionSet>().ForEach(param => param.ClearThingsToScan());

        IScanInstructionSet instructionSet = null;

        foreach (var scanInst in scanInstructions)
        {
            // Instructions with no points are skipped. Line instructions go into the first
            // polyline collection parameter, and area instructions go into the first regions
            // parameter.
            if (!scanInst.hasPtsToScan)
                continue;
            if (scanInst is IScanLinesParameter)
                instructionSet = scanParameters.OfType<IPolyLinesCollectionParameter>().FirstOrDefault();
            if (scanInst is IScanAreaParameter)
                instructionSet = scanParameters.OfType<IScanRegionsParameter>().FirstOrDefault();

            instructionSet.AddScanInstruction(scanInst);
        }

    }

    /// <summary>
    /// Transformable parameters have each vector mapped from measurement to machine coordinates and
    /// then multiplied by MillimetersToInch. Scalable parameters are then scaled to the
    /// instrument's units.
    /// </summary>
    private static void TransformAndScale(List<IActionParameter> scanParameters, LiveInstrumentViewModel liveInstVm)
    {
        var liveInst = liveInstVm.LiveInstrument;
        foreach (var tp in scanParameters.OfType<ITransformableParameter>())
        {
            tp.TransformAndScale(v => MillimetersToInch * liveInstVm.MapMeasToMach(v));
        }

        foreach (var s in scanParameters.OfType<IScalableParameter>())
        {
            s.Scale(liveInst.InstUnits);
        }
    }

    public string GetResultMessage(OperationResult operationResult, string instrumentName)
    {
        string msg;
        switch (operationResult)
        {
            case OperationResult.Success:
                msg = string.Format(CommandStrings.__0__successfully_scanned_perimeters_, instrumentName);
                break;
            case OperationResult.Failed:
                msg = string.Format(CommandStrings.__0__failed_to_scan_perimeters_, instrumentName);
                break;
            case OperationResult.NothingToDo:
                msg = CommandStrings.Nothing_to_scan_;
                break;
            case OperationResult.Cancelled:
                msg = string.Format(CommandStrings.Canceling__0____, ResultsLabel);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return msg;
    }

    public string ResultsLabel => CommandStrings.Scan_Results;

    /// <summary>
    /// A fresh source is created for each instance, so Drive has a token unless the property is set
    /// to null.
    /// </summary>
    public CancellationTokenSource CancellationTokenSource { get; set; } = new CancellationTokenSource();
}

public class ScanOvcOperation : IInstrumentOperation, IInstrumentOperationMessageStrings, ICancelable
{
    /// <summary>
    /// Returns NothingToDo when the instrument has no surface scan capability or none of the three
    /// scan kinds is enabled.
    /// </summary>
    public OperationResult Drive(LiveInstrumentViewModel liveInstVm)
    {
        LiveInstrumentInterface liveInst = liveInstVm.LiveInstrument;
        var scanCap = liveInst.SurfaceScan;

        if (scanCap is null)
            return OperationResult.NothingToDo;

        var (scanAreas, scanLines, scanFeatures) = scanCap.GetScanState();

        if (!(scanAreas || scanLines || scanFeatures))
            return OperationResult.NothingToDo;

        var token = CancellationTokenSource?.Token ?? CancellationToken.None;

        // The enabled scans run one after another, each waiting before the next: areas, then
        // lines, then features. Success is returned after they have run.
        if (scanAreas)
            liveInst.MeasureSurfaceScanProfileAndWait(AreaScanActionBuilder.ActionName, token);
        if (scanLines)
            liveInst.MeasureSurfaceScanProfileAndWait(LineScanActionBuilder.ActionName, token);
        if (scanFeatures)
            liveInst.MeasureSurfaceScanProfileAndWait(FeatureScanActionBuilder.ActionName, token);

        return OperationResult.Success;
    }

    public string GetResultMessage(OperationResult operationResult, string instrumentName)
    {
        string msg;
        switch (operationResult)
        {
            case OperationResult.Success:
                msg = string.Format(CommandStrings.__0__successfully_scanned_perimeters_, instrumentName);
                break;
            case OperationResult.Failed:
                msg = string.Format(CommandStrings.__0__failed_to_scan_perimeters_, instrumentName);
                break;
            case OperationResult.NothingToDo:
                msg = CommandStrings.Nothing_to_scan_;
                break;
            case OperationResult.Cancelled:
                msg = string.Format(CommandStrings.Canceling__0____, ResultsLabel);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return msg;
    }

    public string ResultsLabel => CommandStrings.Scan_Results;
    public CancellationTokenSource CancellationTokenSource { get; set; } = new CancellationTokenSource();
}
