/*
 * Base for commands that snapshot CAD models and later roll them back. SaveCADState serializes a
 * model into a memory stream keyed by that model. RestoreCADStateAllModels deserializes every
 * snapshot and swaps the data into the original model objects. It then marks their CAD toys dirty,
 * refreshes graphics, and disposes the streams and temporary models. Both methods log exceptions
 * instead of throwing.
 */
#nullable enable
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;
using System.Linq;
using GARSALIA.CAD;
using System;
using GARSALIA.Logging;
using GARSALIA.Data.Metrology;
using System.IO;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.Helpers;
using GARSALIA.GraphicsPanes;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands;

public abstract class SaveRestoreCADStateBase(IFacade facade) : CommandBase(facade)
{
    #region Member Variables
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("SaveRestoreCADStateBase");
    /// <summary>
    /// Each model has at most one snapshot, which stays here until a restore completes.
    /// </summary>
    protected Dictionary<CADModel, MemoryStream> _savedCadModelState = [];
    #endregion

    #region Methods
    protected void SaveCADState(CADModel cadModel)
    {
        try
        {
            // A model already in the dictionary is skipped, so the first saved state wins over
            // later calls.
            if (cadModel != null && !_savedCadModelState.ContainsKey(cadModel))
            {
                var sw = Stopwatch.StartNew();
                var ms = new MemoryStream();
                BlurSerializer.Serialize(ms, cadModel);
                // The stream is rewound to the start so the later Deserialize call reads the whole
                // snapshot.
                ms.Seek(0, SeekOrigin.Begin);
                _savedCadModelState[cadModel] = ms;
                logger.Trace($"serialized model, {cadModel.FileName} (used {ms.Length} bytes) in {sw.Elapsed.TotalMilliseconds} ms");
            }
        }
        catch (Exception ex)
        {
            logger.Error("exception in SaveCADState(), " + ex.Message);
        }
    }

    protected void RestoreCADStateAllModels()
    {
        try
        {
            Stopwatch sw = Stopwatch.StartNew();
            // Maps each original model to its freshly deserialized copy; it is built completely
            // before anything is swapped.
            Dictionary<CADModel, CADModel> updatedModels = [];

            foreach (KeyValuePair<CADModel, MemoryStream> e in _savedCadModelState)
            {
                var originalModel = e.Key;
                var deserialized = (CADModel?)BlurSerializer.Deserialize(e.Value);

                // One failed deserialization aborts the whole restore before any SwapData runs,
                // leaving every saved stream in place.
                if (deserialized == null)
                {
                    logger.Error("failed to de-serialize saved CAD model");
                    return;
                }

                updatedModels[originalModel] = deserialized;
            }

            logger.Trace($"de-serialized {_savedCadModelState.Count} models in {sw.Elapsed.TotalMilliseconds} ms");

            // Now update models in-place  
            foreach (var pair in updatedModels)
            {
                var originalModel = pair.Key;
                var newModel = pair.Value;
                // Swapping into the original objects keeps existing references, such as a CADToy's
                // Model, pointing at the restored data.
                originalModel.SwapData(newModel);
            }


            // Now update all entity presentations on graphics
            sw = Stopwatch.StartNew();
            List<CadToyViewModel> toyVmsWithChangedCAD = [];

            foreach (var vm in Facade.ViewModelManager.AllToyViewModelsOfType<CadToyViewModel>())
            {
                if (vm.GetToy() is not CADToy cadToy)
                {
                    logger.Warn("CadToyViewModel does not have a valid CADToy");
                    continue;
                }

                if (cadToy.Model is not { } model)
                {
                    logger.Warn("CADToy does not have valid CADModel ref");
                    continue;
                }

                // Only view models whose CADToy uses one of the restored models are collected and
                // marked dirty; all others are left alone.
                if (!updatedModels.TryGetValue(model, out var cadModelOut) || cadModelOut == null)
                    continue;

                toyVmsWithChangedCAD.Add(vm);
                Building.ComputeEngine.MarkDirty(cadToy);
            }

            logger.Trace($"updated {toyVmsWithChangedCAD.Count} VMs with new models in {sw.Elapsed.TotalMilliseconds} ms");
            RequestDirtSweep();

            //  if the cadtoy vms associated with the data from _savedCadModelState that we are going to clear
            //  are in the graphics queue, things go badly. So get them out of there
            _gfxPaneMgr?.RemoveAndUpdateGraphicsForObjects(toyVmsWithChangedCAD);

            //  but this is async, so we need to wait for the remove/update to complete
            _gfxPaneMgr?.WaitForQueueToCatchUp();
            logger.Trace($"submitted {toyVmsWithChangedCAD.Count} VMs to graphics for remove/update");

            // Clean up saved MemoryStreams
            foreach (var pair in _savedCadModelState)
            {
                // Streams are disposed only after the graphics wait, and the dictionary is then
                // replaced with an empty one so later saves start from scratch.
                pair.Value?.Dispose();
            }
            _savedCadModelState = [];

            foreach (var pair in updatedModels)
            {
                var newModel = pair.Value;
                // The deserialized models are disposed after SwapData, while the original model
                // objects stay in use.
                newModel?.Dispose();
            }
        }
        catch (Exception ex)
        {
            logger.Error("exception in RestoreCADState(), " + ex.Message);
        }
    }
    #endregion
}
