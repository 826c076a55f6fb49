/*
 * Turns a scan instruction set into a list of scan instructions, one per scan instruction toy in
 * the set and in the same order. Each entry is made from that toy's active scan settings. It then
 * receives the perimeters of the valid perimeter toys directly under the toy's perimeter bucket:
 * additive perimeters as inclusions and subtractive ones as exclusions.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using UI.BusinessLogic.Base;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using GARSALIA.Logging;

namespace UI.BusinessLogic.Commands.Instruments
{
    public static class ScanInstructionsBuilder
    {
        public static List<IScanInstruction> CreateScanInstructions(ScanInstructionSetToy scanInstructionSet) {
            var scanInstructions = new List<IScanInstruction>();
            
            foreach (var instruction in scanInstructionSet.GetScanInstructions()) {
                var measurementType = instruction.GetActiveScanSettings();
                AddPointSetsToScan(instruction, measurementType, scanInstructions);
            }

            return scanInstructions;
        }

        /// <summary>
        /// An entry is added even when no valid perimeter toy is found, so the output count matches
        /// the number of scan instruction toys.
        /// </summary>
        private static void AddPointSetsToScan(ScanInstructionToy instruction, IScanInstruction scanSettings, List<IScanInstruction> scanInstructions) {
            var newScanInstruction = MakeScanInstruction(scanSettings);

            // Only direct children are visited; nested perimeter toys and those whose Valid flag
            // is false contribute nothing.
            foreach (var child in instruction.GetPerimeterBucket().GetDirectChildToysOfType<PerimeterToy>()) {
                if (!child.Valid) {
                    continue; 
                }
                
                foreach (var perimeter in child.AdditivePerimeters) {
                    SetScanInstructionFromPerimeter(newScanInstruction, perimeter, false);
                }

                foreach (var perimeter in child.SubtractivePerimeters) {
                    SetScanInstructionFromPerimeter(newScanInstruction, perimeter, true);
                }
            }
         
            scanInstructions.Add(newScanInstruction);
        }

        private static IScanInstruction MakeScanInstruction(IScanInstruction scanSettings) {
            // The factory is chosen by the runtime type of the settings, and area settings are
            // tested first.
            return scanSettings switch {
                IScanAreaParameter areaScanSettings => ScanningParameters.CreateAreaScanInstruction(areaScanSettings),
                IScanLinesParameter lineScanSettings => ScanningParameters.CreateLineScanInstruction(lineScanSettings),
                _ => null
            };
        }

        private static void SetScanInstructionFromPerimeter(IScanInstruction scanInstruction, Perimeter perim, bool isSubtractive)
        {
            // The inclusion flag is set only when the object returned for the added perimeter
            // implements IPerimeterParameter.
            if (scanInstruction.AddPerimeterToScan(perim) is IPerimeterParameter perimeterParams)
            {
                perimeterParams.isInclusion = !isSubtractive;
            }
        }
    }
}
