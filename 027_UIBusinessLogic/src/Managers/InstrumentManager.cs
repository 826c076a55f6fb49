/*
 * Tracks instrument connections for the UI. A connection count creates and disposes a shared sound
 * manager, and the class owns the instrument camera and a lazily created tooling manager. It holds
 * the primary HUD instrument; changing it flags the live instruments, refreshes tooling and
 * graphics, and publishes an event. Measurement-limit changes, container-content changes and
 * processor refreshes are forwarded to each connected instrument's measurement controller.
 * Instrument models are loaded by reparsing a plugin's LST file and converting its NBX entries to
 * meshes, and disposal disconnects all connected instruments in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.CAD;
using GARSALIA.CloudOperations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.GDT;
using GARSALIA.Instruments;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Logging;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.InstrumentInterfaces;
using UI.Interfaces.Managers;
using UI.Settings;
using UI.Settings.Base;
using GARSALIA.Fitting;
using GARSALIA.Fitting.Geometry;

namespace UI.BusinessLogic.Managers
{
    public class InstrumentManager : ViewModelBase, IInstrumentManager
    {
        /// <summary>
        /// Guards the counter so that the first connection and the last disconnection each create
        /// or dispose the sound manager exactly once when instruments connect on different threads.
        /// </summary>
        private readonly object _connectedInstCountLock = new object();

        private int _connectedInstrumentCount;

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentManager");

        /// <summary>
        /// Handles the sound, caluclating how loud it should be, etc.
        /// </summary>
        public IInstrumentSoundManager SoundManager { get; private set; }


        /// <summary>
        /// Camera control
        /// </summary>
        public IInstrumentCamera InstrumentCamera { get; }


        /// <summary>
        /// Per instrument callback that get fired from the instrument when a new instrument of any type is connected.
        /// Each connected instrument calls this and manages refresh, etc. automatically
        /// </summary>
        public void OnInstrumentWillConnect()
        {
            lock(_connectedInstCountLock)
            {
                // Only the step from zero to one connection creates the sound manager; later
                // connections share it.
                if (++_connectedInstrumentCount == 1)
                    this.SoundManager = new InstrumentSoundManager();
            }
        }

        public void OnInstrumentDidDisconnect()
        {
            lock (_connectedInstCountLock)
            {
                // Returning to zero connections disposes the sound manager and clears it.
                if (--_connectedInstrumentCount == 0)
                {
                    ((IDisposable)SoundManager)?.Dispose();
                    this.SoundManager = null;
                }
            }
        }


        /// <summary>
        /// Immediately updated whenever a new connection comes online
        /// </summary>
        public List<IInstrumentToyViewModel> ConnectedInstruments =>
            this.Facade.ViewModelManager.AllToyViewModelsOfType<IInstrumentToyViewModel>().Where(vm => vm.Connected).ToList();

        /// <summary>Constructor</summary>
        public InstrumentManager(IFacade facade) : base(facade: facade)
        {
            InstrumentCamera = new InstrumentCamera(facade);
            Load();
        }

        private static string ModelingDirectory => InstrumentModelFileParser.ModelingDirectory;

        /// <summary>
        /// Returns null when the plugin is unavailable, it has no LST file name, the file is absent
        /// from the modeling directory, or the instrument's ListFileId is empty or not among the
        /// parsed models. The file is reparsed on every call, and CadGroupToBase is recomputed from
        /// the model's kinematics before return.
        /// </summary>
        public static InstrumentModel GetLocalModelData(PluginAndInst pluginAndInst)
        {
            if (!InstrumentPluginManager.IsAvailable(pluginAndInst))
                return null;
            var fileName = InstrumentPluginManager.GetLstFilename(pluginAndInst.PluginId);
            if (fileName == null)
                return null;

            var info = InstrumentPluginManager.GetInstInfo(pluginAndInst);
            var fullName = Path.Combine(ModelingDirectory, fileName);
            InstrumentModel returnValue = null;
            if (File.Exists(fullName))
            {
                // Reload
                ImportInstrumentModels(fullName);
                if (!string.IsNullOrEmpty(info.ListFileId) &&
                    InstrumentModelFileParser.Model.ContainsKey(info.ListFileId))
                {
                    returnValue = InstrumentModelFileParser.Model[info.ListFileId];

                    // Updates a number of value stored in the model
                    //     currently only model.CadGroupToBase
                    var modelWrapper = new InstrumentModelKinematicWrapper(returnValue);
                    modelWrapper.UpdateModelTransforms();
                    returnValue.CadGroupToBase = new GarsaliaThreadSafeList<NTransform>(modelWrapper.GetCADToBaseTransforms());
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Parses the LST file into the shared model dictionary, then fills mesh data for each NBX
        /// model entry, comparing extensions case-insensitively through ToUpper. An entry whose NBX
        /// import fails gets no new mesh data. Any exception is logged and reported as false.
        /// </summary>
        private static bool ImportInstrumentModels(string path)
        {
            bool success = true;
            try
            {
                // Import LST file
               InstrumentModelFileParser.ImportLstFile(path);

                // Get NBX models listed in LST file, extract created mesh, store in model
                var nbximp = new CADNbxConverter();
               
                foreach (string key in InstrumentModelFileParser.Model.Keys)
                {
                   foreach (var md in InstrumentModelFileParser.Model[key].Models)
                   {
                        var nbxmd = md as NbxInstrumentModelData;
                        if (nbxmd != null)
                        {
                            var ext = Path.GetExtension(md.ModelFile);
                            if (ext != null && ext.ToUpper() == ".NBX")
                            {
                                var fileName = md.ModelFile;

                                if (nbximp.ImportNBXFile(fileName))
                                {
                                    IList<NMesh> meshData = new List<NMesh>();
                                    // One converter serves every file, so each mesh list is
                                    // generated right after its own import.
                                    nbximp.GenerateNMesh(ref meshData);
                                    nbxmd.MeshData = meshData;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error("Import Instrument Model Failure: ", e);
                success = false;
            }

            return success;
        }

        private IInstrumentToyViewModel _hudModel;

        public IInstrumentToyViewModel PrimaryHudModel
        {
            get => _hudModel;
            set
            {
                // Reassigning the same model is a no-op, so no event or graphics update fires.
                if(value == _hudModel)
                    return;

                // The old live instrument's flag is cleared before the new one's is set, so the
                // two are never flagged together.
                if (_hudModel?.LiveInstrument != null)
                    _hudModel.LiveInstrument.PrimaryHudModel = false;
                _hudModel = value;
                if (value?.LiveInstrument != null)
                {
                    value.LiveInstrument.PrimaryHudModel = true;
                    // Tooling is refreshed only when the new model has a live instrument. Setting
                    // null still publishes the event and updates graphics.
                    this.Facade.RequestRefresh(this.ToolingManager);
                }

                this.Facade.EventAggregator.GetEvent<BecomeHudModel>().Publish(value);
                // Every toy view model is passed for a graphics update, not only the two
                // instruments involved.
                this.Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(this.Facade.ViewModelManager.AllToyViewModels);
                RaisePropertyChanged(nameof(PrimaryHudModel));
            }
        }

        private ToolingManager _toolingManager;
        /// <summary>
        /// Created on first access; OnDispose disposes it only if it was created.
        /// </summary>
        public IToolingManager ToolingManager => _toolingManager ?? (_toolingManager = new ToolingManager(this.Facade));


        public void OnMeasurementLimitChanged(IMeasurementTarget tgt)
        {
            foreach (var inst in ConnectedInstruments)
            {
                inst.MeasurementController.OnMeasurementLimitChanged(tgt);
            }
        }


        public void OnContainerContentsChanged()
        {
            foreach (var inst in ConnectedInstruments)
            {
                inst.MeasurementController.OnContainerContentsChanged();
            }
        }


        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            // Make sure all the instruments get priority in updating measurement target - Refreshable instead
            foreach (IInstrumentToyViewModel instrument in ConnectedInstruments)
            {
                // Each connected instrument's measurement target view model is queued for refresh
                // after the manager's own refresh.
                this.Facade.RequestRefresh(instrument.MeasurementController.MeasurementTargetViewModel);
            }
        }

        protected override void OnDispose()
        {
            _toolingManager?.Dispose();
            var tasks = new List<Task>();
            foreach (var connectedInst in ConnectedInstruments)
            {
                // Disconnects run in parallel on the thread pool. WaitAll blocks until all finish
                // and rethrows any failure as an AggregateException before base disposal runs.
                tasks.Add(Task.Run(() => connectedInst.Disconnect()));
            }

            Task.WaitAll(tasks.ToArray());
            base.OnDispose();
        }
    }
}
