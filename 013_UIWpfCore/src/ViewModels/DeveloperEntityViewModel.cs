/*
 * Developer-only view model that exposes diagnostic, export, graphics, prompting and stress-test
 * commands working against the shared Facade, its Building graph, the selection manager, the
 * graphics pane manager and the prompting manager. Every command property builds a new command
 * object on each get. Results are reported in one of three ways: as toast events published on the
 * Prism event aggregator, as logger traces, or as a text file written to the temp folder and
 * opened through WriteContentsToTempFileAndOpen. Longer jobs are pushed onto Task.Run, and two
 * nested prompt-step classes plug into PromptWorkflow to drive selection and cancellation. The
 * level properties forward to the LevelViewModel held in lvm once ShowInstrumentLevelPanel has
 * created it. The localization command copies translated resource files into a folder derived from
 * where the localization assembly is located.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using GARSALIA.Backplane;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using GARSALIA.GraphicsPanes.Offscreen.UI;
using GARSALIA.Instruments;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Logging;
using Prism.Commands;
using Prism.Events;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Graphics3D;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Dialogs.WarningViews;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;
using UI.Licensing.ViewModels;
using UI.Localization;
using UI.Scripting;
using UI.Settings;
using UI.Settings.Base;
using UI.WpfCore.Controls;
using UI.WpfCore.ViewModels.Dev;
using UI.WpfCore.ViewModels.FindBugsDeveloperWindow;
using UI.WpfCore.ViewModels.InspectObjects;

// ReSharper disable once CheckNamespace
namespace UI.WpfCore.ViewModels
{
    [Export(typeof(IDeveloperEntityViewModel))]
    public partial class DeveloperEntityViewModel : ViewBoss, IDeveloperEntityViewModel
    {
        /// <summary>
        /// Number of iterations TestForCommandSlowdown runs, each creating and running one circle
        /// construction command; the default of 20 gives 20 new constructions per click, and zero
        /// or a negative value creates none.
        /// </summary>
        public int NumberOfCommandsToCreate { get; set; } = 20;

        /// <summary>
        /// Created once together with this view model and exposed read-only so the developer view
        /// can bind to the same instance for its whole lifetime.
        /// </summary>
        public ExceptionTestingViewModel ExceptionTesting { get; } = new ExceptionTestingViewModel();

        #region Instrument Level

        /// <summary>
        /// Radius given to each Sphere that OnComputeExtentsTest and GetSphere build around a point
        /// or target position, so that a single point still contributes a volume to the extent
        /// computation.
        /// </summary>
        private const double pointSphereRadius = .5; // in meters.. really just guessing how wide a target is in diametere and cutting that in half.
        /// <summary>
        /// Level panel model created by ShowInstrumentLevelPanel; it stays null until that command
        /// runs, and each later run disposes the previous instance before replacing it. The LevelX,
        /// LevelY, ErrorMessage and IsMeasurable setters forward to it only while it is non-null.
        /// </summary>
        private LevelViewModel lvm;
        /// <summary>
        /// Backing values for the level properties; they keep whatever was last set through this
        /// view model, even while no level panel exists.
        /// </summary>
        private int _levelX;
        private int _levelY;
        private string _errorMessage;

        /// <summary>
        /// Starts true, so IsMeasurable reads true until something sets it.
        /// </summary>
        private bool _isMeasurable = true;
        #endregion Instrument Level

        #region Localization

        /// <summary>
        /// Maps the name of a language folder to the culture suffix used in resource file names.
        /// CreateInspireLocalizedVersion looks up the last path segment of each chosen subfolder
        /// here, so a folder named "German (Germany)" yields "de". The default comparer is ordinal
        /// and case-sensitive, so a folder name that differs only in case is not found and causes
        /// an exception.
        /// </summary>
        private Dictionary<string, string> LocalizationTranslation = new Dictionary<string, string>()
        {
            { "Chinese Simplified (China)", "zh-Hans" },
            { "Czech (Czech Republic)", "cs" },
            { "Dutch (Netherlands)", "nl" },
            { "French (France)", "fr" },
            { "German (Germany)", "de" },
            { "Italian (Italy)", "it" },
            { "Japanese (Japan)", "ja" },
            { "Korean (Korea)", "ko" },
            { "Polish (Poland)", "pl" },
            { "Portuguese (Brazil)", "pt" },
            { "Russian (Russia)", "ru" },
            { "Spanish (Spain, Traditional Sort)", "es" },
            { "Turkish (Turkey)", "tr" },
            { "Swedish (Sweden)", "sv" }
        };

        #endregion Localization

        #region Constructor

        /// <summary>
        /// The window parameters and both named flags go straight to the base class; the
        /// localization map and the other field initializers have already run by the time this body
        /// executes.
        /// </summary>
        public DeveloperEntityViewModel() : base(new WindowParameters(), makeChildOfInspectWindow: true, isNotifyOnly: true)
        {

        }

        #endregion Constructor

        #region Commands

        public ICommand OnDisposeCurrent
        {
            get
            {
                // Only runs the new-file routine of FacadelessRunner; nothing else is disposed or
                // reset here.
                return new AsyncDelegateCommand(async _ =>
                {
                    await FacadelessRunner.RunNewFile();
                });
            }
        }

        public ICommand OnProjectPointAlongDirection
        {
            get
            {
                return new AsyncDelegateCommand(async _ =>
                {
                    // The pierce test needs a CAD model, so when the building root holds no CADToy
                    // the command ends before any prompt is started.
                    var cad = Facade.Building.Root.GetDescendentToysOfType<CADToy>().FirstOrDefault();
                    if (cad == null) return;

                    // Each selection step writes its pick into its own holder. The workflow runs
                    // the steps in list order, so the user picks the point first and then the
                    // line, and the callback below reads both holders.
                    var ptHolder = new ToyHolder<PointToy> { };
                    var pcStep = new SelectToyStep<PointToy>(Facade, ptHolder, "Pick a point");
                    var lineHolder = new ToyHolder<LineToy>();
                    var lStep = new SelectToyStep<LineToy>(Facade, lineHolder, "Pick a Line");

                    var workflow = new PromptWorkflow(Facade, new List<IPromptStep> { pcStep, lStep }, () => "test");

                    // Registered before BeginPrompt so the callback is in place when the workflow
                    // ends. A cancelled workflow adds nothing, even if one pick was already made.
                    workflow.DoWhenEnded(() =>
                    {
                        if (workflow.WasCancelled) return;
                        // Casts a ray from the picked point along the picked line's direction and
                        // collects the points where it pierces the CAD model. Three hits produce
                        // points named Intersection0, Intersection1 and Intersection2; a null
                        // result adds nothing and skips the sweep.
                        var intersections = cad.GetPiercePointsAlongDirection(ptHolder.Toy.Point, lineHolder.Toy.GetDirection());
                        if (intersections == null) return;

                        for (var i = 0; i < intersections.Count; i++)
                        {
                            var ix = intersections[i];
                            Facade.Building.AddPoint($"Intersection{i}", ix);
                        }

                        // A single sweep is requested after all intersection points have been
                        // added, rather than one per point.
                        Facade.Building.ComputeEngine.RequestSweep();
                    });

                    Facade.PromptingManager.BeginPrompt(workflow);

                });

            }
        }

        public ICommand OnSimulateLowSystemMemory => new AsyncDelegateCommand(async _ => { });
        public ICommand ShowLicenseWindow => new AsyncDelegateCommand(async _ =>
        {
            // Resolves the activation shell view model from the shared injector and flags the
            // application as already running before showing it, then awaits the Show call.
            var licenseVm = GarsaliaLightVmBase.Injector.GetInstance<NalpeironActivationShellViewModel>();
            licenseVm.IsAppRunning = true;
            await licenseVm.Show();
        });

        public ICommand ToggleDebugCursorScaling => new DelegateCommand(() =>
        {
            // Each execution flips DebugOn on the shared cursor helper, so two clicks return it to
            // its starting state.
            var cdh = CursorManager.CDH;
            cdh.DebugOn = !cdh.DebugOn;
        });

        public ICommand ConvertMeshToMeasuredMesh => new DelegateCommand(() =>
        {
            // Uses the first MeshToy and the first Instrument found under DataNode; when either is
            // missing nothing happens. The original mesh stays in place, and a copy made through
            // the copy constructor, with the instrument set as contributor, is added in a new
            // Cubby under DataNode.
            var mesh = Facade.Building.DataNode.GetDescendentToysOfType<MeshToy>().FirstOrDefault();
            var inst = Facade.Building.DataNode.GetDescendentToysOfType<Instrument>().FirstOrDefault();
            if (mesh == null || inst == null)
                return;

            var newMesh = new MeshToy(mesh);
            newMesh.SetContributor(inst);
            Facade.Building.DataNode.AddChild(new Cubby(newMesh));
        });

        /// <summary>
        /// Exports each selected view model whose toy is a CADToy into a folder on the desktop,
        /// counting only CAD models, so a selection of two CAD models and one point reports 2. Any
        /// exception ends the loop and shows a warning toast with its message; files already
        /// written stay on disk.
        /// </summary>
        private void ExportedSelectedCADModelsToFile(string fileExt)
        {
            try
            {
                var count = 0;
                foreach (var cadVm in Facade.SelectionManager.SelectedToyViewModels)
                {
                    if (cadVm.GetToy() is CADToy cadToy)
                    {
                        var outputDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Exported CAD Models");
                        // Creating the folder is a no-op when it already exists, so repeating this
                        // for every model does no harm.
                        Directory.CreateDirectory(outputDir);

                        var name = cadVm.Name.BuildingValue;
                        string fullFilePath = null;
                        var i = 0;
                        // Finds the first free file name. For the view model name "Part", the
                        // model file "a.step" and ".stl", the loop tries "Part-a.step.stl", then
                        // "Part-a.step.1.stl", "Part-a.step.2.stl" and so on, so earlier exports
                        // are never overwritten.
                        while(fullFilePath == null)
                        {
                            var ext = "";
                            if (i > 0)
                                ext = $".{i}";
                            var testPath = Path.Combine(outputDir, name + "-" + Path.GetFileName(cadToy.Model.FileName)) + ext + fileExt;
                            if (!File.Exists(testPath))
                            {
                                fullFilePath = testPath;
                            }
                            i++;
                        }

                        // The loop only accepts a path that did not exist, so this delete acts
                        // only if a file appeared at that path after the probe.
                        if (File.Exists(fullFilePath))
                            File.Delete(fullFilePath);

                        cadToy.Model.ExportToFile(fullFilePath, new CADModel.ExportToFileOptions());

                        count++;
                    }
                }

                var toast = new ShowToastPayload("Finished", $"Exported {count} CAD Models to Desktop folder");
                Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
            }
            catch (Exception exc)
            {
                var toast = new ShowToastPayload("Exception on Export CAD Models", exc.Message ?? "", ToastSeverity.Warning);
                Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
            }
        }
        /// <summary>
        /// Same export routine as the STL command; only the extension passed in differs.
        /// </summary>
        public ICommand OnExportSelectedCADModelToPRC => new DelegateCommand(() =>
        {
            ExportedSelectedCADModelsToFile(".prc");
        });

        public ICommand OnExportPointsOffsetFromCenterForSelectedCADModels => new DelegateCommand(() =>
        {
            ExportPointsOffsetFromCenterForSelectedCADModels();
        });

        public ICommand OnExportSelectedCADModelTessAsSTL => new DelegateCommand(() =>
        {
            ExportedSelectedCADModelsToFile(".stl");
        });

        /// <summary>
        /// Runs the export command on a thread-pool thread. Because the lambda is async, Execute
        /// returns to the caller as soon as the first await yields, before the export has finished.
        /// </summary>
        public ICommand OnExportAllCADAndInstToPRC => new DelegateCommand(async () =>
        {
            await Task.Run(async () =>
            {
                var exportCommand = new ExportAllCADAndInstToPRCCommand(Facade);
                await exportCommand.Run();
            });
        });

        public ICommand OnWipeOutHoops => new DelegateCommand(() =>
        {
            // The null-conditional means the command silently does nothing when no graphics pane
            // manager exists.
            Facade.GraphicsPaneMgr?.RemoveAllGraphics();
        });

        public ICommand OnShowHideGraphicDiagnostics => new DelegateCommand(() =>
        {
            // Flips ShowDiagnostics on each pane separately, so panes that start in different
            // states stay opposite to each other.
            var gpm = Facade.GraphicsPaneMgr;
            var hudPanes = gpm?.GetPanes();

            foreach (var hudPane in hudPanes)
            {
                hudPane.ShowDiagnostics = !hudPane.ShowDiagnostics;
            }
        });

        public ICommand TestShowHideToastReallyFast => new DelegateCommand(() =>
        {
            // A fresh object serves as the toast id and is shared by the show and kill events,
            // which are published back to back to exercise a toast that is removed immediately
            // after it appears.
            var toast = new ShowToastPayload("Testing", "testing") {ToastID = new object()};
            Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
            Aggregator.GetEvent<KillToastEvent>().Publish(toast.ToastID);
        });

        public ICommand OnComputeExtentsTest => new DelegateCommand(() =>
        {
            // Setting testCases to true switches the command to GetComputeExtents, which writes
            // test-case source for each selected object to a temp file, instead of the single
            // combined extent computed below.
            var testCases = false;
            var gfx = Facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane;
            var selectedToyVms = Facade.SelectionManager.SelectedToyViewModels;
            if (testCases)
            {
                GetComputeExtents(selectedToyVms, gfx, true);
                return;
            }

            if (selectedToyVms.HasElements())
            {
                var obs = new List<object>();
                var spheres = new List<Sphere>();

                // Targets and points are turned into spheres of pointSphereRadius around their
                // positions, invalid positions are dropped, and every other view model is passed
                // as an object. Two points and one mesh selected give 1 object and 2 spheres.
                foreach (var vm in selectedToyVms)
                {
                    logger.Trace($"ComputeExtents Test: selected toy view model: {vm.GetType().Name}");
                    switch (vm)
                    {
                        case TargetToyViewModel target:
                            {
                                var point = target?.GetToy() as TargetToy;
                                var v = point?.Point ?? NVector3.Invalid;
                                if (v.IsValid())
                                    spheres.Add(new Sphere(v, pointSphereRadius));
                                break;
                            }
                        case PointToyViewModel pt:
                            {
                                var point = pt.GetToy() as PointToy;
                                var v = point?.Point ?? NVector3.Invalid;
                                if (v.IsValid())
                                    spheres.Add(new Sphere(v, pointSphereRadius));
                                break;
                            }
                        default:
                            obs.Add(vm);
                            break;
                    }
                }

                logger.Trace($"ComputeExtents Test: using {obs.Count} obs, {spheres.Count} spheres from selection");

                // The extent is returned as a window rectangle or as null; here it is only logged,
                // in top, right, bottom, left order.
                var extentRect = gfx.ComputeExtent(obs, spheres, null);

                if (extentRect.HasValue)
                {
                    var er = extentRect.Value;
                    logger.Trace($"ComputeExtents Test: returned TRBL = ({er.Top},{er.Right},{er.Bottom},{er.Left})");
                }
                else
                {
                    logger.Trace("ComputeExtents Test: returned null");
                }
            }
            else
            {
                logger.Trace("ComputeExtents Test: nothing selected");
            }
        });

        /// <summary>
        /// Returns a one-element list for a point view model with a valid position and an empty
        /// list when the position is invalid. Any other view model type throws
        /// NotImplementedException.
        /// </summary>
        public static List<Sphere> GetSphere(IToyViewModel s)
        {
            var spheres = new List<Sphere>();
            if (s is PointToyViewModel p)
            {
                var v = (p.GetToy() as PointToy)?.Point ?? NVector3.Invalid;
                if (v.IsValid())
                    spheres.Add(new Sphere(v, pointSphereRadius));
            }
            else
            {
                throw new NotImplementedException($"Not implemented for {s.GetType().Name}");
            }
            return spheres;
        }
        /// <summary>
        /// Captures the camera state once and emits C# source made of a camera constructor line, an
        /// empty testCases list and an opening brace, followed by one block per view model. Every
        /// object's extent is computed against that same captured camera, so the generated cases
        /// match one view. The text is returned, and also written to a temp file and opened when
        /// writeToFile is set.
        /// </summary>
        public static string GetComputeExtents(List<IToyViewModel> toyVms, IGraphicsPane pane, bool writeToFile)
        {
            var cameraState = pane.GetCameraState();

            var txt = $"var cameraState = new CameraStateUnitTester({cameraState.FieldWidth}, {cameraState.FieldHeight}, {cameraState.NearLimit},\n" +
                      $" new NVector3({cameraState.Position.x}, {cameraState.Position.y}, {cameraState.Position.z}),\n" +
                      $" new NVector3({cameraState.Target.x}, {cameraState.Target.y}, {cameraState.Target.z}),\n" +
                      $" new NVector3({cameraState.UpVector.x}, {cameraState.UpVector.y}, {cameraState.UpVector.z})\n" +
                      $");\n";

            // create the test computeExtent boiler plate
            var newTestObjects = new StringBuilder(txt);
            newTestObjects.Append("List<ComputeExtentTestObject> testCases = new List<ComputeExtentTestObject>() { };\n\n{\n");

            for (var i = 0; i < toyVms.Count; i++)
            {
                var toyVm = toyVms[i];
                // Each toy is measured alone, with an empty sphere list and the captured camera
                // state, so its rectangle does not depend on the other selected objects.
                var extGeo = pane.ComputeExtent(new List<object> { toyVm }, new List<Sphere>(), null, cameraState);
                if (!extGeo.HasValue)
                {
                    // When no extent can be computed, a default rectangle is passed and the entry
                    // is written with WasAbleToCompute = false instead of a Rect.
                    CreateNewComputeExtentTestObject(ref newTestObjects, toyVm, i, default, false);
                    continue;
                }
                var extV = extGeo.Value;
                logger.Trace($"ComputeExtents Test: returned TRBL = ({extV.Top},{extV.Right},{extV.Bottom},{extV.Left})");

                CreateNewComputeExtentTestObject(ref newTestObjects, toyVm, i, extV);
            }

            newTestObjects.Append("}\n");

            if (writeToFile)
            {
                WriteContentsToTempFileAndOpen("computeExtents",newTestObjects.ToString(), true);
            }

            return newTestObjects.ToString();
        }
        /// <summary>
        /// Appends a comment naming the toy's type, then either an initializer with the serial
        /// number and the rectangle as float literals or a one-line entry marked as not computable.
        /// It finishes with testCases.Add. The index keeps the variable names unique: i = 2
        /// produces testObject2.
        /// </summary>
        public static void CreateNewComputeExtentTestObject(ref StringBuilder newTestObjects, IToyViewModel toyVm, int i, WindowRect extV, bool computed = true)
        {
            newTestObjects.Append($"// Test object for a {toyVm.GetToy().GetType().Name}\n");
            if (computed)
            {
                newTestObjects.Append($"var testObject{i} = new ComputeExtentTestObject(){{\n");
                newTestObjects.Append($"SerialNumber = \"{toyVm.GetToy().SerialNumber}\",\n");
                newTestObjects.Append($"Rect = new WindowRect(){{Top={extV.Top}f, Right={extV.Right}f, Bottom={extV.Bottom}f, Left={extV.Left}f}},\n");
                newTestObjects.Append($"}};\n");
            }
            else
            {
                newTestObjects.Append($"var testObject{i} = new ComputeExtentTestObject(){{WasAbleToCompute = false, SerialNumber = \"{toyVm.GetToy().SerialNumber}\"}};\n\n");
            }

            newTestObjects.Append($"testCases.Add(testObject{i});\n\n");
        }

        /// <summary>
        /// Fits the main pane's camera to all of its graphics.
        /// </summary>
        public ICommand OnAutoscale => new DelegateCommand(() =>
        {
            Facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane.AutoScale();
        });

        /// <summary>
        /// Fits the camera to the selected view models only, passed as a list of objects.
        /// </summary>
        public ICommand OnAutoscaleToSelection => new DelegateCommand(() =>
        {
            var sel = Facade.SelectionManager.SelectedToyViewModels.Cast<object>().ToList();
            Facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane.AutoScale(sel);
        });

        /// <summary>
        /// Canvas variant of autoscale that keeps the spherical center, awaited inside an async
        /// command lambda.
        /// </summary>
        public ICommand OnAutoscaleGASC => new DelegateCommand(async () =>
        {

            await Facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane.GraphicsCanvas.AutoscaleAllObjectsAndKeepSphericalCenter();

        });

        /// <summary>
        /// Same canvas variant limited to the selected view models.
        /// </summary>
        public ICommand OnAutoscaleToSelectionGASC => new DelegateCommand(async () =>
        {
            var sel = Facade.SelectionManager.SelectedToyViewModels.Cast<object>().ToList();

            await Facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane.GraphicsCanvas.AutoscaleToObjectsAndKeepSphericalCenter(sel);

        });

        /// <summary>
        /// Marks the selected toys dirty in the compute engine without requesting a sweep;
        /// OnRequestSweep is the separate command for that.
        /// </summary>
        public ICommand OnMarkDirtySelected => new DelegateCommand(() =>
        {
            var toys = Facade.SelectionManager.SelectedToys;
            Facade.Building.ComputeEngine.MarkDirty(toys);
        });

        #region async updating

        /// <summary>
        /// Contains no await, so despite being async it runs synchronously on the caller's thread.
        /// With a selection it asks the pane manager to refresh those view models in all panes and
        /// reports the count, for example "Requested graphical update for 3 selected objects";
        /// otherwise it only shows a warning toast.
        /// </summary>
        private async void UpdateGraphicsForSelectedObjects()
        {
            var selectedVms = Facade.SelectionManager?.SelectedToyViewModels;
            if (selectedVms.HasElements())
            {
                Facade.GraphicsPaneMgr?.UpdateGraphicsForObjects(selectedVms); // update all toys in all panes

                var toast = new ShowToastPayload("Update Requested", $"Requested graphical update for {selectedVms.Count} selected objects");
                Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
            }
            else
            {
                var toast = new ShowToastPayload("Update Requested", "No selected objects, nothing to do.", ToastSeverity.Warning);
                Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
            }
        }

        #endregion async updating

        public ICommand OnRequestSweep => new DelegateCommand(() =>
        {
            Facade.RequestSweep();
        });

        #region Garbage Collection

        public ICommand OnTakeOutTheTrash => new DelegateCommand(() =>
        {
            // Shows the wait cursor for the whole collection; the using block restores the
            // previous cursor even if collection throws.
            using (new WaitCursor())
            {
                var stopwatch = Stopwatch.StartNew(); // To time exactly how long it takes to clean out the LOH - Large Object Heap
                // CompactOnce applies to the next blocking full collection only, after which the
                // runtime resets the setting to Default, so the compaction has to be set
                // immediately before the forced Collect.
                GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                
                GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, blocking: true); // Cleans up the Large Object Heap - memory gets fragmented after awhile and larger objects don't have room
                // Runs finalizers queued by the collection; the time reported in the toast covers
                // the collection and these finalizers together.
                GC.WaitForPendingFinalizers(); //Can help with underlying COM objects being released

                const string timeToCompleteGarbageCollection = "Took out the Trash";
                
                var toast = new ShowToastPayload(timeToCompleteGarbageCollection, $"Garbage Collection completed in {stopwatch.Elapsed.TotalMilliseconds} ms");
                Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
            }
        });

        #endregion

        #region dump diagnostics

        public ICommand OnDumpGraphicsDiagnosticFile => new DelegateCommand(() =>
        {
            // Every file from one run shares this timestamp and differs only by pane index, for
            // example ...-pane-0.hsf and ...-pane-1.hsf. The hh pattern is the 12-hour clock.
            var dateStr = DateTime.Now.ToString("yyyy_MM_dd_hh_mm_ss");
            var diagDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "gfx-diagnostic-files");
            var gfxFileCount = 0;

            // The folder is created before panes are checked, so it exists even when there are no
            // panes; in that case no file and no toast follow.
            Directory.CreateDirectory(diagDir);

            var panes = Facade.GraphicsPaneMgr?.GetPanes()?.ToList();
            if (!panes.HasElements()) return;

            for (var i = 0; i < panes.Count; i++)
            {
                var gfx = panes[i];
                var file = Path.Combine(diagDir, $"gfx-diagnostic-file-{dateStr}-pane-{i}.hsf");
                gfx.DumpDiagnosticFile(file);
                gfxFileCount++;
            }
            var toast = new ShowToastPayload("Save Completed", $"Saved {gfxFileCount} graphics diagnostic files");
            Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
        });

        #endregion

        #region export stuf

        public ICommand OnExportToCADFile => new DelegateCommand(async () =>
        {
            await Task.Run(async () =>
            {
                string filePath = null;
                var sfd = new SaveFileDialog() { AddExtension = true, OverwritePrompt = true, Title = "Export as CAD File" };
                var filter = ExportToCADFileCommand.GetCADExportFilterStringForFileDialog();
                sfd.Filter = filter;
                // Restores the filter the user chose last time; _lastFilterIdx is static, so the
                // choice persists across instances for the life of the process.
                sfd.FilterIndex = _lastFilterIdx;

                if (sfd.ShowDialog() == true)
                {
                    filePath = sfd.FileName;
                    // The filter index is remembered only when the dialog returns OK.
                    _lastFilterIdx = sfd.FilterIndex;
                }

                // Exports the toys behind every view model in the lookup, not just the selection;
                // the export runs only when a path was chosen and the list passes
                // IsValidAndNotNull.
                var items = Facade?.ViewModelManager.AllToyViewModels?.Select(t => t.GetToy())?.ToList();

                if (filePath != null && items.IsValidAndNotNull())
                {
                    var cmd = new ExportToCADFileCommand(Facade, Path.GetFileName(Facade.FilePathForDisplay), filePath,
                        items,
                        Facade.Building.Converter.DisplayFormatter.UnitsProfile);
                    await cmd.Run();
                }
            });
            var toast = new ShowToastPayload("Export to CAD Completed", "Exported Job Data to CAD File");
            Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
        });

        public ICommand OnExportToCADFileAllFormats => new DelegateCommand(async () =>
        {
            await Task.Run(async () =>
            {
                var exportDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "export-to-CAD-test");

                // Writes one file named test plus the extension for each supported format into a
                // fixed desktop folder. The formats run one after another, each awaited before the
                // next, with a progress toast such as "2 of 5" after each.
                var exportFormats = ExportToCADFileCommand.GetCADExportFileExtensions();

                var exportItems = Facade?.ViewModelManager.AllToyViewModels?.Select(t => t.GetToy())?.ToList();

                int numFormats = exportFormats.Count;
                int numExported = 0;

                foreach (var exportFormat in exportFormats)
                {
                    var filePath = Path.Combine(exportDir, $"test{exportFormat}");

                    var cmd = new ExportToCADFileCommand(Facade, Path.GetFileName(Facade.FilePathForDisplay), filePath,
                        exportItems,
                        Facade.Building.Converter.DisplayFormatter.UnitsProfile);

                    await cmd.Run();

                    var toast = new ShowToastPayload($"Export to CAD Completed {numExported + 1} of {numFormats}", $"Exported to {exportFormat}");
                    Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
                    numExported++;
                }

                var completedToast = new ShowToastPayload("Export to CAD Completed", $"Finished Export for {numExported} formats");
                Aggregator.GetEvent<ShowToastEvent>().Publish(completedToast);
            });
        });

        #endregion


        public ICommand ClearOutRecentInstruments => new DelegateCommand(() =>
        {
            // The list is cleared in memory first, and Save then persists the cleared profile;
            // reversing the two would save the old list.
            OverwriteSettingsProfile<InstrumentAppDefaultSettings>.Instance.RecentInstruments.Clear();
            OverwriteSettingsProfile<InstrumentAppDefaultSettings>.Save();
        });

        #region reload lst

        public ICommand ReloadLSTFile => new DelegateCommand(() =>
        {
            // Graphics of the primary instrument are removed before the null check and before the
            // availability check. If its plugin is not available, the model is not reloaded and
            // the graphics stay removed.
            var instrumentToyVm = Facade.InstManager.PrimaryHudModel;
            instrumentToyVm?.Graphics.RemoveGraphics();
            if (instrumentToyVm == null)
                return;
            var full = new PluginAndInst(instrumentToyVm.Toy.PluginId, instrumentToyVm.Toy.InstId);

            if (InstrumentPluginManager.IsAvailable(full))
            {
                var model = InstrumentManager.GetLocalModelData(full);
                // Stores a fresh list copied from the reloaded model's CAD groups, or null when no
                // local model data is returned, then redraws only this instrument's graphics.
                instrumentToyVm.Toy.LastKinematicModel = model?.CadGroupToBase.ToList();

                Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(instrumentToyVm.Yield());
            }
        });

        #endregion reload lst

        #region build test building graph

        public ICommand CreateTestBuilding => new DelegateCommand(async () =>
        {
            await Task.Run(async () =>
            {
                // Builds the test building through its command on a thread-pool thread; the click
                // returns before the command completes.
                var rootBuildingToyAddCommand = new CreateTestBuildingCommand(Facade);
                await rootBuildingToyAddCommand.Run();
            });

        });

        #endregion build test building graph

        #region mesh color

        public ICommand TestMeshColorization => new DelegateCommand(async () =>
        {
            await Task.Run(async () =>
            {
                // Runs the mesh colorization test command off the UI thread in the same way.
                var testMeshCommand = new TestMeshColorizationCommand(Facade);
                await testMeshCommand.Run();
            });
        });

        #endregion mesh color

        #region save CAD as HSF

        public ICommand SaveCADAsHSF => new DelegateCommand(async () =>
        {
            await Task.Run(async () =>
            {
                // Runs the save-as-HSF command off the UI thread in the same way.
                var saveCadAsHsf = new SaveCADAsHSFCommand(Facade);
                await saveCadAsHsf.Run();
            });
        });

        #endregion save CAD as HSF

        #region export local cloud data

        /// <summary>
        /// Writes one text file per selected Cloud. Each file holds three comment lines, with the
        /// transform's text and its row-major and column-major values, then one "x,y,z" line per
        /// point in the cloud's own frame. The counters are captured by the lambda and read after
        /// the await for the summary toast.
        /// </summary>
        public ICommand ExportLocalCloudDataToFiles => new DelegateCommand(async () =>
        {
            var numCloudsExported = 0;
            var numPointsExported = 0;
            await Task.Run(async () =>
            {
                var clouds = Facade?.SelectionManager?.SelectedToys?.OfType<Cloud>().ToList();

                if (clouds.HasElements())
                {
                    foreach (var cloud in clouds)
                    {
                        var frame = cloud.Transform;
                        var fileLines = new List<string>();

                        fileLines.Add($"// frame.ToString() == {frame}");

                        var sb = new StringBuilder();
                        var rowMajorArray = frame.GetAsRowMajorArray();
                        sb.Append("// var rowMajorArray = new double[] { ");
                        // Every value, including the last one, is followed by ", ", so a line
                        // reads like "{ a, b, }".
                        foreach (var m in rowMajorArray)
                            sb.Append($"{m}, ");

                        sb.Append("}");
                        fileLines.Add(sb.ToString());

                        sb = new StringBuilder();
                        var colMajorArray = frame.GetAsColMajorArray();
                        sb.Append("// var colMajorArray = new double[] { ");
                        foreach (var m in colMajorArray)
                            sb.Append($"{m}, ");

                        sb.Append("}");
                        fileLines.Add(sb.ToString());

                        var localPoints = cloud.GetAllPointsInCloudFrame();
                        if (localPoints.HasElements())
                        {
                            foreach (var pt in localPoints)
                            {
                                fileLines.Add($"{pt.x},{pt.y},{pt.z}");
                                numPointsExported++;
                            }
                        }


                        var outputDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Exported Local Cloud Data Files");
                        Directory.CreateDirectory(outputDir);
                        // D3 pads the running number to three digits: the first cloud goes to
                        // local-cloud-data-000.txt and the thirteenth to local-cloud-data-012.txt.
                        // A file with the same name from an earlier run is replaced.
                        var testFilename = @"local-cloud-data-" + numCloudsExported.ToString("D3") + ".txt";
                        var path = Path.Combine(outputDir, testFilename);

                        File.WriteAllLines(path, fileLines);

                        numCloudsExported++;
                        var toast = new ShowToastPayload("Export Local Cloud Data", $"Exported {numCloudsExported} of {clouds.Count} clouds", ToastSeverity.Details);
                        Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
                    }
                }
            });
            var toast = new ShowToastPayload("Export Local Cloud Data", $"Exported {numPointsExported} points in {numCloudsExported} clouds");
            Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
        });

        #endregion export local cloud data

        #region building change processor stuf

        public ICommand PauseBuildingChangeProcessor => new DelegateCommand(async () =>
        {
            await Task.Run(async () =>
            {
                // Pauses the building change queue from a thread-pool thread;
                // ResumeBuildingChangeProcessor is the matching call.
                Facade.PauseBuildingChangeQueue();
                var toast = new ShowToastPayload("BuildingChangeProcessor Paused", $"Change Processor Paused");
                Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
            });
        });

        public ICommand ResumeBuildingChangeProcessor => new DelegateCommand(async () =>
        {
            await Task.Run(async () =>
            {
                Facade.ResumeBuildingChangeQueue();
                var toast = new ShowToastPayload("BuildingChangeProcessor Resumed", $"Change Processor Resumed");
                Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
            });
        });

        #endregion building change processor stuf

        private static void DumpToyVms(IEnumerable<IToyViewModel> toyVms)
        {
            // Pairs each toy view model with its bindable name text and hands the pairs to
            // DumpObjects under the label ToyVmObjectDump.
            toyVms.DumpObjects(toyVm => (toyVm, toyVm.Name.BindableText), @"ToyVmObjectDump");
        }

        #region ux

        public ICommand UXSandbox => new DelegateCommand(async () =>
        {
            // Resolves the UX developer view from the shared injector and awaits showing it.
            await GarsaliaLightVmBase.Injector.GetInstance<IUxDeveloperView>().Show();
        });

        public ICommand ShowToaster => new DelegateCommand(async () =>
        {
            var smallToastWithHtmlPrompts = new TopShowToastPayload($@"Measure optional points{Environment.NewLine} for ""The Toy""");
            // Publishes through the aggregator resolved from the IoC container rather than through
            // Aggregator; the message contains a line break from Environment.NewLine.
            IoC.Current.Container.GetInstance<IEventAggregator>().GetEvent<ShowToastEvent>().Publish(smallToastWithHtmlPrompts);
        });

        public ICommand ShowSideToaster => new DelegateCommand(async () =>
        {
            var toast = new ShowToastPayload("Testing Testing",
                "Lorem ipsum dolor sit amet, quo bonorum splendide urbanitas id, eum at primis torquatos, no mel stet omnes deleniti. Pri cu repudiare iracundia, vix cu accusam consectetuer. Usu ad iudico dolore nostrud, at sit tota voluptatum definitionem.");

            // Customises the side toast with an icon and brush resource keys, a 22-unit icon
            // height and a 60-second duration.
            toast.ToastIcon = "CylinderIcon";
            toast.ToastColor = "WarningBrush";
            toast.ToastIconHeight = 22;
            toast.ToastDuration = new TimeSpan(0, 0, 60);

            IoC.Current.Container.GetInstance<IEventAggregator>().GetEvent<ShowToastEvent>().Publish(toast);
        });
        
        #endregion ux

        #region popup graphics

        public ICommand PopupGraphics => new DelegateCommand(async () =>
        {
        });

        #endregion popup graphics

        #region graphics update

        public ICommand UpdateSelectedObjects => new DelegateCommand(() =>
        {
            UpdateGraphicsForSelectedObjects();
        });

        /// <summary>
        /// Logs each pane index followed by one line per object that has graphics in that pane, for
        /// example ... object 0, PointToyViewModel, "P1"; the quoted name is added only for toy
        /// view models.
        /// </summary>
        public ICommand EnumerateObjectsWithGraphicsInPanes => new DelegateCommand(async () =>
        {
            var graphicsPaneMgr = Facade?.GraphicsPaneMgr;
            var graphicsPanes = graphicsPaneMgr?.GetPanes()?.ToList();
            if (graphicsPanes.HasElements())
            {
                for (var i = 0; i < graphicsPanes.Count; i++)
                {
                    logger.Trace($"pane {i}");
                    var gfxPane = graphicsPanes[i];
                    var itemList = gfxPane.GetObjectsWithGraphicsInPane();
                    if (itemList.HasElements())
                    {
                        for (var j = 0; j < itemList.Count; j++)
                        {
                            var item = itemList[j];
                            var msg = $"... object {j}, {item.GetType().Name}";
                            if (item is IToyViewModel toyVm)
                                msg += $", \"{toyVm.Name.BindableText}\"";
                            logger.Trace(msg);
                        }
                    }
                }
            }
        });

        #endregion graphics update

        #endregion Commands

        #region private fields

        /// <summary>
        /// Static so that the static helpers in this class can log through the same logger.
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("DeveloperEntityViewModel");
        /// <summary>
        /// Starts at -1 and is updated only by OnExportToCADFile after a successful save dialog.
        /// </summary>
        private static int _lastFilterIdx = -1;

        #endregion private fields


        #region main features

        public override string Title => "Developer Options";

        #region big string of clipboard text

        public string BuildingHierarchy(Cubby topCubby)
        {
            // Depth 0 starts the indentation of the hierarchy text at the given cubby.
            return "BuildingHierarchy=========================\n\n" + topCubby.GetChildrenHierarchy(0);
        }

        public string CubbyVmHierarchy(ICubbyViewModel topCubbyVm)
        {
            return "CubbyVmHierarchy=========================\n\n" + topCubbyVm.GetChildrenHierarchyFromCubbyVm(0);
        }

        /// <summary>
        /// Recomputed on every get, so the text always reflects the current view-model lookup.
        /// </summary>
        public string UIToyLookupHierarchy => "UI ToyLookup Hierarchy==============================\n\n" + GetToysAndToyViewModelsFromLookup();

        /// <summary>
        /// Walks every toy under the building root. For each toy it writes the name, adds a marker
        /// when any holder is disconnected, then writes one "+ holder" line per holder, with a
        /// blank line between toys. A toy "A" held by one disconnected cubby C1 gives
        /// "A\t******DISCONNECTED HOLDER!!******\n\t+ C1\n\n".
        /// </summary>
        public string GetAllToysAndHolders
        {
            get
            {
                var toys = Facade.Building.Root.GetDescendentToysOfType<Toy>();

                var txt = "";
                foreach (var toy in toys)
                {
                    txt += toy.Name;
                    var holders = toy.GetWhoHoldsMe();
                    if (holders.Any(t => t.IsDisconnected()))
                    {
                        txt += "\t******DISCONNECTED HOLDER!!******";
                    }
                    foreach (var h in holders)
                    {
                        txt += "\n\t+ ";
                        if (h is Toy hToy)
                        {
                            txt += $"{hToy}";
                        }
                        // Connected and disconnected cubby holders print the same way; only the
                        // marker after the toy name shows that a disconnected holder exists.
                        if (h is Cubby hCubby)
                        {
                            if (hCubby.IsDisconnected())
                            {
                                txt += $"{hCubby}";
                            }
                            else
                            {
                                txt += $"{hCubby}";
                            }
                        }

                    }

                    txt += "\n\n";
                }

                return txt;
            }
        }

        /// <summary>
        /// Same layout as GetAllToysAndHolders, but the toys come from the view-model lookup
        /// instead of the building graph, so comparing the two texts shows toys that appear in only
        /// one of them.
        /// </summary>
        public string GetToysAndToyViewModelsFromLookup()
        {
            var toys = Facade.ViewModelManager.AllToyViewModels.Select(tvm => tvm.GetToy()).ToList();

            var txt = "";
            foreach (var toy in toys)
            {
                txt += toy.Name;
                var holders = toy.GetWhoHoldsMe();
                if (holders.Any(t => t.IsDisconnected()))
                {
                    txt += "\t******DISCONNECTED HOLDER!!******";
                }
                foreach (var h in holders)
                {
                    txt += "\n\t+ ";
                    if (h is Toy hToy)
                    {
                        txt += $"{hToy}";
                    }
                    if (h is Cubby hCubby)
                    {
                        if (hCubby.IsDisconnected())
                        {
                            txt += $"{hCubby}";
                        }
                        else
                        {
                            txt += $"{hCubby}";
                        }
                    }

                }

                txt += "\n\n";
            }

            return txt;
        }




        #endregion big string of clipboard text

        #region Copy hierarchy to clipboard

        /// <summary>
        /// can be used to get two hierarchy strings
        /// <para>All in hierarchy - write to text file button</para>
        /// <para>Big string of clipboard text - the stuff to copy into the unit test building</para>
        /// </summary>
        public ICommand CopySelectedDownHierarchysToClipboard => new DelegateCommand(async () =>
        {
            // Starts from the first selected cubby view model and does nothing when none is
            // selected. The text goes to a temp file that is then opened, not to the clipboard,
            // and its lookup section covers all toys rather than just the selection.
            var cubbyVm = Facade.SelectionManager.SelectedCubbyViewModels.FirstOrDefault();
            if (cubbyVm == null) return;

            var cubby = cubbyVm.Cubby;
            
            var copyToClipboardString = $"{BuildingHierarchy(cubby)}\n\n" +
                                        $"{CubbyVmHierarchy(cubbyVm)}\n\n" +
                                        $"{UIToyLookupHierarchy}";

            WriteContentsToTempFileAndOpen("Hierarchy", copyToClipboardString, true);
        });

        public ICommand CopyHierarchysToClipboard => new DelegateCommand(async () =>
        {
            // this is the buildy outline used in the unittest building - paste that later
            var copyToClipboardString = $"{BuildingHierarchy(Facade.Building.Root)}\n\n" +
                                        $"{CubbyVmHierarchy(Facade.Root)}\n\n" +
                                        $"{UIToyLookupHierarchy}";

            WriteContentsToTempFileAndOpen("Hierarchy", copyToClipboardString, true);
        });

        public ICommand ViewmodelCount => new DelegateCommand(async () =>
        {
            // Reports the number of descendant cubbies, obtained with three false flags, and the
            // number of toys under the building root, written to a temp file.
            var cubbies = Facade.Building.Root.GetAllDescendents(false, false, false).Count;

            var toys = Facade.Building.Root.GetDescendentToysOfType<Toy>().Count;

            var showstr = $"Cubby Count: {cubbies}\nToy Count: {toys}";

            WriteContentsToTempFileAndOpen("Viewmodel Count", showstr, true);
        });

        #endregion Copy hierarchy to clipboard

        #region see disconnected holders

        public ICommand SeeAllToysAndHolders => new DelegateCommand(async () =>
        {
            // The text is built on the calling thread before the file is written and opened.
            var toysAndHolders = GetAllToysAndHolders ?? "";
            WriteContentsToTempFileAndOpen("AllToysAndHolders", toysAndHolders, true);
        });

        #endregion see disconnected holders

        public ICommand OpenSettingsFolder => new DelegateCommand(async () =>
        {
            var appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var garsaliaStuff = @"ZenmeRen\Inspire\Settings";
            var fullpath = Path.Combine(appdata, garsaliaStuff);

            // Opens the settings folder under the roaming application data folder with the shell
            // "open" verb, which shows it in the file explorer.
            Process.Start(new ProcessStartInfo
            {
                FileName = fullpath,
                UseShellExecute = true,
                Verb = "open"
            });
        });

        public ICommand RefreshAllAndFileNew => new DelegateCommand(async () =>
        {
            var testBuildingCmd = new CreateTestBuildingCommand(Facade);

            // Builds the test building synchronously, asks for a refresh of every toy view model,
            // and only then starts a new file.
            testBuildingCmd.Do();

            Facade.ViewModelManager.AllToyViewModels.ForEach(t =>
            {
                Facade.RequestRefresh(t);
            });
            
            await FacadelessRunner.RunNewFile();
        });

        public ICommand SerializeBuilding => new DelegateCommand(async () =>
        {
            using var ms = new MemoryStream();
            // The building is serialized into memory before the dialog is shown, so serialization
            // runs even when the user cancels; the bytes are written only on OK, and
            // FileMode.Create replaces an existing file.
            BlurSerializer.Serialize(ms, Facade.Building, false);
            ms.Seek(0, SeekOrigin.Begin);

            var sfd = new SaveFileDialog();
            if (sfd.ShowDialog() == true)
            {
                using var fs = new FileStream(sfd.FileName, FileMode.Create, FileAccess.Write);
                ms.WriteTo(fs);
            }
        });

        #region Open Toychest Command

        public ICommand OpenToyChest => new DelegateCommand(async () =>
        {
            // Adds a "Toy Chest" node, then one instance of every exported, concrete, non-obsolete
            // Toy subclass from the assembly that defines Construction, in name order. Only types
            // with a public parameterless constructor are used, because GetConstructors returns
            // public constructors only.
            var toy = Facade.Building.AddNode("Toy Chest").Data;

            foreach (var type in Assembly.GetAssembly(typeof(Construction)).ExportedTypes.Where(t => !t.IsAbstract && typeof(Toy).IsAssignableFrom(t)).Where(t => !t.GetCustomAttributes().Any(a => a is ObsoleteAttribute)).OrderBy(t => t.Name).Distinct().Where(t => t.GetConstructors().Any(c => c.GetParameters().Length == 0)))
            {
                Toy dev = null;
                try
                {
                    // A MissingMethodException, or a result that is not a Toy, is logged and the
                    // type is skipped; any other exception from a constructor ends the whole loop.
                    dev = Activator.CreateInstance(type) as Toy;
                }
                catch (MissingMethodException)
                {
                    dev = null;
                }

                if (dev == null)
                {
                    logger.Debug($"--Could not make toy of type: {type}");
                    continue;
                }
                dev.Name = type.Name;

                // Each instance gets its own Cubby and is named after its type; metrology toys get
                // their required children only after being added to the node.
                toy.AddChild(new Cubby(dev));

                if (dev is MetrologyBuildingToy metrologyTo)
                    metrologyTo.MakeRequiredChildren();

            }
        });

        #endregion

        #region Dump Building Structure

        public ICommand DumpBuildingStructure => new DelegateCommand(async () =>
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "BuildingStructure");
            var helper = new DumpBuildingStructureHelper();
            helper.Run(Facade, path);
        });

        #endregion 

        #region dev serialization stuff

        public ICommand GetFieldAndPropsBeforeAndAfterSerialization => new DelegateCommand(async () =>
        {
            // With these local settings, each toy behind the view-model lookup is handed to the
            // inspection helper, and the view models themselves are not; typesIncluded is passed
            // by ref so the helper can add to it.
            var typesIncluded = new List<Type>();
            bool shouldLookAtToyInBuilding = true;
            bool shouldLookAtToyVm = false;
            int numOfSameObjectTypeSearched = 1;
            foreach (var toyVm in Facade.ViewModelManager.AllToyViewModels)
            {
                if (typesIncluded.Count(t => t.GetType() == toyVm.GetToy().GetType()) <= numOfSameObjectTypeSearched)
                {
                    if (shouldLookAtToyVm)
                    {
                        InspectObjectsHelperMethods.InspectAndCompareBeforeAndAfterSerialization(Facade, toyVm, toyVm.Name.BindableText ?? "", ref typesIncluded);
                    }

                    if (shouldLookAtToyInBuilding)
                    {
                        InspectObjectsHelperMethods.InspectAndCompareBeforeAndAfterSerialization(Facade, toyVm.GetToy(), toyVm.GetToy().Name ?? "", ref typesIncluded);
                    }
                }
            }
        });

        #endregion

        #region dev dump toys stuff

        private static void DumpToys(IEnumerable<IToyViewModel> toyVms)
        {
            // Same as DumpToyVms, but it dumps the toys behind the view models, paired with the
            // toys' own names, under the label ToyObjectDump.
            toyVms.DumpObjects(toyVm => (toyVm.GetToy(), toyVm.GetToy().Name), @"ToyObjectDump");
        }


        /// <summary>
        /// The four dump commands differ only in the source (all view models or the selection) and
        /// in whether the toys or their view models are dumped.
        /// </summary>
        public ICommand DumpAllToys => new DelegateCommand(async () =>
        {
            DumpToys(Facade.ViewModelManager.AllToyViewModels);
        });

        public ICommand DumpSelectedToys => new DelegateCommand(async () =>
        {
            DumpToys(Facade.SelectionManager.SelectedToyViewModels);
        });

        public ICommand DumpAllToyVms => new DelegateCommand(async () =>
        {
            DumpToyVms(Facade.ViewModelManager.AllToyViewModels);
        });

        public ICommand DumpSelectedToyVms => new DelegateCommand(async () =>
        {
            DumpToyVms(Facade.SelectionManager.SelectedToyViewModels);
        });

        #endregion

        #region test for command slowdown

        public ICommand TestForCommandSlowdown => new DelegateCommand(() =>
        {
            for (var i = 0; i < NumberOfCommandsToCreate; i++)
            {
                // Each iteration creates a construction with a new CircleBehavior under DataNode,
                // so the time taken per command can be compared as the count grows.
                var createCircleCommand = new CreateConstructionCommand(Facade, new CircleBehavior(), true, Facade.Building.DataNode);

                createCircleCommand.Run();
            }

        });

        #endregion

        #region Target toys NVectors to text area

        public ICommand TargetToysNVectorsToTextForAllFeatures => new DelegateCommand(async () =>
        {
            // Selects constructions whose input bucket contains at least one TargetToy and lists,
            // for each one, its name followed by one target position per line, with a blank line
            // between constructions.
            var allFeatures = Facade.Building.Root.GetDescendentToysOfType<Construction>().Where(t => t.GetInputBucket().GetDescendentToysOfType<TargetToy>().Any()).Distinct();
            var txt = "";
            foreach (var feature in allFeatures)
            {
                txt += feature.Name+"\n";
                var targetVectors = feature.GetInputBucket().GetDescendentToysOfType<TargetToy>().Select(p => p.Point).ToList();
                foreach (var tVect in targetVectors)
                {
                    txt += $"{tVect}\n";
                }
                txt += "\n";
            }

            // The clipboard gets the hierarchy text starting from the first holder of the DataNode
            // toy plus the cubby view-model hierarchy, while the vector list goes to a temp file.
            Clipboard.SetText(BuildingHierarchy(Facade.Building.DataNode.GetToy().GetFirstHolderOfMe()) + "\n\n" + CubbyVmHierarchy(Facade.DataNode));
            WriteContentsToTempFileAndOpen("Vectors", txt, true);
        });

        #endregion

        #region Shutdown all instances of inspire

        public ICommand ShutdownAllInstancesOfInspire => new DelegateCommand(async () =>
        {
            Process current = Process.GetCurrentProcess();

            var processes = Process.GetProcesses();

            // Kills every other process with the fixed process name, excluding this one by process
            // id; Kill ends them immediately without letting them save. This process is killed
            // only if the user answers Yes.
            foreach (Process p in processes.Where((t) => (t.ProcessName == "Inspire") && (current.Id != t.Id)))
            {
                p.Kill();
            }

            var msgBoxResult = MessageBox.Show("Close this instance too?", "...", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (msgBoxResult == MessageBoxResult.Yes)
            {
                current.Kill();
            }
        });

        #endregion

        public ICommand CheckForCurrentlySubscribedTokens => new DelegateCommand(async () =>
        {
            // Reads the base view model's private static _tokens dictionary through reflection;
            // for a static field the instance passed to GetValue is ignored.
            var @field = typeof(GarsaliaLightVmBase).GetField("_tokens", BindingFlags.NonPublic | BindingFlags.Static);
            var dict = @field.GetValue(this) as GarsaliaThreadSafeDictionary<WeakReference<GarsaliaLightVmBase>, GarsaliaThreadSafeList<IDisposable>>;

            var listStr = new List<string>();
            foreach (var kvp in dict)
            {
                // Entries whose weak reference target has been collected are skipped. The
                // remaining ones become lines such as "PointToyViewModel - 3", giving the type
                // name and the number of disposables stored for that instance, sorted before
                // writing.
                kvp.Key.TryGetTarget(out var garsaliaLight);
                if (garsaliaLight != null)
                    listStr.Add($"{garsaliaLight.GetType().Name} - {kvp.Value.Count}");
            }

            listStr.Sort();
            var logfileContent = string.Join("\n", listStr);

            WriteContentsToTempFileAndOpen("_tokens", logfileContent, true);
        });

        public ICommand TestProjectionOffsetCompensationResults => new DelegateCommand(() =>
        {
            // Fire and forget: the results display runs on a thread-pool thread and the command
            // returns at once.
            Task.Run(() =>
            {
                var projectionComp = new DisplayProjectionOffsetCompensationResults(Facade);
                projectionComp.ShowResults();
            });
        });

        public ICommand DumpGDTProviderErrorStringsAsResx => new DelegateCommand(() =>
        {
            ProviderStubHub.GDTAnalysis.DumpProviderErrorStringsAsResx();
        });

        public ICommand MakeCopyOfSelectedObject => new DelegateCommand(async () =>
        {
            var selectedToy = Facade.SelectionManager.SelectedToys.OfType<MetrologyBuildingToy>();
            foreach (var toy in selectedToy)
            {
                // Each selected metrology toy is copied and added under its name plus " (Copy)"; a
                // single sweep is requested after all copies are added.
                var copy = toy.MakeCopy();
                Facade.Building.AddToy($"{toy.Name} (Copy)", copy);
            }

            Facade.RequestSweep();
        });

        public ICommand GetKeysForCommand => new DelegateCommand(async () =>
        {
            var translator = new ManageResourcesViewModel();
            // Makes a resource version for the zh-Hans culture from the BuildingStrings resource
            // type.
            translator.MakeTranslatedVersionOfResource(@"zh-Hans", typeof(BuildingStrings));
        });

        public ICommand ShowScriptingCommands => new DelegateCommand(async () =>
        {
            var scriptingCommands = new ShowScriptingCommandsViewModel();
            await scriptingCommands.Show();
        });

        public ICommand CreateWixPackage => new DelegateCommand(async () =>
        {
            var creator = new WixPackageCreatorViewModel();
            // Builds the package synchronously on the calling thread; the lambda has no await.
            creator.CreatePackage();
        });

        public ICommand ShowBlockUserInterationDialog => new DelegateCommand(async () =>
        {
            Task.Run(() =>
            {
                var progressBehavior = new ProgressDialogBehavior() {LocalizedHeader = "Counting to 5 million", LocalizedMessage = "If you see this, I haven't started yet", IsModal = true}.ShowsDialogImmediately();

                // blocker is declared as null before it is assigned so that the cancel callback
                // can refer to the variable that holds the dialog being constructed.
                StatusDialogViewModel blocker = null;
                var running = true;
                blocker = new StatusDialogViewModel(progressBehavior, null, null, () =>
                {
                    // Cancelling clears running so the loop stops sending updates, shows a
                    // farewell status for about one second and completes the dialog; the loop
                    // itself keeps iterating silently to the end.
                    running = false;
                    blocker.UpdateStatus("I've been canceled!", "Going away in a second....");
                    Thread.Sleep(1000);
                    blocker.Completed();
                });
                // Counts from 0 to 5,000,000 inclusive, sending every number as a status update
                // while running is true; the dialog is completed here only when it was not
                // cancelled.
                for (var i = 0; i < 5000001; i++)
                {
                    if (running)
                    {
                        blocker.UpdateStatus($"{i}");
                    }
                }
                if (running)
                    blocker.Completed();
            });


        });

        public ICommand SendPacketToInstrument => new DelegateCommand(async () =>
        {
            var instrumentToyViewModels = Facade.ViewModelManager.AllToyViewModelsOfType<InstrumentToyViewModel>();

            // Sends the same made-up power-source update to every instrument view model whose Type
            // is not the excluded InstType value. The update lists one mains source at 100,
            // batteries at 88 and 12.5, a battery charging at 29.4, a PoE source at 100 and an
            // entry of the bad-power type at 0.
            foreach (var liveInst in instrumentToyViewModels.Where((inst) => inst.Type != InstType.JuniperTSeries))
            {
                var packetMessage = new InstPakPowerSourceUpdate();

                var powerSource = new PowerSource(new PowerObject("testMains1", PowerType.Mains, 100));

                powerSource.PowerObjects.Add(new PowerObject("testBattery1", PowerType.Battery, 88));
                powerSource.PowerObjects.Add(new PowerObject("testBattery2", PowerType.Battery, 12.5));

                var chargingBatteryPowerObject = new PowerObject("testChargingBattery", PowerType.Battery, 26.8);
                chargingBatteryPowerObject.SetPowerLevel(29.4); // battery is low but charging
                chargingBatteryPowerObject.SetChargingStateOn();

                powerSource.PowerObjects.Add(chargingBatteryPowerObject);

                powerSource.PowerObjects.Add(new PowerObject("testPOE", PowerType.PoE, 100));
                powerSource.PowerObjects.Add(new PowerObject("testBatteryProblem", PowerType.BadPowerRequestedBySystem, 0));

                packetMessage.powerSourceInfo = powerSource;
                // Nothing is queued for an instrument that has no live instrument view model.
                liveInst.LiveInstrumentVM?.AddToInterfaceQueue(packetMessage);
            }
        });

        public ICommand AddAndCancelAlignment => new DelegateCommand(async () =>
        {
            // Repeats an add-then-cancel alignment workflow 1000 times. Before each round it
            // checks the first Node child of DataNode for child view models whose private
            // _disposed flag is set, and a hit is logged as a failure and ends the loop. Fatal
            // level is used for the progress markers.
            for (int i = 0; i < 1000; i++)
            {
                var node = Facade.DataNode.Children.FirstOrDefault(c => c.GetToy() is Node);
                var disposedChildren = node?.Children.Where(HasBeenDisposed).ToList();
                if (disposedChildren != null && disposedChildren.Any())
                {
                    logger.Fatal($"------------Failed, cubbyVm for cub: {disposedChildren.First()} still hanging around..");
                    break;
                }

                logger.Fatal("StartNew--------------------------------------------------------------------------------------------------------------------------");
                // Takes the first instrument whose Type is not the excluded value; First throws
                // when no such instrument exists.
                var inst = Facade.ViewModelManager.AllToyViewModelsOfType<InstrumentToyViewModel>().Where((inst) => inst.Type != InstType.JuniperTSeries).First().Toy;

                var instHolder = new ToyHolder<Instrument>() {Toy = inst};
                var align = new AlignmentHolder(() => new AlignmentBestFit(), instHolder);
                var alignStep = new AddAlignmentStep(Facade, align);

                // The alignment step is followed by CancelPromptStep, so every workflow is
                // cancelled right after the alignment step.
                var workflow = new PromptWorkflow(Facade, new List<IPromptStep>() {alignStep, new CancelPromptStep(Facade)}, () => "test");
                Facade.PromptingManager.BeginPrompt(workflow);

                // Waiting for the prompt queue, demanding a sweep and waiting for the building
                // change queue ensures the next round's disposal check sees the state after the
                // cancel has been processed.
                Facade.PromptingManager.WaitForPromptQueueToCatchUp();
                Facade.DemandSweep();
                Facade.WaitForBuildingChangeQueueToCatchUp();
            }

            Facade.DemandSweep();
            Facade.WaitForBuildingChangeQueueToCatchUp();

            // Reads the private _disposed field through reflection; a missing field or a value
            // that is not a bool counts as not disposed.
            static bool HasBeenDisposed(ICubbyViewModel cubbyVm)
            {
                return ReflectionExtensions.FindValue(cubbyVm, "_disposed") is bool disposed && disposed;
            }
        });

        /// <summary>
        /// Prompt step that cancels the running prompt as soon as it begins, before running the
        /// base OnBegin, and copies itself as a new instance; AllowedSelectionModes is a get-only
        /// property left at its default value.
        /// </summary>
        private class CancelPromptStep : SelectionStep
        {
            protected override IPromptStep OnMakeCopy()
            {
                return new CancelPromptStep(Facade);
            }

            protected override void OnBegin()
            {
                Facade.PromptingManager.CancelPrompt();
                base.OnBegin();
            }

            public CancelPromptStep(IFacade facade) : base(facade, () => "test")
            {
            }

            public override SelectionManager.SelectionModes AllowedSelectionModes { get; }
        }

        /// <summary>
        /// Face-operation step in component-select mode that passes each selected object, cast to
        /// CadComponentSelection, to the callback; a selected object of another type makes the cast
        /// throw. It returns a copy of itself as the next step, so selection repeats until the
        /// workflow ends.
        /// </summary>
        private class ExtractComponentInfoFromCADExtract : FaceOperationStep
        {
            private readonly Action<CadComponentSelection> _componentSelected;

            public ExtractComponentInfoFromCADExtract(IFacade facade, Action<CadComponentSelection> componentSelected) : base(facade, CadFaceOperation.SelectComponent, false, null, false)
            {
                _componentSelected = componentSelected;
            }

            protected override IPromptStep OnMakeCopy()
            {
                return new ExtractComponentInfoFromCADExtract(Facade, _componentSelected);
            }

            protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
            {
                foreach (var componentSelection in selectedObjects.Cast<CadComponentSelection>().ToList())
                {
                    _componentSelected(componentSelection);
                }

                return this.MakeCopy().YieldList();
            }
        }

        public ICommand TestSA9095 => new DelegateCommand(async () => await Task.Run(async () =>
        {
            // Resolves the facade from the shared injector instead of using the Facade property,
            // then works on the first geometry construction whose behavior is a circle.
            var facade = GarsaliaLightVmBase.Injector.GetInstance<IFacade>();

            var gcp = facade.ViewModelManager.AllToyViewModelsOfType<GeometryConstructionToyViewModel>()
                .FirstOrDefault(g => g.Toy.GetActualBehavior() is CircleBehavior);
            var circle = (gcp?.Toy.GetActualBehavior() as CircleBehavior);
            // Nothing is done when no geometry construction with CircleBehavior exists, because
            // gcp and circle are then null.
            if (circle == null) return;
            // Flips the make-output setting for unordered children, then undoes and redoes that
            // command 100 times, awaiting each call so the steps never overlap.
            var existingOption = circle.Settings.GetMakeOutput((PrescribedChild) GeometryConstruction.ChildrenTypes.UnorderedChildren);
            var cmd = new SetMakeOutputCommand(facade, new List<Construction> {gcp.Toy}, !existingOption, (PrescribedChild) GeometryConstruction.ChildrenTypes.UnorderedChildren);
            await cmd.Run();
            for (int i = 0; i < 100; i++)
            {
                await facade.CommandRunner.Undoer.UndoLast.ExecuteAsync(null);
                await facade.CommandRunner.Redoer.RedoLast.ExecuteAsync(null);
            }
        }));

        public ICommand OpenSAIFilesInDirectory => new DelegateCommand(async () =>
        {
            // Loads the files found in a directory with the fit-graphics step and starts running
            // immediately.
            ShowFindExceptionsViewModel(TestingLoop.LoadSAIFiles, new List<LoopOperations> { LoopOperations.FitGraphics}, true);
        });

        public ICommand ImportSAIFilesInDirectory => new DelegateCommand(async () =>
        {
            // Same as the load command, but it imports the files instead of loading them.
            ShowFindExceptionsViewModel(TestingLoop.ImportSAIFiles, new List<LoopOperations> { LoopOperations.FitGraphics}, true);
        });

        public ICommand FindExceptions => new DelegateCommand(async () =>
        {
            // Loads files with three operations per file and opens the window without starting, so
            // the user starts the run.
            ShowFindExceptionsViewModel(TestingLoop.LoadSAIFiles, new List<LoopOperations>{LoopOperations.FitGraphics, LoopOperations.DeleteAllAndUndo, LoopOperations.ScrollThroughTree}, false);
        });

        private void ShowFindExceptionsViewModel(TestingLoop testingLoop, List<LoopOperations> loopOperations, bool run)
        {
            // Shows the window without waiting for it, and then starts the run by setting Running
            // when run is true.
            var showFindExceptionsViewModel = new FindExceptionsViewModel(new FindExceptions(testingLoop, loopOperations));
            showFindExceptionsViewModel.ShowAndForget();
            if (run)
            {
                showFindExceptionsViewModel.FindExceptions.Running = true;
            }
        }


        #region helper classes

        /// <summary>
        /// Replaces the application-wide override cursor with the wait cursor until disposed, then
        /// restores whatever override was there before, including null. Used in a using block so
        /// the cursor comes back even on exceptions; nested instances restore in reverse order.
        /// </summary>
        public class WaitCursor : IDisposable
        {
            private Cursor _previousCursor;

            public WaitCursor()
            {
                _previousCursor = Mouse.OverrideCursor;

                Mouse.OverrideCursor = Cursors.Wait;
            }

            public void Dispose()
            {
                Mouse.OverrideCursor = _previousCursor;
            }
        }

        #endregion

        public static string WriteContentsToTempFileAndOpen(string infoName, string content, bool open = true)
        {
            // Builds a temp-folder path from the info name without directory or extension, an
            // underscore, a millisecond timestamp and ".txt", for example
            // Hierarchy_yyyyMMddHHmmssfff.txt. GetTempPath ends with a separator, so plain
            // concatenation gives a valid path. The content is written, the file is opened with
            // its associated program when open is true, and the path is returned.
            var tempDir = @$"{Path.GetTempPath()}{Path.GetFileNameWithoutExtension(infoName)}_{DateTime.Now.ToString("yyyyMMddHHmmssfff")}.txt";

            using (var sw = new StreamWriter(tempDir))
            {
                sw.Write(content);
            }

            if (open)
            {
                Process.Start(new ProcessStartInfo(tempDir) { UseShellExecute = true });
            }

            return tempDir;
        }

        /// <summary>
        /// Runs the compare executable at the fixed path with both file paths quoted, so paths
        /// containing spaces stay single arguments. It shows no window, echoes its standard output
        /// to the console line by line, and blocks until it exits.
        /// </summary>
        public static void BeyondCompareFiles(string file1, string file2)
        {
            // hard-coding for now
            var bcompLocation = @"C:\Program Files\Beyond Compare 4\BComp.exe";

            try
            {
                var fileLocations = $"\"{file1}\" \"{file2}\"";
                var process = new Process
                {
                    EnableRaisingEvents = true,
                };

                var info = new ProcessStartInfo(bcompLocation, fileLocations)
                {
                    CreateNoWindow = true,
                    ErrorDialog = false,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                };

                process.OutputDataReceived += (s, e) =>
                {
                    Console.WriteLine(e.Data);
                };

                process.StartInfo = info;
                process.Start();

                process.BeginOutputReadLine();
                process.WaitForExit();
                process.CancelOutputRead();
            }
            catch
            {
                // Any failure, such as a missing executable, shows a toast naming the fixed path
                // and this method (frame 0 of a new stack trace is the current method), then opens
                // each file with its associated program.
                var methodInfo = new StackTrace().GetFrame(0).GetMethod();
                var toast = new ShowToastPayload("Could not Find Beyond Compare", $"Could not find beyond compare, hard coded to {bcompLocation}. I am located in {methodInfo}", ToastSeverity.Bad);
                IoC.Current.Container.GetInstance<IEventAggregator>().GetEvent<ShowToastEvent>().Publish(toast);
                Process.Start(new ProcessStartInfo(file1) { UseShellExecute = true });
                Process.Start(new ProcessStartInfo(file2) { UseShellExecute = true });
            }
        }

        public ICommand SerializeCADModelInfo => new DelegateCommand(async () =>
        {
            var toys = Facade.SelectionManager.SelectedToys;
            CADToy cadToy;
            // Requires exactly one selected toy and requires it to be a CADToy; any other
            // selection throws NotImplementedException before the dialog is shown.
            if (toys.Count == 1 && toys.First() is CADToy ct)
            {
                cadToy = ct;
            }
            else
                throw new NotImplementedException();

            var sfd = new SaveFileDialog();
            if (sfd.ShowDialog() == true)
            {
                // A failure while opening or serializing is caught and nothing is reported;
                // FileMode.Create replaces an existing file.
                try
                {
                    using var fs = new FileStream(sfd.FileName, FileMode.Create, FileAccess.Write);
                    BlurSerializer.Serialize(fs, cadToy.Model, false);
                }
                catch
                {
                }
            }
        });

        public ICommand GetCADComponentSelection => new DelegateCommand(async () =>
        {
            var extractComponent = new ExtractComponentInfoFromCADExtract(Facade, cadComponentSelection =>
            {
                try
                {
                    // For each component picked on the CAD model, builds the mock source text,
                    // then rebuilds a selection from the same inputs through
                    // CreateCadModelInfoObject. If the picked geometry was IPointReducible and the
                    // rebuilt one is not, the throw is caught and no file is written. Because no
                    // CADToy is passed, each rebuild adds a new "TestCADToy" to the building.
                    var mockComponentInfo = MockComponentSelection(Facade, cadComponentSelection);
                    var selection = CreateCadModelInfoObject(Facade, cadComponentSelection.ComponentInfo.SubEntity.Entity.Owner, cadComponentSelection.ComponentInfo.SelectedPointOnModel, cadComponentSelection.ComponentInfo.SelectedNormalOnModel, cadComponentSelection.ComponentInfo.SubEntity.Entity.ExtractResults.SelectionPoint, cadComponentSelection.ComponentInfo.SubEntity.Entity.EntityPath, cadComponentSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity);

                    if (!(selection.ComponentInfo.SubEntity.Entity.ExtractResults.SelectionGeometry is IPointReducible) && cadComponentSelection.ComponentInfo.SubEntity.Entity.ExtractResults.SelectionGeometry is IPointReducible)
                    {
                        throw new InvalidOperationException("SelectionGeometry is of type: " + selection.ComponentInfo.SubEntity.Entity.ExtractResults.SelectionGeometry.GetType().Name);
                    }

                    // The file is named after the geometry type, for example
                    // <TypeName>_ComponentInfo, and is opened right after it is written.
                    WriteContentsToTempFileAndOpen(cadComponentSelection.ComponentInfo.SubEntity.Entity.ExtractResults.SelectionGeometry.GetType().Name + "_ComponentInfo", mockComponentInfo);
                }
                catch
                {
                    /* is fine, don't care */
                }
            });

            Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, extractComponent.Yield(), () => "Select features on CAD for component info.."));
        });

        /// <summary>
        /// Copies the picked point and normal only when they are valid. It then re-extracts the
        /// geometry from the CAD model in building units, using the extracted selection point and
        /// the entity path, and wraps the result in a new entity. When no CADToy is given, a new
        /// one is added to the building as "TestCADToy". The returned selection holds one ray, from
        /// the raw point along the raw normal.
        /// </summary>
        public static CadComponentSelection CreateCadModelInfoObject(IFacade facade, CADModel cadModel, NVector3 selectedPointOnModel, NVector3 selectedNormalOnModel, NVector3 extractedSelectionPoint, string entityPath, CADModelEntity.EntityType entityType, CADToy cadToy = null)
        {
            var cadGeoSelInfo = new SelectedObCADModelInfo();

            if (selectedPointOnModel.IsValid())
                cadGeoSelInfo.SelectedPointOnModel = selectedPointOnModel;

            if (selectedNormalOnModel.IsValid())
                cadGeoSelInfo.SelectedNormalOnModel = selectedNormalOnModel;

            var cadModelWrapper = new CADModelEntityWrapper();

            var cadExtractResults = cadModel.ExtractGeometryFromCAD(facade.Building.Converter.BuildingUnits, extractedSelectionPoint, entityPath, true);

            var cadEntity = new CADModelEntity(cadModel, entityPath, entityType, cadExtractResults);

            cadModelWrapper.Entity = cadEntity;

            cadGeoSelInfo.SubEntity = cadModelWrapper;

            if (cadToy == null)
            {
                cadToy = new CADToy(cadModel);
                facade.Building.AddCADModel($"TestCADToy", cadToy);
            }

            return new CadComponentSelection(cadToy, new List<Ray> { new Ray(selectedPointOnModel, selectedNormalOnModel) }, cadGeoSelInfo);
        }

        /// <summary>
        /// Emits C# lines that recreate the same inputs for CreateCadModelInfoObject. These are a
        /// comment with the geometry type, the normal (0,0,1 when invalid), the point (a default
        /// NVector3 when invalid), the extracted selection point, the quoted entity path and the
        /// entity type. A final return call expects facade and cadModel variables to exist where
        /// the text is pasted.
        /// </summary>
        private static string MockComponentSelection(IFacade facade, CadComponentSelection cadComponent)
        {
            var mockComponentInfo = "// Mocking Component of Type:" + cadComponent.ComponentInfo.SubEntity.Entity.ExtractResults.SelectionGeometry.GetType().Name + "\n";

            if (!cadComponent.ComponentInfo.SelectedNormalOnModel.IsValid())
            {
                mockComponentInfo += "var selectedNormalOnModel = new NVector3(0,0,1);\n";
            }
            else
            {
                var selNormMockStr = $"var selectedNormalOnModel = new NVector3({cadComponent.ComponentInfo.SelectedNormalOnModel.x},{cadComponent.ComponentInfo.SelectedNormalOnModel.y},{cadComponent.ComponentInfo.SelectedNormalOnModel.z});\n";
                mockComponentInfo += selNormMockStr;
            }

            if (cadComponent.ComponentInfo.SelectedPointOnModel.IsValid())
            {
                var selPointMockStr = $"var selectedPointOnModel = new NVector3({cadComponent.ComponentInfo.SelectedPointOnModel.x},{cadComponent.ComponentInfo.SelectedPointOnModel.y},{cadComponent.ComponentInfo.SelectedPointOnModel.z});\n";
                mockComponentInfo += selPointMockStr;
            }
            else
            {
                mockComponentInfo += $"var selectedPointOnModel = new NVector3();\n";
            }

            var cadResults = cadComponent.ComponentInfo.SubEntity.Entity.ExtractResults;

            var extractSelPointVectStr = $"var extractedSelectionPoint = new NVector3({cadResults.SelectionPoint.x},{cadResults.SelectionPoint.y},{cadResults.SelectionPoint.z});\n";
            mockComponentInfo += extractSelPointVectStr;

            var entityPathStr = $"var entityPath = \"{cadResults.EntityPath}\";\n";
            mockComponentInfo += entityPathStr;

            var typeOfEntityStr = $"var entityType = CADModelEntity.EntityType.{cadComponent.ComponentInfo.SubEntity.Entity.TypeOfEntity};";
            mockComponentInfo += typeOfEntityStr;

            mockComponentInfo += "return DeveloperEntityViewModel.CreateCadModelInfoObject(facade, cadModel, selectedPointOnModel, selectedNormalOnModel, extractedSelectionPoint, entityPath, entityType);";

            return mockComponentInfo;
        }

        public ICommand RegenerateCADUniqueIDs => new DelegateCommand(async () =>
        {
            try
            {
                var count = 0;
                // Prepares every selected CAD model for analysis with no cancellation, counting
                // them for the toast; the first exception stops the loop and reports its message
                // as a warning.
                foreach (var cadVm in Facade.SelectionManager.SelectedToyViewModels.Where(vm => vm.GetToy() is CADToy).Select(vm => new Tuple<IToyViewModel, CADToy>(vm, vm.GetToy() as CADToy)))
                {
                    cadVm.Item2.Model.PrepareForAnalysis(CancellationToken.None, false, true);
                    count++;
                }

                var toast = new ShowToastPayload("Finished", $"Generated Unique IDs for {count} CAD Models");
                Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
            }
            catch (Exception exc)
            {
                var toast = new ShowToastPayload("Exception on Generate Unique IDs for CAD Models", exc.Message ?? "", ToastSeverity.Warning);
                Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
            }

        });

        #region Instrument Level

        public ICommand ShowInstrumentLevelPanel => new DelegateCommand(() =>
        {
            // Disposes any earlier panel model first, so repeated clicks do not leave old level
            // models alive. When no instrument view model exists, null is passed as the
            // instrument.
            lvm?.Dispose();

            var inst = Facade.ViewModelManager.AllToyViewModels.FirstOrDefault(vm => vm is InstrumentToyViewModel) as InstrumentToyViewModel;

            #region create Level VM
            lvm = new LevelViewModel(Facade, 50, 100, "X" , "Y", inst);
            #endregion Create Level VM

            // Add the level panel
            IoC.Current.Container.GetInstance<IWorkspaceManager>().AddPane(PaneType.Level, lvm);

            // Start a task to update level
            var updateLevel = Task.Run(() =>
            {
                // Sweeps LevelX from 0 up to 124, then from 125 down to -124, resets it to 0, and
                // runs the same sweep on LevelY. That is 750 steps of at least 10 ms each, about
                // 7.5 seconds in total. The loop writes to lvm directly, so _levelX and _levelY
                // are left unchanged.
                for (int i = 0; i < 125; i++)
                {
                    lvm.LevelX = i;
                    InsertDelay(10);
                }
                for (int i = 125; i > -125; i--)
                {
                    lvm.LevelX = i;
                    InsertDelay(10);
                }

                lvm.LevelX = 0;
            
                for (int i = 0; i < 125; i++)
                {
                    lvm.LevelY=i;
                    InsertDelay(10);
                }
                for (int i = 125; i > -125; i--)
                {
                    lvm.LevelY=i;
                    InsertDelay(10);
                }
            });

        });

        /// <summary>
        /// The getter returns the locally stored value, not the panel's value; the setter stores
        /// first and forwards only while a level panel model exists. The three properties below
        /// follow the same pattern.
        /// </summary>
        public int LevelX
        {
            get => _levelX;
            set
            {
                _levelX = value;
                if (lvm == null) return;
                lvm.LevelX = value;
            }
        }

        public int LevelY
        {
            get => _levelY;
            set
            {
                _levelY = value;
                if (lvm == null) return;
                lvm.LevelY = value;
            }
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                _errorMessage = value;
                if (lvm == null) return;
                lvm.ErrorMessage = value;
            }
        }

        public bool IsMeasurable
        {
            get => _isMeasurable;
            set
            {
                _isMeasurable = value;
                if (lvm == null) return;
                lvm.IsMeasurable = value;
            }
        }



        /// <summary>
        /// Blocks the calling thread until the timer's Elapsed handler sets the event, about ms
        /// milliseconds later; Elapsed runs on a thread-pool thread, so the waiting thread does not
        /// have to pump anything. It is called only from the background level sweep.
        /// </summary>
        private void InsertDelay(int ms)
        {
            var waiter = new AutoResetEvent(false);
            var timer = new System.Timers.Timer(ms);
            timer.Elapsed += (sender, args) => waiter.Set();
            timer.Start(); waiter.WaitOne();
            timer.Dispose();
        }

        #endregion Instrument Level

        #region Localization

        public ICommand IntegrateLatestVersionLocalizationResources => new DelegateCommand(() =>
        {
            var path = string.Empty;
            // Uses the Windows Forms folder dialog; cancelling leaves path empty, so no subfolder
            // is processed.
            using (var dlg = new System.Windows.Forms.FolderBrowserDialog())
            {
                dlg.Description = "Please choose a folder for localized resources";
                dlg.ShowNewFolderButton = false;

                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    path = dlg.SelectedPath;
            }

            // Check to see if user selected folder has localization sub-directories
            if (!string.IsNullOrEmpty(path))
            {
                // Each immediate subfolder is processed in turn, and the first one whose name is
                // not in LocalizationTranslation throws, leaving the remaining subfolders
                // untouched.
                var subfolders = Directory.GetDirectories(path);
                foreach (var subFolder in subfolders)
                    CreateInspireLocalizedVersion(subFolder);
            }
        });

        private void CreateInspireLocalizedVersion(string subFolder)
        {
            // check to see if localization folder is supported

            string[] localization = subFolder.Split('\\');

            if (!LocalizationTranslation.TryGetValue(localization[localization.Length-1], out var localizationString))
                throw new InvalidOperationException("Localization subfolder does not match supported Inspire language translation");

            var filesInFolder = Directory.GetFiles(subFolder).ToList();

            // Derives the source root by dropping the last four directories of the localization
            // assembly's folder. For "C:\a\b\c\d\e\f", splitting gives seven parts and the loop
            // keeps three, giving "C:\a\b\", and the combine below makes "C:\a\b\User
            // Interface\UI.Localization".
            var garsaliaDir = Path.GetDirectoryName(Assembly.GetAssembly(typeof(UI.Localization.Strings)).Location);
            string[] garsaliaDirLocation = garsaliaDir.Split('\\');
            
            var rootDir = "";

            for (int i = 0; i < garsaliaDirLocation.Length- 4; i++)
            {
                if (i < garsaliaDirLocation.Length - 4)
                    rootDir += garsaliaDirLocation[i] + "\\";
                else
                    rootDir += garsaliaDirLocation[i];
            }

            rootDir = Path.Combine(rootDir, "User Interface", "UI.Localization");

            foreach (var file in filesInFolder)
            {
                var fileLocation = file.Split('\\');
                var fileroot = fileLocation[fileLocation.Length-1];
                // Removes ".resx" from the file name, so "Strings.resx" with suffix "de" becomes
                // "Strings.de.resx".
                fileroot = fileroot.Replace(".resx", string.Empty);

                var destination = Path.Combine(subFolder, fileroot + "." + localizationString + ".resx");
                var finalDestination = Path.Combine(rootDir, fileroot + "." + localizationString + ".resx");
                
                // Copies the file beside the original first; File.Copy does not overwrite, so an
                // existing renamed copy in the subfolder makes it throw. Any existing file at the
                // final location is deleted before the move because File.Move also does not
                // overwrite.
                File.Copy(file, destination);

                if (File.Exists(finalDestination))
                    File.Delete(finalDestination);

                File.Move(destination, finalDestination);
            }
        }

        #endregion Localization
    }

    #endregion main features
}
