/*
 * Pairs an instrument model with an InstrumentBaseModelTransforms built from it, and forwards the
 * transform update and both transform-list queries to that object.
 */
using GARSALIA.Core;
using System.Collections.Generic;

namespace GARSALIA.Instruments
{
    public class InstrumentModelKinematicWrapper
    {
        public InstrumentModel model;
        public InstrumentBaseModelTransforms modelToBaseTransforms;

        public InstrumentModelKinematicWrapper(InstrumentModel model)
        {
            this.model = model;
            modelToBaseTransforms = new InstrumentBaseModelTransforms(model);
        }

        /// <summary>
        /// Virtual, so a subclass can extend the update; the base version only delegates.
        /// </summary>
        public virtual void UpdateModelTransforms()
        {
            modelToBaseTransforms.UpdateModelTransforms();
        }

        public IList<NTransform> GetLinkTransforms()
        {
            return modelToBaseTransforms.GetLinkTransforms();
        }
        public IList<NTransform> GetCADToBaseTransforms()
        {
            return modelToBaseTransforms.GetCADToBaseTransforms();
        }
    }
}
