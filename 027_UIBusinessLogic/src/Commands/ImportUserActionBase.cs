/*
 * Imports files into the model, using either paths given at construction or paths picked in a
 * multi-select open-file dialog. The base action sorts each path into a group by CAD-importer
 * support, extension, PLY detection and a binary-content check. It then runs one specialised
 * import action for each non-empty group, awaiting each before starting the next, and reports
 * unrecognised binary files in a single error box. The text-file action replaces that routing: it
 * validates each path itself and shows an import dialog per file, then reports every failure
 * together at the end. Both actions pass the optional parent cubby on to the actions and commands
 * they create.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Importers.Ply;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Commands.Spreadsheet;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Injection.Services.Interfaces;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using static UI.Interfaces.GarsaliaMessageBox;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.Commands;


/// <summary>
/// Handles only text-like files; the base routing sends non-binary files here that no other group
/// claimed.
/// </summary>
public class ImportTextFileUserAction(IFacade facade, IEnumerable<string> filePaths, Cubby parentContext)
    : ImportUserActionBase(facade, filePaths, parentContext)
{
    /// <summary>
    /// The dialog filter is narrowed to all files plus the text extensions, replacing the base list
    /// of every supported format.
    /// </summary>
    protected override string FilterString => $"{Strings.All_Files} (*.*)|*.*|CSV/Text/XYZ (*.csv, *.txt, *.xyz)|*.csv;*.txt;*.xyz";
    protected override async Task ImportFiles(IEnumerable<string> filePaths)
    {
        // Failures are collected by path and reported after the loop, so one bad file does not
        // stop the rest from being imported.
        Dictionary<string, ImportFailureReason> importFailureReasons = [];
        // The loop runs off the calling thread; each dialog and import is awaited before the next
        // file starts, so files are handled strictly in order.
        await Task.Run(async () =>
        {
            foreach (string filePath in filePaths)
            {
                if (!File.Exists(filePath))
                {
                    importFailureReasons.Add(filePath, ImportFailureReason.FileNotFound);
                    continue;
                }
                // The binary check runs before any view model is created, so files that fail it
                // never reach the import dialog.
                if (filePath.IsBinaryFile())
                {
                    importFailureReasons.Add(filePath, ImportFailureReason.InvalidFileType);
                    continue;
                }
                var importVm = Injector.GetInstance<IImportFileViewModel>();
                // A false result from Initialize is recorded as FileNotReadable, which is reported
                // with the locked-file message.
                if (!importVm.Initialize(filePath))
                {
                    importFailureReasons.Add(filePath, ImportFailureReason.FileNotReadable);
                    continue;
                }
                await importVm.Show();
                // Cancelling the dialog skips only this file; later paths in the loop are still
                // offered.
                if (!importVm.UserCancelled)
                {
                    ImportFileCommand command = new(Facade, importVm.FilePath, importVm.CurrentFileParseDetails, importVm.CurrentImportTargetOptions, _parentContext);
                    await command.Run();
                }
            }
        });
        if (importFailureReasons.Any())
        {
            string errorMessage;
            // A single failure gets a message naming the file and its reason, for example a
            // missing file gives the not-found text; two or more failures get one generic message.
            if (importFailureReasons.Count == 1)
            {
                KeyValuePair<string, ImportFailureReason> firstReason = importFailureReasons.First();
                string fileName = firstReason.Key;
                errorMessage = firstReason.Value switch
                {
                    ImportFailureReason.FileNotFound => string.Format(
                            PropertyStrings.The_File__0__could_not_be_found_, fileName),
                    ImportFailureReason.FileNotReadable => string.Format(
                           CommandStrings.TheFile_0_IsLocked, fileName),
                    ImportFailureReason.InvalidFileType => string.Format(
                            CommandStrings.TheFile_0_IsNotARecognizedFormat, fileName),
                    _ => PropertyStrings.Cannot_Import_File,
                };
            } else
                errorMessage = CommandStrings.Several_files_could_not_be_imported_;
            Injector.GetInstance<IGarsaliaMessageBoxService>().ShowError(CommandStrings.Import_Failure, string.Empty, errorMessage, StartupLocation.CenterScreen);
        }
    }
    public override string MenuTitle => $"{Strings.Import}...";
    public override string IconResource => "ImportFileIcon";
    public override int Priority => 910;
}

/// <summary>
/// Acts as the general entry point: it routes each file to the action for its format.
/// </summary>
public class ImportUserActionBase : UserAction
{
    #region File Dialog Filters
    /// <summary>
    /// Each pair of '|'-separated parts is a description followed by its patterns, and the pairs
    /// are joined into one dialog filter with all files as the first entry.
    /// </summary>
    private static readonly string AllSupportedFilters =
        string.Concat(
        $"{Strings.All_Files} (*.*)|*.*",      // All Files
        "|CSV/TXT/XYZ (*.csv, *.txt, *.xyz)|*.csv;*.txt;*.xyz",
        "|PSL (*.psl)|*.psl",
        "|INSPIRE (*.sai)|*.sai",
        "|Polygon File Format (*.ply)|*.ply",
        "|Excel Files (*.xlsx)|*.xlsx",
        "|3MF (*.3mf)|*.3mf",
        "|ACIS (*.sat, *.sab)|*.sat;*.sab",
        "|AutoCAD (*.dwg, *.dxf)|*.dwg;*.dxf",
        "|Autodesk 3DS (*.3ds)|*.3ds",
        "|Autodesk DWF (*.dwf, *.dwfx)|*.dwf;*.dwfx",
        "|Autodesk Inventor (*.ipt, *.iam)|*.ipt;*.iam",
        "|Autodesk Navisworks (*.nwd)|*.nwd",
        "|CATIA v4 (*.model, *.session, *.dlv, *.exp)|*.model;*.session;*.dlv;*.exp",
        "|CATIA v5 (*.CATDrawing, *.CATPart, *.CATProduct, *.CATShape, *.cgr)|*.CATDrawing;*.CATPart;*.CATProduct;*.CATShape;*.cgr",
        "|CATIA v6 / 3DExperience (*.3DXML)|*.3DXML",
        "|COLLADA (*.dae)|*.dae",
        "|Creo - Pro/E (*.asm, *.neu, *.prt, *.xas, *.xpr)|*.asm;*.neu;*.prt;*.xas;*.xpr",
        "|DGN (*.dgn)|*.dgn",
        "|FBX (*.fbx)|*.fbx",
        "|GL Transmission Format (*.gltf, *.glb)|*.gltf;*.glb",
        "|I-deas (*.mf1, *.arc, *.unv, *.pkg)|*.mf1;*.arc;*.unv;*.pkg",
        "|IFC (*.ifc, *.ifczip)|*.ifc;*.ifczip",
        "|IGES (*.igs, *.iges)|*.igs;*.iges",
        "|JT (*.jt)|*.jt",
        "|NX - Unigraphics (*.prt)|*.prt",
        "|Parasolid (*.x_b, *.x_t, *.xmt, *.xmt_txt)|*.x_b;*.x_t;*.xmt;*.xmt_txt",
        "|PDF (*.pdf)|*.pdf",
        "|PRC (*.prc)|*.prc",
        "|Revit (*.rvt, *.rfa)|*.rvt;*.rfa",
        "|Rhino3D (*.3dm)|*.3dm",
        "|Solid Edge (*.asm, *.par, *.pwd, *.psm)|*.asm;*.par;*.pwd;*.psm",
        "|SolidWorks (*.sldasm, *.sldprt)|*.sldasm;*.sldprt",
        "|STEP (*.stp, *.step, *.stpz, *.stpx, *.stpxz)|*.stp;*.step;*.stpz;*.stpx;*.stpxz",
        "|Stereo Lithography (STL) (*.stl)|*.stl",
        "|U3D (*.u3d)|*.u3d",
        "|VDA-FS (*.vda)|*.vda",
        "|VRML (*.wrl, *.vrml)|*.wrl;*.vrml",
        "|Wavefront OBJ (*.obj)|*.obj");
    #endregion File Dialog Filters

    /// <summary>
    /// A null value means no paths were supplied, which makes OnExecute open the file dialog.
    /// </summary>
    private readonly List<string> _filePaths;

    protected virtual string FilterString { get; set; } = AllSupportedFilters;

    /// <summary>
    /// The action is offered only when exactly one toy is in context, it is an IDrillableContainer,
    /// and no selected cubby lies under the active play list. A parent context is attached only
    /// when exactly one cubby is selected.
    /// </summary>
    public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList,
        List<ICubbyViewModel> cubVms, List<IToyViewModel> _, List<Toy> toys)
    {
        if (toys.Count == 1 && toys[0] is IDrillableContainer &&
            !cubVms.Any(cvm => cvm.IsDescendentOf(facade.ActivePlayList)))
        {
            IUserAction action = cubVms.Count == 1
                ? new ImportUserActionBase(facade, parentContext: cubVms[0].Cubby)
                : new ImportUserActionBase(facade);
            actionList.Add(action);
        }
    }

    protected readonly Cubby _parentContext;
    public ImportUserActionBase(IFacade facade, IEnumerable<string> filePaths = null, Cubby parentContext = null) : base(facade)
    {
        // The null-conditional keeps a missing argument as null rather than an empty list, which
        // preserves the dialog path in OnExecute.
        _filePaths = filePaths?.ToList();
        _parentContext = parentContext;
    }

    protected virtual async Task ImportFiles(IEnumerable<string> filePaths)
    {
        List<string> psls = [];
        List<string> saiFiles = [];
        List<string> textFiles = [];
        List<string> cadFiles = [];
        List<string> unknownFiles = [];
        List<string> plyFiles = [];
        List<string> xlsxFiles = [];
        foreach (string filePath in filePaths)
        {
            // The CAD importer is asked first, so any extension it supports goes to the CAD group
            // before the extension checks below are reached.
            if (!ProviderStubHub.CADImporter.FileIsSupported(filePath))
            {
                string extension = Path.GetExtension(filePath);
                // Case-insensitive comparison sends "Part.PSL" and "part.psl" to the same group.
                if (string.Compare(extension, ".psl", StringComparison.OrdinalIgnoreCase) == 0)
                    psls.Add(filePath);
                else if (string.Compare(extension, ".sai", StringComparison.OrdinalIgnoreCase) == 0)
                    saiFiles.Add(filePath);
                else if (string.Compare(extension, ".xlsx", StringComparison.OrdinalIgnoreCase) == 0)
                    xlsxFiles.Add(filePath);
                else if (PlyReader.IsPlyFile(filePath))
                    plyFiles.Add(filePath);
                else if (!filePath.IsBinaryFile())
                    textFiles.Add(filePath);
                else
                    unknownFiles.Add(filePath);
            } else cadFiles.Add(filePath);
        }

        // The groups are imported one after another in this fixed order; for example, a selection
        // of one .psl and one .stl runs the PSL import to completion before the CAD import starts.
        if (psls.Any())
            await new ImportPSLFileUserAction(Facade, psls, _parentContext).ExecuteAsync();
        if (saiFiles.Any())
            await new ImportSAIFileUserAction(Facade, saiFiles, _parentContext).ExecuteAsync();
        if (textFiles.Any())
            await new ImportTextFileUserAction(Facade, textFiles, _parentContext).ExecuteAsync();
        if (cadFiles.Any())
            await new ImportCADUserAction(Facade, cadFiles, _parentContext).ExecuteAsync();
        if (plyFiles.Any())
            await new ImportPLYUserAction(Facade, plyFiles, _parentContext).ExecuteAsync();
        if (xlsxFiles.Any())
            await new CreateSpreadsheetFromXlsxUserAction(Facade, xlsxFiles, _parentContext).ExecuteAsync();
        // Only files that no importer claimed are reported here; failures inside the delegated
        // actions are handled by those actions.
        if (unknownFiles.Any())
        {
            string errorMessage;
            if (unknownFiles.Count == 1)
                errorMessage = string.Format(CommandStrings.__0__could_not_be_imported_, unknownFiles[0]);
            else
                errorMessage = CommandStrings.Several_files_could_not_be_imported_;
            ShowErrorMessageBox(errorMessage);
        }
    }

    protected static void ShowErrorMessageBox(string errorMessage)
    {
        Injector.GetInstance<IGarsaliaMessageBoxService>().ShowError(CommandStrings.Import_Failure, "",
                errorMessage, StartupLocation.CenterScreen);
    }

    protected override async Task OnExecute()
    {
        if (_filePaths != null)
        {
            await ImportFiles(_filePaths);
        }
        else
        {
            var fileDialogService = Injector.GetInstance<IOpenFileService>();

            // Subclasses change only FilterString to narrow the dialog; the rest of the dialog
            // setup is shared.
            fileDialogService.Filter = FilterString;
            fileDialogService.RestoreDirectory = true;
            // When the current document has a path, the dialog opens in that document's folder.
            if (Facade.FilePath != null)
                fileDialogService.InitialDirectory = Path.GetDirectoryName(Facade.FilePath);
            fileDialogService.Multiselect = true;
            fileDialogService.Title = CommandStrings.Select_File_s__to_Import_;
            // ShowDialog returns a nullable result; both null and false are treated as a cancel,
            // and nothing is imported.
            if (fileDialogService.ShowDialog().GetValueOrDefault())
            {
                await ImportFiles(fileDialogService.FileNames);
            }
        }
    }

    protected enum ImportFailureReason
    {
        FileNotFound,
        InvalidFileType,
        FileNotReadable,
    }

    public override string MenuTitle => $"{Strings.Import}...";
}
