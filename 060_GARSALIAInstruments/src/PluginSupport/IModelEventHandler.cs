/*
 * A single callback that passes an updated list of transforms for the instrument model.
 */
using GARSALIA.Core;

namespace GARSALIA.Instruments.PluginSupport;

public interface IModelEventHandler
{
    void OnInstrumentModelUpdate(List<NTransform> transforms);
}
