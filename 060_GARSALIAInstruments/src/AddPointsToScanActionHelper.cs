/*
 * Turns user-drawn perimeters into scan instructions and attaches them to an InstrumentAction.
 * Each point is mapped through SetInstScanPointFromSelectedScanPoint with the world-to-instrument
 * transform and a length ratio taken from the instrument's UnitsProfile. AddNewScanInstruction
 * builds one instruction whose kind follows the action's type. AddPerimetersByType puts closed
 * perimeters into one area instruction and open ones into one lines instruction. Both factories
 * copy settings from the action's first existing instruction of that kind and then empty its
 * geometry before points are added.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;

namespace GARSALIA.Instruments;
public static partial class AddPointsToScanActionHelper
{
    public static bool AddNewScanInstruction(InstrumentAction action, List<Perimeter> perimeters, NTransform worldToInstrument, UnitsProfile instrumentUnits)
    {
        // The ratio is the reciprocal of the factor between the instrument's length unit and
        // meters; a factor of 0.5 gives a ratio of 2.
        double conversionRatio = 1 / UnitOfLength.GetConversionFactor(instrumentUnits.LengthUnits, UnitOfLength.UnitType.Meters);

        var scanInstruction = CreateScanInstruction(action);
        // Action types with no matching instruction kind return false and leave the action
        // untouched.
        if (scanInstruction == null)
        {
            return false;
        }

        foreach (var p in perimeters)
        {
            // All of a perimeter's points are converted and appended to the same instruction, so
            // several perimeters end up in one instruction.
            var outPoints = p.Points.ToList().Select(nVec => SetInstScanPointFromSelectedScanPoint(nVec, worldToInstrument, conversionRatio)).ToList();
            scanInstruction.AddPointsToScan(outPoints);
        }
        
        // Only a fully built instruction is attached, after every perimeter has been added.
        action.GetParameter<IScanInstructionSet>().AddScanInstruction(scanInstruction);
        return true;
    }

    public static bool AddPerimetersByType(InstrumentAction action, List<Perimeter> perimeters, NTransform worldToInstrument, UnitsProfile instrumentUnits)
    {
        double conversionRatio = 1 / UnitOfLength.GetConversionFactor(instrumentUnits.LengthUnits, UnitOfLength.UnitType.Meters);
        bool anyAdded = false;
        // Each perimeter falls into exactly one list, by its IsClosed flag.
        List<Perimeter>? closedPerimeters = perimeters.Where(p => p.IsClosed).ToList();
        List<Perimeter>? openPerimeters = perimeters.Where(p => !p.IsClosed).ToList();

        if (closedPerimeters.Any()) 
        {
            // create a new area instruction
            var ar = CreateNewScanAreaInstruction(AreaScanActionBuilder.CreateNewRegion(AreaScanActionBuilder.ATS800), action);
            foreach (var p in closedPerimeters)
            {
                var outPoints = p.Points.ToList().Select(nVec => SetInstScanPointFromSelectedScanPoint(nVec, worldToInstrument, conversionRatio)).ToList();
                ar.AddPointsToScan(outPoints);
            }

            // The null-conditional call skips attaching when the action has no regions parameter.
            action.GetParameter<IScanRegionsParameter>()
                ?.AddScanInstruction(ar);
            anyAdded = true;
        }

        if (openPerimeters.Any())
        {
            // create a new lines instruction
            var ls = CreateNewScanLinesInstruction(LineScanActionBuilder.CreateNewPolyLines(LineScanActionBuilder.ATS800), action);
            foreach (var p in openPerimeters)
            {
                var outPoints = p.Points.ToList().Select(nVec => SetInstScanPointFromSelectedScanPoint(nVec, worldToInstrument, conversionRatio)).ToList();
                ls.AddPointsToScan(outPoints);
            }

            // As with areas, nothing is attached when the action lacks a polylines parameter.
            action.GetParameter<IPolyLinesCollectionParameter>()
                ?.AddScanInstruction(ls);
            anyAdded = true;
        }

        // True when at least one of the two groups was non-empty, so an empty perimeter list gives
        // false.
        return anyAdded;
    }

    private static IScanInstruction? CreateScanInstruction(InstrumentAction action)
    {
        // Masks and scan areas both become area instructions but start from different builders;
        // scan lines become polylines.
        switch (action.actionType)
        {
            case AcType.CreateMask:
                return CreateNewScanAreaInstruction(PatchScanActionBuilder.CreateNewRegion(), action);
            case AcType.CreateScanArea:
                return CreateNewScanAreaInstruction(AreaScanActionBuilder.CreateNewRegion(), action);
            case AcType.CreateScanLines:
                return CreateNewScanLinesInstruction(LineScanActionBuilder.CreateNewPolyLines(), action);
            default:
                return null;

        };
    }

    private static IScanInstruction CreateNewScanLinesInstruction(PolyLinesActionParam newScanInstruction, InstrumentAction action)
    {
        // Copies from the first existing polylines entry only, so a new instruction takes that
        // entry's settings.
        void PullFromExistingSettings()
        {
            // pull current scanLinesParam, and use those settings but with no scanlines
            var polyLinesCollParam = action.GetParameter<IPolyLinesCollectionParameter>();
            var firstScanLinesParam = polyLinesCollParam?.polyLinesCol.FirstOrDefault();
            if (firstScanLinesParam != null)
            {
                newScanInstruction.SetEqualTo(firstScanLinesParam);
                // The copied lines are cleared so the new instruction holds only the points added
                // later; with no existing entry the fresh builder output is kept.
                newScanInstruction.lines.Clear();
            }
        }

        PullFromExistingSettings();

        return newScanInstruction;
    }

    private static IScanInstruction CreateNewScanAreaInstruction(IScanAreaParameter newScanInstruction, InstrumentAction forExistingSettings)
    {
        void PullFromExistingSettings()
        {
            // pull current regions param, and use those settings but with no regions
            var scanRegionsParams = forExistingSettings.GetParameter<IScanRegionsParameter>();
            var firstScanRegionsParams = scanRegionsParams?.regions.FirstOrDefault();
            if (firstScanRegionsParams != null)
            {
                newScanInstruction.SetEqualTo(firstScanRegionsParams);
                // Clearing here drops any perimeters copied from the existing region.
                newScanInstruction.perims.Clear();
            }
        }

        PullFromExistingSettings();
        // Runs whether or not settings were copied, so the returned instruction always starts with
        // no perimeters.
        newScanInstruction.perims.Clear();

        return newScanInstruction;
    }

}
