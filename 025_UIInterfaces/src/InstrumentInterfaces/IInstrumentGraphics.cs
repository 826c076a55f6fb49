/*
 * Describes an instrument model's graphics. CreateInstrumentGraphics takes the model and the pane
 * to draw in; the model, its pieces, base transforms and key are read back through the properties.
 */
using GARSALIA.Core;
using GARSALIA.GraphicsPanes;
using GARSALIA.Instruments;

namespace UI.Interfaces.InstrumentInterfaces;

public interface IInstrumentGraphics
{
    InstrumentModel InstModel { get; }
    IList<object> InstModelPieces { get; }
    List<NTransform> ReadonlyBaseTransforms { get; }
    string ModelKey { get; }

    void UpdateKinematicModel(); 
    void RemoveGraphics();
    void CreateInstrumentGraphics(InstrumentModel model, IGraphicsPane pane);
}
