/*
 * Picks the scan operation for a scan instruction set. Instruments whose id contains "ATS800" get
 * a ScanAreasAndLinesOperation and all others get a ScanPointsOperation, returned together with
 * the instrument.
 */
using System;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands.Instruments;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

public class ScanInstrumentOperationBuilder: IInstrumentOperationBuilder<ScanInstructionSetToy,IInstrumentOperation>
{
    public (Instrument Instrument, IInstrumentOperation InstrumentOperation) Build(ScanInstructionSetToy obj)
    {
        if(IsAreaAndLineScanInstrument(obj))
            return (obj.Instrument, new ScanAreasAndLinesOperation(obj));
        else
            return (obj.Instrument, new ScanPointsOperation(obj));
    }

    private static bool IsAreaAndLineScanInstrument(ScanInstructionSetToy obj)
    {
        // A null instrument or id yields false, so the points operation is chosen.
        return obj.Instrument?.InstId?.Contains("ATS800") ?? false;
    }
}
