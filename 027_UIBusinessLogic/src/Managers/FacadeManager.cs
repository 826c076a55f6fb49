/*
 * Owns the one active facade, held in a static field, and moves project files to and from it.
 * Opening loads a file into a separate facade, checks its header version against the running app,
 * deserializes it, and only on success swaps it in. A swap first tears down the old facade, then
 * registers the new one in the DryIoc container and workspace manager. Merging loads a file the
 * same way, folds it into the active facade and disposes the loaded one. Saving writes a small
 * binary header before the serialized facade. Startup must run first: it builds the auto-saver and
 * the first empty facade.
 */
using DryIoc;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using System;
using System.Composition;
using System.IO;
using System.Reflection;
using System.Runtime;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading.Tasks;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Managers;
using UI.Injection;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Managers
{	
	[Export(typeof(IFacadeManager))]
	[Shared]
	public sealed class FacadeManager  : GarsaliaLightVmBase, IFacadeManager
	{
		#region Data Members

        /// <summary>
        /// Static, so every instance shares it; the auto-saver delegate and MergeFile read the
        /// current value through it.
        /// </summary>
        private static IFacade _activeFacade;
        /// <summary>
        /// Created only outside unit tests, which is why each use is null-conditional.
        /// </summary>
        private FacadeAutoSaver _facadeAutoSaver;

        private static readonly GarsaliaThreadSafeDictionary<Building, IFacade> _facadeLookup = new GarsaliaThreadSafeDictionary<Building, IFacade>();

        /// <summary>
        /// Written as a ushort right after the file header in Save.
        /// </summary>
        private const ushort FileSchema = 0x0000;
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("FacadeManager");
        #endregion

        #region Construction

        [ImportingConstructor]
        public FacadeManager()
        {
		}
        #endregion

        #region Properties
        #endregion

        #region Base
                
        /// <summary>
        /// The auto-saver gets a delegate, not a facade, so it always reads whichever facade is
        /// active at the moment it runs.
        /// </summary>
        private async Task Initialize()
        {
            if(!Globals.InUnitTest)
            {
                _facadeAutoSaver = new FacadeAutoSaver(() => _activeFacade);
            }
        }

		#endregion

		#region Commands

        /// <summary>
        /// Overloaded, does not call from the UI thread.
        /// </summary>
        /// <param name="filePath">Path to load.</param>
        /// <returns>Task.</returns>
        public Task<LoadFileResult> OpenFile(string filePath, IProgressDialogStatusUpdater statusUpdater = null)
        {
            // Runs on the thread pool: a load result other than Success is returned without
            // touching the active facade. Exceptions are logged and rethrown, so the returned task
            // faults.
            return Task.Run(async () =>
                                  {
                                      LoadFileResult result;
                                      try
                                      {
                                          result = await LoadFile(filePath, statusUpdater);
                                          if (result.Result != LoadFileDescription.Success)
                                          {
                                              return result;
                                          }

                                          await ActivateFacade(result.LoadedFacade);
                                      }
                                      catch (Exception ex)
                                      {
                                          logger.Debug("Caught exception " + ex.Message + " in FacadeManager's OpenFile().");
                                          logger.Debug(ex.StackTrace ?? "");
                                          throw;
                                      }

                                      return result;
                                  });
        }
        
        /// <summary>
        /// A missing file is reported before any stream is opened. The assembly resolver's
        /// ExitOnError is off for the whole read and set back in finally, even on early return or
        /// exception.
        /// </summary>
        private async Task<LoadFileResult> LoadFile(string filePath, IProgressDialogStatusUpdater statusUpdater)
        // does the file open stuff and returns a facade that doesn't touch the ui. does not register with the dry ioc container.
        {
            var result = new LoadFileResult();

            if (!File.Exists(filePath))
            {
                result.Result = LoadFileDescription.FileDoesntExist;
                return result;
            }

            if(Injector != null)
            {
                Injector.GetInstance<IAssemblyResolver>().ExitOnError = false; 
            }
            try
            {
                // FileShare.ReadWrite lets the file be read while other handles have it open for
                // writing.
                using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    DeserializeFile(filePath, statusUpdater, ref result, fs);
                    if(result.Result != LoadFileDescription.Success)
                    {
                        return result;
                    }
                }
                // FilePath is set only after the stream is closed and deserialization reported
                // Success.
                result.LoadedFacade.FilePath = filePath;
            }
            catch (Exception ex)
            {
                if (ex != null)
                {
                    // Access and security failures are reported as CorruptFileVersion; every other
                    // exception becomes GeneralFailure.
                    if (ex is UnauthorizedAccessException || ex is System.Security.SecurityException)
                    {
                        logger.Error("Unable to open file " + filePath + ". It is unreadable.", ex);
                        result.Result = LoadFileDescription.CorruptFileVersion;
                        return result;
                    }
                }

                logger.Error("Unable to load project file. Error 7754", ex);
                result.Result = LoadFileDescription.GeneralFailure;
                return result;
            }
            finally
            {
                if(Injector != null)
                {
                    Injector.GetInstance<IAssemblyResolver>().ExitOnError = true; 
                }
            }


            // The autosave refresh and the OnRestored call run only on the success path.
            _facadeAutoSaver?.UpdateAutosave();
            result.LoadedFacade.MainGraphicSettings.OnRestored();
            return result;
        }

        /// <summary>
        /// Fills in result through ref and leaves Success only when the header is readable, the
        /// version is not newer than the app, and deserialization returns.
        /// </summary>
        private static void DeserializeFile(string filePath, IProgressDialogStatusUpdater statusUpdater, ref LoadFileResult result, Stream fs)
        {
            logger.Info("Loading: " + filePath);

            Version rawFileVersion;
            DateTime saveDateTime;
            bool readFileVersionSuccess = MetrologyBuilding.GetFileVersionAndSavedDate(fs, out rawFileVersion, out saveDateTime);
            if (readFileVersionSuccess == false)
            {
                result.Result = LoadFileDescription.CorruptFileVersion;
                return;
            }

            logger.Info($"Save Info: Version {rawFileVersion}, UTC {saveDateTime}");

            if (!Globals.InUnitTest)
            {
                var assmeblyAttribute = Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyFileVersionAttribute>();
                var appVersion = new Version(assmeblyAttribute.Version);

                result.AppVersion = assmeblyAttribute.Version;
                result.FileVersion = rawFileVersion.ToString();
                if (rawFileVersion.CompareTo(appVersion) > 0)
                {
                    result.Result = LoadFileDescription.NewerFileVersion;
                    return;
                }
            }

            try
            {
                // The schema is only read when there is someone to tell. A value of -1 or below is
                // ignored; for example, file schema 3 against a current schema of 5 shows the
                // updating message.
                if (statusUpdater != null)
                {
                    var attrib = (BlurAttribute)typeof(MetrologyBuilding).GetCustomAttribute(typeof(BlurAttribute));
                    int fileSchema = BlurSerializer.ExtractSchemaFromFile(attrib.Id, fs);
                    if (fileSchema > -1 && fileSchema < attrib.Schema)
                    {
                        statusUpdater.Update(Strings.UpdatingSchemasMessage);
                    }
                }
                result.LoadedFacade = (Facade)BlurSerializer.Deserialize(fs, true, null, null, true);
            }
            catch (Exception e)
            {
                logger.Error("Caught exception in Blur Deserialize.");
                logger.Error(e.Message);
                if (e.InnerException != null)
                {
                    logger.Error(e.InnerException.Message + " from source " + e.InnerException.Source);
                }
                logger.Error(e.StackTrace ?? "");

                // Only an IOException caused by a full disk becomes NoDiskSpace; any other failure
                // is CorruptFileVersion.
                var ioError = e as IOException;
                if (ioError != null && ioError.IsDueToNoDiskSpace())
                {
                    result.Result = LoadFileDescription.NoDiskSpace;
                }
                else
                {
                    result.Result = LoadFileDescription.CorruptFileVersion;
                }
                return;
            }

            result.Result = LoadFileDescription.Success;
        }

        /// <summary>
        /// Overloaded, does not call from the ui thread.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="parentToy"></param>
        /// <returns></returns>
        public (Cubby, LoadFileResult) MergeFile(string filePath, IProgressDialogStatusUpdater statusUpdater, Toy parentToy = null)
        {
            // Blocks on LoadFile through .Result; the loaded facade is never activated or
            // registered, only read for the merge.
            LoadFileResult result = LoadFile(filePath, statusUpdater).Result;
            
            if (result.Result != LoadFileDescription.Success)
            {
                return (null, result);
            }

            // An unauthenticated file shows the password dialog and waits on it. If authentication
            // still fails, a null Cubby is returned with the result left as Success.
            if (result.LoadedFacade.FileFunctionGuard.Authenticated == false)
            {
                var passwordAuthViewModel = new PasswordAuthenticateViewModel(result.LoadedFacade, result.LoadedFacade.FileFunctionGuard);
                passwordAuthViewModel.Show().Wait();
                if (result.LoadedFacade.FileFunctionGuard.Authenticated == false)
                {
                    result.Result = LoadFileDescription.Success;
                    return (null, result);
                }
            }

            // With no parent, or the building's root toy as parent, a new Node named after the
            // file (a path ending in site.prj gives site.prj) is added under the root and becomes
            // the merge target.
            if(parentToy == null || parentToy == _activeFacade.Building.DataNode.GetToy())
            {
                var importedNode = new Node();
                importedNode.Name = Path.GetFileName(filePath);
                _activeFacade.Building.DataNode.GetToy().AddChildAugmentToyNameIfNeeded(new Cubby(importedNode));
                parentToy = importedNode;
            }

            // The loaded facade's change queue is drained before Merge, and the facade is disposed
            // once Merge completes; only the Cubby holding the import is returned.
            result.LoadedFacade.WaitForBuildingChangeQueueToCatchUp();
            Cubby cubbyWithImport = _activeFacade.Merge(result.LoadedFacade, parentToy).Result;
            result.LoadedFacade.Dispose();
            return (cubbyWithImport, result);
        }

        /// <summary>
        /// Saves the facade as the given file name.
        /// </summary>
        /// <param name="instance">The facade to save.</param>
        /// <param name="inFileName">Name of the file to save to.</param>
        public SaveState Save(IFacade instance, string inFileName)
        {
            try
            {
                // FileMode.Create truncates an existing file, so a failure after this point leaves
                // the file created but incomplete.
                using (FileStream fs = new FileStream(inFileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    logger.Info("Attempting to save: " + inFileName);
                    using (BinaryWriter bw = new BinaryWriter(fs))
                    {
                        bw.Write(MetrologyBuilding.FileHeader);
                        bw.Write(FileSchema);
                        if (!Globals.InUnitTest)
                        {
                            string version = Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyFileVersionAttribute>().Version;
                            bw.Write(version);
                        }
                        else
                        {
                            bw.Write(new Version(1, 1, 1, 1).ToString());
                        }
                        bw.Write(DateTime.Now.ToBinary());
                        bw.Flush();

                        BlurSerializer.Serialize(fs, (Facade)instance, true, null);
                    }
                }
            }
            catch(Exception ex)
            {
                logger.Error($"Save Exception: {ex.Message}, {ex.InnerException}, {ex.StackTrace}");
                // UnauthorizedAccessException maps to AccessDenied; any other exception maps to
                // SerializationFailure.
                if (ex is UnauthorizedAccessException)
                {
                    logger.Error("Unable to open/create file to save! " + inFileName + " cannot be written to! Error: " + ex.Message);
                    return SaveState.AccessDenied;
                }
                else
                {
                    return SaveState.SerializationFailure;
                }
            }

            // Adds an Allow rule granting Read to the world SID. A failure here is only logged,
            // and Save still returns Success.
            try
            {
                var fi = new System.IO.FileInfo(inFileName);
                var fileSecurity = fi.GetAccessControl();
                fileSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                                                                    FileSystemRights.Read,
                                                                    AccessControlType.Allow));

                fi.SetAccessControl(fileSecurity);
            }
            catch (Exception ex)
            {
                logger.Error("Unable to change the access control for saved file " + inFileName + ". Exception: " + ex.Message);
            }

            return SaveState.Success;
        }

        /// <summary>
        /// Initializes the manager and creates the first facade.
        /// </summary>
        /// <returns></returns>
        public async Task Startup()
        {
            // Initialize comes first so NewFacade can refresh the auto-saver; afterwards there is
            // always an active facade before any startup file is opened.
            await Initialize();
            await NewFacade();
            if(File.Exists(ApplicationRuntimeState.Instance.StartupFilePath))
            {
                // The token is declared before it is assigned so the handler can capture it and
                // dispose its own registration after its single run.
                IDisposable token = null;
                token = Notifier.RegisterAppEvent(AppProjectEvent.AppStartup, async _ =>
                    {
                        // Clearing each path after use stops the file or script from being opened
                        // again.
                        await FacadelessRunner.RunOpenFile(ApplicationRuntimeState.Instance.StartupFilePath);
                        //opened the startup file, don't need to do it anymore
                        ApplicationRuntimeState.Instance.StartupFilePath = null;

                        if(!string.IsNullOrWhiteSpace(ApplicationRuntimeState.Instance.StartupScriptPath))
                        {
                            // Resolves whichever facade the open just registered in the container.
                            IFacade facade = IoC.Current.Container.GetInstance<IFacade>();
                            var scriptRunner = IoC.Current.Container.GetInstance<IScriptRunner>();
                            if(scriptRunner != null)
                            {
                                await scriptRunner.LoadAndRun(ApplicationRuntimeState.Instance.StartupScriptPath, facade);
                            }
                            //opened the startup script file, don't need to do it anymore
                            ApplicationRuntimeState.Instance.StartupScriptPath = null;
                        }
                        token.Dispose();
                    }
                );
            }
        }

        /// <summary>
        /// Overloaded, does call from the ui thread.
        /// </summary>
        /// <returns></returns>
        private async Task<Facade> NewFacadeInner()
        {
            // The old facade is torn down before the new one is built, so two never coexist in the
            // container.
            await DisposeUnregisterActiveFacade();

            var facade = new Facade(new MetrologyBuilding());
            await RegisterFacadeAsActive(facade);

            TakeOutTheTrash();
            return facade;
        }

        /// <summary>
        /// Compacts the large object heap once during a forced blocking full collection, then waits
        /// for finalizers, so the memory held by a disposed facade can be reclaimed.
        /// </summary>
        private void TakeOutTheTrash()
        {
            GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, true);
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Creates a new facade. Does call from the ui thread.
        /// </summary>
        /// <returns></returns>
        public async Task NewFacade()
        {
            // newFacade stays null if the inner call throws; the exception still propagates after
            // finally, but no event or autosave runs.
            Facade newFacade = null;
            try
            {
                newFacade = await NewFacadeInner();
            }
            finally
            {
                                            // this can be null if new facade inner aborts.
                if (newFacade != null)
                {
                    await Notifier.FireAppEvent(AppProjectEvent.FacadeCreatedNoFile, newFacade);
                    if (!Globals.InUnitTest)
                    {
                        _facadeAutoSaver?.UpdateAutosave();
                    }
                }
            }
        }
        #endregion

        #region Protected
        /// <summary>
        /// The auto-saver is disposed before the facade it reads through its delegate.
        /// </summary>
        protected override void OnDispose()
        {
            _facadeAutoSaver?.Dispose();
            _activeFacade?.Dispose();
            base.OnDispose();
        }
        #endregion

        #region Private
        /// <summary>
        /// Replaces the active facade with a loaded one.
        /// </summary>
        /// <param name="loadedFacade"></param>
        /// <returns></returns>
        private async Task ActivateFacade(IFacade loadedFacade)
        {
            // Order: tear down the old facade, take the file lock, register and start the new one,
            // run post-load initialization, then fire the same created event that NewFacade uses.
            await DisposeUnregisterActiveFacade();
            loadedFacade.ObtainFileLock();
            await RegisterFacadeAsActive(loadedFacade);
            loadedFacade.Building.PostLoadInitialize();
            await Notifier.FireAppEvent(AppProjectEvent.FacadeCreatedNoFile, loadedFacade);
        }

        /// <summary>
        /// overloaded, can only be called from ui thread.
        /// </summary>
        /// <param name="facade"></param>
        /// <returns></returns>
        private async Task RegisterFacadeAsActive(IFacade facade)
        {
            // Replace overwrites any earlier registration; both the facade and its building's
            // DisplayConverter are held weakly.
            DryCannoli.DryContainer.RegisterInstance<IFacade>(facade, IfAlreadyRegistered.Replace, Setup.With(asResolutionCall: true, weaklyReferenced: true));
            DryCannoli.DryContainer.RegisterInstance<DisplayConverter>(facade.Building.Converter, IfAlreadyRegistered.Replace, Setup.With(asResolutionCall: true, weaklyReferenced: true));

            // The field is set before StartFacade, the sweep and the queue wait; the workspace
            // manager gets the facade last.
            _activeFacade = facade;
            ((Facade)facade).StartFacade();
            facade.DemandSweep();
            facade.WaitForBuildingChangeQueueToCatchUp();

            Injector.GetInstance<IWorkspaceManager>().SetFacade(facade);
        }

        /// <summary>
        /// overloaded, can only be called from ui thread.
        /// </summary>
        /// <returns></returns>
        private async Task DisposeUnregisterActiveFacade()
        {
            // Nothing is torn down in unit tests or when no facade has been registered yet.
            if(Globals.InUnitTest || _activeFacade == null)
            {
                return;
            }
            
            // all those fire handlers up there need to have finished before we dispose them obviously.
            await Notifier.FireAppEvent(AppProjectEvent.FacadeClosed, _activeFacade);

            // configure all regions to be empty so they dispose safely
            Injector.GetInstance<IWorkspaceManager>().ResetFacade();

            // locks are disposed here. the regions are what holds AND requests them
            _activeFacade.Dispose();

            // After unregistering and clearing the caches, delegates that return null are
            // registered, so later resolutions of IFacade or DisplayConverter yield null.
            DryCannoli.DryContainer.Unregister<IFacade>();
            DryCannoli.DryContainer.Unregister<DisplayConverter>();
            DryCannoli.DryContainer.ClearCache<IFacade>();
            DryCannoli.DryContainer.ClearCache<DisplayConverter>();
            DryCannoli.DryContainer.RegisterDelegate<IFacade>(_ => null, Reuse.Singleton, Setup.With(weaklyReferenced: true));
            DryCannoli.DryContainer.RegisterDelegate<DisplayConverter>(_ => null, Reuse.Singleton, Setup.With(weaklyReferenced: true));
        }
        #endregion
    }
}
