/*
 * A selection marker that carries information on a selected CAD model component.
 */
using GARSALIA.GraphicsPanes;

namespace UI.Interfaces.Data;

public interface ICadComponentSelection : ISupportMarkers
{
    SelectedObCADModelInfo ComponentInfo { get; set; }
}
