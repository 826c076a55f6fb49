/*
 * Lets stored instrument view models be read back: the serializer constructor consumes their data,
 * while writing one throws InvalidOperationException.
 */
using System;
using GARSALIA.Core;
using Instrument = GARSALIA.Data.Metrology.Instrument;

#nullable enable

namespace UI.BusinessLogic.ViewModels.Toys;

[Blur("InstrumentToyViewModelBase", 0), Obsolete]
public class InstrumentToyViewModelBase : ToyViewModel<Instrument>
{
    public override string IconResource { get; }

    public override void Serialize(BlurSerializer s) => throw new InvalidOperationException();

    protected InstrumentToyViewModelBase(BlurSerializer s) : base(s)
    {
        // The stored boolean is read only to consume it; its value is discarded.
        _ = s.ReadBool();
    }
}
