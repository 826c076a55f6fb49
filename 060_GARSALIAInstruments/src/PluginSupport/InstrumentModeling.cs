/*
 * Builds the kinematic model of an instrument and pushes its CAD-to-base transforms to a
 * registered host handler. Kinematics come either from a supplied InstrumentModel or, if that
 * throws, from the plugin's list file parsed in the modeling directory. Later calls to
 * UpdateAndPushModelTransforms recompute and resend the transforms. Until kinematics exist,
 * GetLinkTransforms returns an empty list and nothing is pushed.
 */
using GARSALIA.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.Instruments.PluginSupport
{
    public sealed class InstrumentModeling : ModelCapabilityBase
    {
        private readonly string _lstModelFilename;
        private InstrumentModelKinematicWrapper _modelKinematics;
        /// <summary>
        /// May stay null, in which case OnInstrumentModelUpdate drops every update.
        /// </summary>
        private IModelEventHandler _hostModelingEventHandler;

        public InstrumentModeling(string lstFilename)
        {
            _lstModelFilename = lstFilename;
            _modelKinematics = null;
        }
        public override void RegisterModelEventHandler(IModelEventHandler handler)
        {
            _hostModelingEventHandler = handler;
        }
        private void OnInstrumentModelUpdate(List<NTransform> transforms)
        {
            if (_hostModelingEventHandler is null)
            {
                return;
            }
            _hostModelingEventHandler.OnInstrumentModelUpdate(transforms);
        }
        public IList<NTransform> GetLinkTransforms()
        {
            if (_modelKinematics is not null)
            {
                return _modelKinematics.GetLinkTransforms();
            }
            return new List<NTransform>();
        }
        private void UpdateModelTransforms()
        {
            _modelKinematics?.UpdateModelTransforms();
        }
        public void UpdateAndPushModelTransforms()
        {
            UpdateModelTransforms();
            // Nothing is pushed until kinematics have been built.
            if (_modelKinematics is null)
            {
                return;
            }
            // ToList gives the host a new list rather than the wrapper's own enumerable.
            OnInstrumentModelUpdate(_modelKinematics.GetCADToBaseTransforms().ToList());
        }
        public override bool AcceptModelAndBuildKinematics(InstrumentModel model, string modelingDirectory, string instId)
        {
            try
            {
                _modelKinematics = new InstrumentModelKinematicWrapper(model);
                _modelKinematics.UpdateModelTransforms();
                if (model is not null)
                {
                    // The model's CadGroupToBase is replaced with a thread-safe list built from
                    // the computed transforms, and the handler below receives a new List built
                    // from that.
                    model.CadGroupToBase = new GarsaliaThreadSafeList<NTransform>(_modelKinematics.GetCADToBaseTransforms());
                }

                OnInstrumentModelUpdate(model is not null ? new List<NTransform>(model.CadGroupToBase) : null!);
                return true;
            }
            catch (Exception)
            {
                // Any exception while building from the given model falls back to the list file.
                // The fallback's result is discarded, and false is returned either way.
                _ = EstablishInitialAddInTransforms(modelingDirectory, instId);
                return false;
            }
        }
        public override bool EstablishInitialAddInTransforms(string modelingDirectory, string instId)
        {
            bool importSuccessful = false;
            // The path is joined with a backslash; for example, directory "Models" and file
            // "inst.lst" give "Models\inst.lst". Nothing is built or pushed if the import fails.
            if (InstrumentModelFileParser.ImportLstFile(modelingDirectory + "\\" + _lstModelFilename))
            {
                InstrumentModel model = null;
                // With a null or empty instId, the first parsed model is taken; otherwise, the
                // model stored under instId is used.
                if (string.IsNullOrEmpty(instId))
                {
                    model = InstrumentModelFileParser.Model.First().Value;
                }
                else
                {
                    model = InstrumentModelFileParser.Model[instId];
                }
                _modelKinematics = new InstrumentModelKinematicWrapper(model);
                _modelKinematics.UpdateModelTransforms();
                OnInstrumentModelUpdate(_modelKinematics.GetCADToBaseTransforms().ToList());
                importSuccessful = true;
            }
            return importSuccessful;
        }
    }
}
