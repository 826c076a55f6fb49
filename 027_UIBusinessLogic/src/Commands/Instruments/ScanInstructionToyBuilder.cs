/*
 * Builds a new scan instruction toy with a fresh area region and poly lines, using the default
 * scan parameters for the set's instrument. It adds the toy to the set's scan instructions bucket,
 * named with the localized label followed by " 1". When the set has no instrument, the defaults
 * are looked up with an empty id. It returns the toy, and its cubby through the out parameter.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Instruments;
using UI.Interfaces.Data;
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands.Instruments
{
    public static class ScanInstructionToyBuilder
    {
        public static ScanInstructionToy CreateAndAddToBuilding(MetrologyBuilding building, ScanInstructionSetToy scanInstruction, out Cubby createdCub)
        {
            var (areaDefaults, lineDefaults) = ScanParameterRangeEnforcer.GetDefaults(scanInstruction.Instrument?.InstId ?? "");

            // Create the underlying toy
            var newInstruction = new ScanInstructionToy(
                AreaScanActionBuilder.CreateNewRegion(areaDefaults),
                LineScanActionBuilder.CreateNewPolyLines(lineDefaults)
            );

            // Add it to hierarchy
            createdCub = building.AddToy(
                scanInstruction.GetScanInstructionsBucket(),
                Localization.CommandStrings.Scan_Instruction + " 1",
                newInstruction
            );

            return newInstruction;
        }
    }
}
