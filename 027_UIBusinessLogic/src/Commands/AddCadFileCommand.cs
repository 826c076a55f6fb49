/*
 * Imports a CAD file into the building as one undoable command. Do checks that the file exists,
 * creates a CadImportListener that carries progress and cancellation, and imports the model
 * through ICADImporter, passing GetUnits as the callback for files without units. With building
 * change notifications paused, it then either explodes the model hierarchy and walks it with
 * AddCADModelTree, or extracts points and frames and adds the whole model as one holder. Every
 * added cubby is registered for undo, and every added feature goes through ProcessAddedFeatures. A
 * finally block resumes the change queue, optionally fits the view to the new CAD toys and
 * disposes the listener; a cancellation undoes the partial import.
 */
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.GDT;
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Add a <see cref="CADModel"/> to the building.
    /// </summary>
    public class AddCadFileCommand : ImportThingBaseCommand
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(AddCadFileCommand));

        /// <summary>
        /// Units the user picked in the unitless prompt. Once set, GetUnits returns them instead of
        /// prompting again, so a later import reads the file with the same units.
        /// </summary>
        private CADModelUnits? _postDoUnitlessSelection; 

        /// <summary>
        /// Progress reporter and cancellation source for one run of Do. It is created at the start
        /// of Do, cancelled by GetUnits or by the facade-death handler, and disposed in Do's
        /// finally block.
        /// </summary>
        public CadImportListener CadListener;

        /// <summary>
        /// When it has a value, this overrides the PreserveCadHierarchy application setting when Do
        /// picks between exploding the hierarchy and a flat import.
        /// </summary>
        private bool? _preserveCadHierarchyOverride;

        public override Exception CanExecuteException => null;

        public bool AutoscaleAfterAdd { get; set; }

        public string CadFilePath { get; set; }

        public string NameOverride { get; set; }

        public List<CADToy> NewCadToys { get; private set; } = new List<CADToy>();

        /// <summary>
        /// Only stores the arguments. The import itself happens in Do, and the unitless prompter
        /// and NameOverride are set through properties afterwards.
        /// </summary>
        public AddCadFileCommand(
            UI.Interfaces.Data.IFacade facade,
            string filePath,
            bool autoscaleAfterAdd,
            Cubby context = null,
            bool? preserveCadHierarchyOverride = null)
            : base(facade, context)
        {
            CadFilePath = filePath;
            AutoscaleAfterAdd = autoscaleAfterAdd;
            _preserveCadHierarchyOverride = preserveCadHierarchyOverride;
        }

        /// <summary>
        /// Progress goes through the CAD listener, so this is null until Do has created it.
        /// </summary>
        public override IUpdateProgressViewModel ProgressUpdater => CadListener;

        public override IProgressDialogBehavior ProgressDialogBehavior => base.ProgressDialogBehavior.ShowsDialogImmediately();

        public override bool IsCancelable => true;

        public Func<Task<UnitlessPromptResult>> UnitlessPrompter { get; set; }
        
        #region Private methods

        /// <summary>
        /// Recursively adds one node of an exploded CAD tree under parentThing and returns the
        /// cubby created for it. Folders become building nodes whose children are added beneath
        /// them. Model holders become CAD toys. Points and frames become single items, but only
        /// while point and frame extraction is enabled. Any other case returns null, and Do relies
        /// on this return value to detect an empty import.
        /// </summary>
        private Cubby AddCADModelTree(GARSALIA.Data.Framework.Thing parentThing, CADTreeNode node ,CancellationToken cancelToken)
        {
            Cubby toReturn = null;
            if (node is CADFolder folder)
            {
                // A folder always becomes a node, even one with no children. Do removes the root
                // afterwards if nothing ended up under it.
                Cubby cub = Building.AddNode(parentThing.GetToy(), node.Name, null);
                AddToUndo(cub, cancelToken);
                if(folder.Children.HasElements())
                    foreach (var childNode in folder.Children)
                        AddCADModelTree(cub.GetToy(), childNode, cancelToken);
                // Returns before the model, point and frame checks below, so a folder is never
                // handled as any of those.
                return cub;
            }

            if (node is CADModelHolder modelHolder)
            {
                Cubby cadCub = null;

                var model = modelHolder.Model;
                CADToy cadToy = null;
                // A model with no representation items gets no toy, so cadToy stays null, analysis
                // and GD&T are skipped, ProcessAddedFeatures receives an empty list and the method
                // returns null.
                if (model.GetNumRepItems() > 0)
                {
                    // The post-increment gives each model in the tree the next slot in NewCadToys.
                    // For example, three models take slots 0, 1 and 2 in the order they are
                    // visited.
                    cadCub = AddNewCadModel(parentThing.GetToy(), model, modelHolder.Name, _modelIdx++);
                    cadToy = cadCub?.GetToy() as CADToy;
                    // If the building did not return a CADToy, the whole import fails rather than
                    // continuing with a partial model.
                    if (cadToy == null)
                    {
                        logger.Trace("invalid toy");
                        throw new CommandFailureException(CommandStrings.Could_not_import_cad_);
                    }
                    AddToUndo(cadCub, cancelToken);
                }

                var featuresToAdd = new List<Toy>();

                if (cadToy != null)
                {
                    //analyze cadModel for planes, OBB, etc
                    ProviderStubHub.CADAnalysis.PrepareCADModelsForAnalysis(cadToy.Model.Yield(), cancelToken);
                    // Refresh the viewmodel.
                    var viewModelForToy = Facade.ViewModelManager.ViewModelForToy(cadToy);
                    if (viewModelForToy != null)
                        Facade.RequestRefresh(viewModelForToy);

                    // GD&T is taken from the same parent as the model. _importedCADHadUnknownUnits
                    // and the model's units only decide whether the units warning toast is shown.
                    if (OverwriteSettingsProfile<GDTSettings>.Instance.EnableGDTExtract)
                        featuresToAdd = ExtractGdt(parentThing.GetToy(), cadToy, _importedCADHadUnknownUnits, model.Units, cancelToken);
                }

                ProcessAddedFeatures(featuresToAdd, cancelToken);

                toReturn = cadCub;
            }

            if (node is CADPoint cADPoint)
            {
                if (OverwriteSettingsProfile<ApplicationSettings>.Instance.EnablePointAndFrameExtract)
                {
                    Cubby ptCub = Building.AddPointFromCAD(parentThing, cADPoint);
                    ProcessAddedFeatures(new List<Toy>() { ptCub.GetToy() }, cancelToken);

                    toReturn = ptCub;
                }
            }

            if (node is CADFrame frame)
            {
                if (OverwriteSettingsProfile<ApplicationSettings>.Instance.EnablePointAndFrameExtract)
                {
                    Cubby frameCub = Building.AddFrameFromCAD(parentThing, frame);
                    ProcessAddedFeatures(new List<Toy>() { frameCub.GetToy() }, cancelToken);

                    toReturn = frameCub;
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Cancellation is checked before each toy. Constructions are added as measurement targets
        /// through nested commands, so undoing this command also undoes them. A toy that is both a
        /// Construction and an ICanBeDatum is handled both ways.
        /// </summary>
        private void ProcessAddedFeatures(List<Toy> addedFeatures, CancellationToken cancelToken)
        {
            foreach(var toy in addedFeatures)
            {
                cancelToken.ThrowIfCancellationRequested();
                // Constructions on import will be added as measurement targets
                if (toy is Construction construction)
                {
                    var addCommand = new AddPlayMeasurementTargetCommand(Facade, construction, null, -1, null, true);
                    DoNestedCommand(addCommand, cancelToken);
                }
                // Datums from Construction or Gdt will be processed here
                if (toy is ICanBeDatum datum)
                {
                    Facade.WrappedDatumsMediator.AddOrSetAvailableDatum(datum);
                }
            }
        }

        /// <summary>
        /// Returns without doing anything when the file does not exist.
        /// </summary>
        public override void Do(CancellationToken cancelToken = default)
        {
            if (!File.Exists(CadFilePath))
                return;

            using (var to = new TimeObserver(nameof(AddCadFileCommand), null))
            {
                // A new listener is created on every run, so a re-executed command does not reuse
                // a disposed one.
                CadListener = new CadImportListener(cancelToken);
                // The registration is disposed when the block ends, so the facade-death handler is
                // active only during the import.
                using (GarsaliaLightVmBase.Notifier.RegisterAppEvent(AppProjectEvent.FacadeWillDie, OnFacadeWillDieEvent))
                {
                    bool filterOutBadData = OverwriteSettingsProfile<ApplicationSettings>.Instance.RemoveInvalidCADGeometry;
                    // If this is a unitless CAD then user will have to choose what units they wanted the CAD read as, then re-read.
                    var mdl = ImportCad(out _importedCADHadUnknownUnits, filterOutBadData, out var badDataFilterResults);
                    if (mdl == null)
                    {
                        logger.Trace("null model returned from import");
                        throw new CommandFailureException(CommandStrings.Could_not_import_cad_);
                    }

                    // This check comes before the change queue is paused and the try block starts,
                    // so a cancellation during reading or the unit prompt only propagates, with
                    // nothing to undo.
                    CadListener.CancelToken.ThrowIfCancellationRequested();
                    // Change notifications are held back while the cubbies are added, and are
                    // resumed in the finally block.
                    Facade.PauseBuildingChangeQueue();
                    try
                    {
                        // Resetting the index on every run makes a re-executed command reuse the
                        // CADToy objects already in NewCadToys instead of appending new ones.
                        _modelIdx = 0;

                        // transform the model into the building's working frame, if not already
                        // (this will likely happen when coming from assemblies)
                        NTransform workingFrame = new NTransform(Building.Converter.WorkingFrame);
                        // The model is transformed only when the working frame is not the
                        // identity. Otherwise its coordinates are used as they are.
                        if (!workingFrame.IsIdentity())
                        {
                            logger.Trace("non-world working frame, transforming CAD so its relative to working frame: " + workingFrame.ToString());
                            mdl.TransformCADModel(Building.Converter.BuildingUnits, workingFrame, "working frame");
                        }

                        // A blank or whitespace NameOverride falls back to the model's file name.
                        string name = string.IsNullOrWhiteSpace(NameOverride) ? Path.GetFileName(mdl.FileName) : NameOverride;

                        var behavior = OverwriteSettingsProfile<ApplicationSettings>.Instance.PreserveCadHierarchy;
                        // An override passed to the constructor wins over the application setting.
                        if (_preserveCadHierarchyOverride.HasValue)
                            behavior = _preserveCadHierarchyOverride.Value;
                        
                        if (behavior)
                        {
                            // Exploding turns the model into a tree of folders, model holders,
                            // points and frames, rooted at a node with the chosen name.
                            var oldRoot = mdl.ExplodeCADModel(name, Building.Converter.BuildingUnits);
                            CadListener.CancelToken.ThrowIfCancellationRequested();
                            if (oldRoot != null)
                            {
                                var nodeCub = AddCADModelTree(Parent.GetToy(), oldRoot, cancelToken);
                                // After the entire tree is added, we should check to
                                // see if it adds any toys of value. if it doesn't we should
                                // delete it.
                                if (nodeCub?.GetToy() is Node node && !node.Children.Any())
                                {
                                    Building.RemoveCubby(nodeCub);
                                    throw new CommandFailureException(CommandStrings.NoSurfacesToImportError);
                                }
                            }
                        }
                        else
                        {
                            // Point/Frame Extract AND No Node
                            var addedToys = new List<Toy>();
                            // Points and frames go into their own nodes first, and the model is
                            // then added as a single holder. No folder node is created on this
                            // path.
                            if (OverwriteSettingsProfile<ApplicationSettings>.Instance.EnablePointAndFrameExtract)
                                ExtractItems(Parent.GetToy(), mdl, ref addedToys, cancelToken);

                            CadListener.CancelToken.ThrowIfCancellationRequested();
                            ProcessAddedFeatures(addedToys, cancelToken);

                            CadListener.CancelToken.ThrowIfCancellationRequested();
                            // The return value is not used here, so this path has no empty-result
                            // check.
                            AddCADModelTree(Parent.GetToy(), new CADModelHolder(name, mdl), cancelToken);
                            CadListener.CancelToken.ThrowIfCancellationRequested();
                        }

                        // Only a successful import reaches this line, so only such files are added
                        // to the recent import list.
                        UI.Settings.FileInfo fileInfo = new UI.Settings.FileInfo(CadFilePath);
                        OverwriteSettingsProfile<RecentFilesSettings>.Instance.AddToListOfRecentImportFiles(fileInfo);

                        // After a filtered import, a toast shows the counts from the filter:
                        // breps, breps with bad data, faces, and faces in breps with bad data.
                        if (filterOutBadData)
                        {
                            string title = CommandStrings.CADImport_InvalidData_FilterResults_Title;
                            string msg = string.Format(CommandStrings.CADImport_InvalidData_FilterResults,
                                badDataFilterResults.NumBreps.ToString(), badDataFilterResults.NumBrepsWithBadData.ToString(),
                                badDataFilterResults.NumFaces.ToString(), badDataFilterResults.NumFacesInBrepsWithBadData.ToString());
                            var payload = new ShowToastPayload(title, msg);
                            payload.ToastDuration = TimeSpan.Zero; // Make it stay on the screen until the user clicks it away.
                            GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(payload);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        Facade.ResumeBuildingChangeQueue();
                        // Undo also goes through commands that ran earlier, including the nested
                        // ones, before the cancellation is reported as a command failure.
                        Undo(); // not telling the building that CAD was removed and added in the same charge.
                        throw new CommandFailureException(CommandStrings.Cancelled_importing_CAD_);
                    }
                    finally
                    {
                        // Clearing the prompter means a later run of the import takes its units in
                        // GetUnits from _postDoUnitlessSelection or the preferred setting, without
                        // asking again.
                        UnitlessPrompter = null;
                        RequestDirtSweep();
                        Facade.ResumeBuildingChangeQueue();
                        // This runs even after a failure. AutoScaleIfDesired returns early when
                        // any of the toys reports that it is disconnected.
                        AutoScaleIfDesired(NewCadToys, cancelToken);

                        CadListener.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Fits the view to every new CAD toy, but only when autoscale was requested and every toy
        /// is still connected. The lookup waits until each toy has a view model, and the set
        /// collapses duplicates before one GraphicsFitCommand runs.
        /// </summary>
        private void AutoScaleIfDesired(List<CADToy> cadToys, CancellationToken cancelToken)
        {
            if(!AutoscaleAfterAdd || cadToys.Any(c=>c.IsDisconnected()))
                return;

            var vmsToFit = new HashSet<IToyViewModel>();

            foreach(var c in cadToys)
            {
                var vm = Facade.ViewModelManager.WaitForToyToBeWrapped(c);
                vmsToFit.Add(vm);
            }

            new GraphicsFitCommand(Facade)
            {
                ToyVmsToFit = vmsToFit
            }.Do(cancelToken);
        }

        /// <summary>
        /// Reads the file with the sewing, tolerance, building units and construction and reference
        /// settings. GetUnits is the callback for files without units, and the importer reports
        /// through the out parameters whether the units were unknown, which error occurred and what
        /// the bad-data filter found.
        /// </summary>
        private CADModel ImportCad(out bool wasUnknown, bool filterOutBadData, out CADImportBadDataFilterResults badDataFilterResults)
        {
            var cadImporter = GarsaliaLightVmBase.Injector.GetInstance<ICADImporter>();

            var mdl = cadImporter.ImportCADFile(
                CadFilePath,
                OverwriteSettingsProfile<ApplicationSettings>.Instance.EnableSewing,
                OverwriteSettingsProfile<ApplicationSettings>.Instance.SewingTolerance,
                Building.Converter.BuildingUnits,
                OverwriteSettingsProfile<ApplicationSettings>.Instance.EnableImportConstructionAndReferences,
                CadListener,
                GetUnits,
                out wasUnknown,
                out CADImportError importError,
                filterOutBadData,
                out badDataFilterResults);
            
            // When the user cancels the unit prompt, GetUnits has already cancelled the listener,
            // so the command stops here.
            CadListener.CancelToken.ThrowIfCancellationRequested();
            //  unitless was selected but no post-import request and use default units:
            if (UnitlessPrompter == null && _postDoUnitlessSelection == null && wasUnknown)
            {
                // if and only if the import settings were defaulted to "ask" do we show the toast because if the user selected a unit during the import then we shouldn't show the toast.
                string title = CommandStrings.ImportedUnitlessCadFile;
                // The warning toast appears only when units were unknown, no prompter exists and
                // no earlier choice was stored. In that case the file was read in the preferred
                // import units, which the message names along with the file path.
                string msg = string.Format(CommandStrings.UnitlessCadImportToastMessage, CADSettings.GetStringForCADModelUnit(OverwriteSettingsProfile<CADSettings>.Instance.PreferredImportCADModelUnits).ToLower(), CadFilePath);
                var payload = new ShowToastPayload(title, msg, severity: ToastSeverity.Warning);
                GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(payload);
            }

            // A null model is turned into a command failure whose message comes from the
            // importer's error value.
            if (mdl == null)
            {
                string errMessage = UI.BusinessLogic.Helpers.EnumHelper.GetCADImportError(importError);
                throw new CommandFailureException(errMessage);
            }

            return mdl;
        }

        /// <summary>
        /// Next slot in NewCadToys for AddNewCadModel. Do resets it to 0 on every run.
        /// </summary>
        private int _modelIdx = 0;
        private bool _importedCADHadUnknownUnits = false;

        /// <summary>
        /// Returns the cubby that the building created for the toy in slot modelIdx. The slot is
        /// filled with a new CADToy when it is past the end of the list, or reused with the new
        /// model otherwise. A reused toy keeps its earlier name, so cadToyName applies only when
        /// the toy is first created.
        /// </summary>
        private Cubby AddNewCadModel(GARSALIA.Data.Framework.Thing parent, CADModel model, string cadToyName, int modelIdx)
        {
            logger.Trace("adding CAD model");

            if (model == null)
                return null;

            // One analytics signal is sent for every model added. A second signal carrying the
            // extension is sent only when the file name has one.
            SignalAnalytics("CADImport");
            logger.Trace("signalled analytics, CADImport");
            string ext = Path.GetExtension(model.FileName);
            if (!string.IsNullOrWhiteSpace(ext))
            {
                SignalAnalytics("CADImport/" + ext);
                logger.Trace("signalled analytics, CADImport/" + ext);
            }

            StatusUpdater.Update(CommandStrings.Preparing_CAD_file_for_Analysis);
            ProgressUpdater.IndeterminateProgress = true;

            logger.Trace("status: beginning analysis");
            if (modelIdx >= NewCadToys.Count)
            {
                NewCadToys.Add(new CADToy(model)
                {
                    Name = cadToyName
                });
                logger.Trace("created new cad toy");
            }
            else
            {
                NewCadToys[modelIdx].Model = model;
                logger.Trace("reused existing cad toy");
            }

            var cadCub = Building.AddCADModel(parent, NewCadToys[modelIdx].Name, NewCadToys[modelIdx]);
            logger.Trace("added CAD to building");

            logger.Trace("status: ready");

            return cadCub;
        }

        /// <summary>
        /// Without a prompter, or once a choice is stored, this returns the stored choice or the
        /// preferred import units. Otherwise it blocks on the prompter. A cancel cancels the
        /// listener, which stops ImportCad, and any other answer is stored for later calls.
        /// </summary>
        private UnitlessPromptResult GetUnits()
        {
            if (UnitlessPrompter == null || _postDoUnitlessSelection != null) // called twice by design. error and cancel defaults come from the same place as the ui defaults.
            {
                return new UnitlessPromptResult()
                {
                    Units = _postDoUnitlessSelection ?? OverwriteSettingsProfile<CADSettings>.Instance.PreferredImportCADModelUnits
                };
            }

            var result = UnitlessPrompter().Result;
            if (result.Canceled)
            {
                CadListener.Cancel();
            }
            else
            {
                _postDoUnitlessSelection = result.Units;
            }

            return result;
        }

        /// <summary>
        /// Adds the point and frame nodes to undo and appends every toy under them to
        /// addedFeatures, so Do can pass them to ProcessAddedFeatures.
        /// </summary>
        private void ExtractItems(GARSALIA.Data.Framework.Thing parentThing, CADModel cadModel, ref List<Toy> addedFeatures, CancellationToken cancelToken)
        {
            var cubbies = CreateNewNodeWithExtractedCADItems(parentThing, cadModel, cancelToken);
            AddToUndo(cubbies, cancelToken);
            addedFeatures.AddRange(cubbies.SelectMany(nodeCub => nodeCub.Data.GetDescendentToysOfType<Toy>()));

            cancelToken.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// Returns between zero and two cubbies: one "Points for" node if the model has any points,
        /// and one "Frames for" node if it has any frames, both named after NameOverride or the
        /// file name.
        /// </summary>
        private List<Cubby> CreateNewNodeWithExtractedCADItems(GARSALIA.Data.Framework.Thing parentThing, CADModel cadModel, CancellationToken cancelToken)
        {
            var toReturn = new List<Cubby>();
            var items = cadModel.ExtractItemsFromCAD(Building.Converter.BuildingUnits);

            if (items.HasElements())
            {
                var name = string.IsNullOrWhiteSpace(NameOverride) ? Path.GetFileName(cadModel.FileName) : NameOverride;
                var points = items.OfType<CADPoint>().ToList();
                if (points.HasElements())
                {
                    var nodeName = string.Format(CommandStrings.Points_for__0_, name);
                    toReturn.Add(Building.AddPointsFromCAD(parentThing.GetToy(), nodeName, points, cancelToken));
                }

                var frames = items.OfType<CADFrame>().ToList();
                if (frames.HasElements())
                {
                    var nodeName = string.Format(CommandStrings.Frames_for__0_, name);
                    toReturn.Add(Building.AddFramesFromCAD(parentThing.GetToy(), nodeName, frames, cancelToken));
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Extracts GD&amp;T from the CAD model into a GD&amp;T node and returns its constructions
        /// and pattern toys. An exception during extraction is logged and reported with a
        /// persistent toast, and is not rethrown.
        /// </summary>
        private List<Toy> ExtractGdt(GARSALIA.Data.Framework.Thing parentThing, CADToy cadToy, bool wasUnknownUnits, CADModelUnits units, CancellationToken cancelToken)
        {
            var toReturn = new List<Toy>();

            List<GDTBase> gdt = null;
            try
            {
                gdt = cadToy.Model.ExtractGDTFromCAD(Building.Converter.BuildingUnits, true);
            }
            catch (Exception ex)
            {
                logger.Error($"exception during GD&T extract, {ex.GetType().Name}, {ex.Message}", ex);
                var tMsg = new ShowToastPayload(CommandStrings.GD_T_Extract_Failed, CommandStrings.GD_T_Extract_Failed_Message, severity: ToastSeverity.Warning);
                tMsg.ToastDuration = TimeSpan.Zero; // Make it stay on the screen until the user clicks it away.
                GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(tMsg);
            }

            // Nothing is added, and an empty list is returned, unless the extraction produced
            // items.
            if (gdt.HasElements())
            {
                // Cull a few POINTSIZE checks that it can generate
                gdt = gdt.RemoveRedundantDimensionChecksFromList();

                Cubby gdtCub = Building.AddGDT(parentThing.GetToy(), string.Format(CommandStrings.GD_T_for__0_, Path.GetFileName(cadToy.Model.FileName)), gdt, cadToy, cancelToken);
                AddToUndo(gdtCub, cancelToken);
                var gdtConstructions = gdtCub.GetToy().GetDescendentToysOfType<Construction>();
                // When the building has a single top-level cloud, each GD&T construction's input
                // is copied into that cloud's holder through a nested command, so undoing this
                // command also undoes the copies. Without such a cloud, the copies are skipped.
                var highestLevelCloud = Building.GetSoleCloud();
                if (highestLevelCloud != null)
                {
                    var highestLevelClouds = new List<Cubby>() { highestLevelCloud.GetFirstHolderOfMe() };
                    foreach (var construction in gdtConstructions)
                    {
                        var copyCommand = new CopyCommand(Facade, highestLevelClouds, construction.GetInputBucket(), false);
                        DoNestedCommand(copyCommand, cancelToken);
                    }
                }
                toReturn.AddRange(gdtConstructions);
                toReturn.AddRange(gdtCub.GetToy().GetDescendentToysOfType<PatternToy>());

                CadListener.CancelToken.ThrowIfCancellationRequested();

                // Maps each CAD model unit to the matching display length unit. A unit missing
                // from this list gives the default tuple from FirstOrDefault, so the default
                // UnitType value is what gets compared.
                var unitsMap = new List<(UnitOfLength.UnitType unitType, CADModelUnits canToModelUnit)>()
                    {
                        (UnitOfLength.UnitType.Mils, CADModelUnits.Mils),
                        (UnitOfLength.UnitType.Inches, CADModelUnits.Inch),
                        (UnitOfLength.UnitType.Feet, CADModelUnits.Foot),
                        (UnitOfLength.UnitType.Yards, CADModelUnits.Yard),
                        (UnitOfLength.UnitType.Microns, CADModelUnits.Microns),
                        (UnitOfLength.UnitType.Millimeters, CADModelUnits.Millimeter),
                        (UnitOfLength.UnitType.Centimeters, CADModelUnits.Centimeter),
                        (UnitOfLength.UnitType.Meters, CADModelUnits.Meter),
                        (UnitOfLength.UnitType.Kilometers, CADModelUnits.Kilometer),
                        (UnitOfLength.UnitType.USSurveyFoot, CADModelUnits.USSurveyFoot)
                    };
                // Warns that the annotations keep the file's own units when those units were
                // unknown or differ from the building's display length units. For example, an inch
                // model in a millimeter display shows the warning.
                if (wasUnknownUnits || unitsMap.FirstOrDefault(c => c.canToModelUnit == units).unitType != Facade.Building.Converter.DisplayFormatter.LengthUnits)
                {
                    var tMsg = new ShowToastPayload(CommandStrings.GD_T_Annotation_Text, CommandStrings.PMIWillDisplayInOriginalUnits, severity: ToastSeverity.Warning);
                    tMsg.ToastDuration = TimeSpan.Zero; // Make it stay on the screen until the user clicks it away.
                    GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(tMsg);
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Cancels the import only when the facade being torn down is this command's own facade.
        /// </summary>
        private async Task OnFacadeWillDieEvent(object param)
        {
            if (param != Facade)
                return;

            CadListener.Cancel();
        }
        #endregion

        #region Description

        public override string Description
        {
            get { return CommandStrings.CAD_Import; }
            // Assignments are ignored, so the description is always the CAD import string.
            set { }
        }

        #endregion

    }
}
