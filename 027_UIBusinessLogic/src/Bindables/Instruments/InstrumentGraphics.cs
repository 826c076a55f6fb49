/*
 * Keeps the graphics for one instrument in a graphics pane. CreateInstrumentGraphics swaps out any
 * old pieces, adds one piece per model part, and asks the pane manager to redraw the instrument.
 * UpdateKinematicModel only marks the ChangeListener, which later calls UpdateInstGraphics to
 * redraw. RemoveGraphics and Dispose clear the pane graphics and dispose the pieces.
 */
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using GARSALIA.GraphicsPanes;
using GARSALIA.Instruments;
using GARSALIA.Meshing;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.InstrumentInterfaces;
using UI.Settings;
using GarsaliaLogger = GARSALIA.Logging.ILogIt;
using GarsaliaLog = GARSALIA.Logging.LogItFactory;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class InstrumentGraphics : IInstrumentGraphics, IDisposable
    {
        private static readonly GarsaliaLogger logger = GarsaliaLog.Instance.GetLogger(nameof(InstrumentGraphics));

        private readonly IInstrumentToyViewModel _instrument;
        private readonly ChangeListener _changeListener;
        /// <summary>
        /// Never null, since a null argument becomes an empty list.
        /// </summary>
        private List<NTransform> _baseTransforms;
        private readonly List<IInstrumentToyViewModel> _instList;

        private IGraphicsPaneMgr _gfxPaneMgr => _instrument.Facade.GraphicsPaneMgr;

        public InstrumentModel InstModel { get; private set; }

        public IList<object> InstModelPieces { get; } = new List<object>();

        public InstrumentGraphics(
            IInstrumentToyViewModel inst,
            List<NTransform> xForms,
            InstrumentModel model)
        {
            _instrument = inst;
            _baseTransforms = xForms ?? new List<NTransform>();

            // Null when no model is given.
            ModelKey = model?.ModelId;
            InstModel = model;

            // A single-item list, because the pane manager calls take collections of objects.
            _instList = new List<IInstrumentToyViewModel> { inst };
            _changeListener = new ChangeListener(UpdateInstGraphics);
        }

        private void UpdateInstGraphics()
        {
            // Skips the redraw while the instrument has no facade.
            if (_instrument.Facade == null) { return; }
            _gfxPaneMgr.UpdateGraphicsForObjects(_instList, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
        }

        public string ModelKey { get; private set; }

        /// <summary>
        /// Returns a copy so callers cannot change the stored transforms.
        /// </summary>
        public List<NTransform> ReadonlyBaseTransforms => _baseTransforms.ToList();

        public void RemoveGraphics()
        {
            if (_instrument.Facade != null)
            {
                _gfxPaneMgr.RemoveGraphicsForObjects(_instList);
            }

            // Only pieces that implement IDisposable are disposed; any others, such as mesh data,
            // are just dropped from the list.
            foreach (var inst in InstModelPieces.OfType<IDisposable>())
            {
                inst.Dispose();
            }

            InstModelPieces.Clear();
            InstModel = null;
        }

        public void CreateInstrumentGraphics(InstrumentModel model, IGraphicsPane pane)
        {
            // Clearing first also removes the pane graphics and nulls InstModel before the new
            // model is assigned.
            if (InstModelPieces.Count > 0)
                RemoveGraphics();

            InstModel = model;
            ModelKey = model?.ModelId;
            // One piece per model part, in model order as the translator reads them: an NBX part's
            // meshes, or the scene object loaded from a CAD part's file.
            foreach (var part in model?.Models ?? new List<InstrumentModelData>())
            {
                // Each NBX part adds its meshes, and each CAD part adds a scene object loaded from
                // its file; other part types add nothing.
                if (part is NbxInstrumentModelData nbx)
                    InstModelPieces.Add(nbx.MeshData);
                else if (part is CADInstrumentModelData)
                    InstModelPieces.Add(pane.LoadSceneObjectFromFile(part.ModelFile));
            }

            UpdateInstGraphics();
        }

        public void UpdateKinematicModel()
        {
            // Does not redraw directly; the listener decides when UpdateInstGraphics runs.
            _changeListener.MarkChanged();
        }

        public void Dispose()
        {
            _changeListener.Dispose();
            RemoveGraphics();
        }
    }
}
