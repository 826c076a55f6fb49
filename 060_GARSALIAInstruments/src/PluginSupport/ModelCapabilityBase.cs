/*
 * Abstract contract for building an instrument's kinematic model from a supplied model or from its
 * modeling directory, and for reporting results to a registered handler.
 */
using GARSALIA.Core;

namespace GARSALIA.Instruments.PluginSupport

{
    public abstract class ModelCapabilityBase
    {
        public abstract void RegisterModelEventHandler(IModelEventHandler handler);
        public abstract bool AcceptModelAndBuildKinematics(InstrumentModel model, string modelingDirectory, string instId);
        public abstract bool EstablishInitialAddInTransforms(string modelingDirectory, string instId);
    }
}
