/*
 * Pairs an automatic measurement point group with the instrument it uses and a new
 * AutoMeasureOperation for it, and throws InvalidOperationException when the group has no
 * instrument.
 */
using System;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    public class AutoMeasureOperationBuilder : IInstrumentOperationBuilder<AutoMeasurePoints, AutoMeasureOperation>
    {
        public (Instrument Instrument, AutoMeasureOperation InstrumentOperation) Build(AutoMeasurePoints obj)
        {
            var instrument = obj.GetInstrument();
            if (instrument == null)
            {
                throw new InvalidOperationException();
            }
            var operation = new AutoMeasureOperation(obj);
            return (instrument, operation);
        }
    }
}
