/*
 * Exports the selected toys' points to a CSV file chosen by the user. The user action gathers the
 * points with their optional directions, intensities, qualities, errors and boundary flags. It
 * shows a toast and stops when there are none, lets the user pick columns in a dialog when any
 * optional data exists, then asks for a file name. ExportPointsCommand writes the file, and its
 * column flags mirror which data lists are non-null, so the rows it writes match the header. After
 * the command runs, the action opens the target folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels;
using UI.Injection.Services.Interfaces;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;
using Prism.Events;
using UI.BusinessLogic.ViewModels.Toasts;
using GARSALIA.Geometry;
using UI.BusinessLogic.ViewModels.Dialogs;

namespace UI.BusinessLogic.Commands
{
    public class ExportPointsUserAction : UserAction
    {
        public ExportPointsUserAction(IFacade facade) : base(facade)
        {
        }

        /// <summary>
        /// Offers the action only when no context cubby lies under the active play list; the toy
        /// view models and toys passed in are ignored.
        /// </summary>
        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubVms,
            List<IToyViewModel> _, List<Toy> __)
        {
            if (!cubVms.Any(cvm => cvm.IsDescendentOf(facade.ActivePlayList)))
            {
                actionList.Add(new ExportPointsUserAction(facade));
            }
        }
        
        protected override async Task OnExecute()
        {
            var (data, filename) = await GetExportedPointsInfo(ContextToys, Facade);
            // GetExportedPointsInfo returns (null, null) for every early exit: no points, a
            // cancelled options dialog or a cancelled save dialog.
            if (data == null && filename == null) return;
            var cmd = new ExportPointsCommand(Facade, filename, ContextToys, data);
            await cmd.Run();

            // Opens the folder of the chosen path after the command's Run task finishes.
            SaveFileServiceHelpers.OpenFolderInExplorer(filename);
        }

        /// <summary>
        /// Steps run in a fixed order: collect the data, stop on zero points, show the optional
        /// column dialog, then the save dialog; the file name is asked for last, so cancelling any
        /// earlier step never shows it.
        /// </summary>
        public static async Task<(ExportedPointsInfo data, string filename)> GetExportedPointsInfo(List<Toy> toys, IFacade facade)
        {
            var data = ExportedPointsInfo.GetPointsAndDirectionsForExport(toys);
            if (data.GetPointCount() == 0)
            {
                var pld = new ShowToastPayload(CommandStrings.NoPointsToExport, ToastSeverity.Informational);
                Aggregator.GetEvent<ShowToastEvent>().Publish(pld);
                return (null, null);
            }

            // The column dialog appears only when at least one optional list exists; with X Y Z
            // alone it is skipped.
            if (data.CldDirs != null || data.Intensities != null || data.Qualities != null || data.BoundaryPointFlags != null || data.Errors != null)
            {
                var vm = new ExportPointsViewModel(facade, data);
                await vm.Show();
                if (vm.WasCancelled)
                {
                    return (null, null);
                }

                // The dialog's data replaces the original, and the command later reads its column
                // choices from which of these lists are non-null.
                data = vm.Data;
            }

            var svc = Injector.GetInstance<ISaveFileService>();
            svc.DefaultExt = "csv";
            svc.Filter = "CSV File (*.csv) | *.csv";
            svc.FileName = Strings.Points + ".csv";
            svc.AddExtension = true;
            svc.OverwritePrompt = true;
            svc.PromptTitle = PropertyStrings.ExportToCsv;
            // ShowDialog yields a nullable bool; false and null both count as cancel.
            if(!svc.ShowDialog().GetValueOrDefault()) return (null, null);

            return (data, svc.FileName);

        }

        protected override bool IsSupportedInSpcSampleContext => true;

        protected override bool CanExecute() => ExportPointsCommand.CanExecute(ContextToys);

        public override string MenuTitle => Strings.Export_Points_To_Csv;
        public override string IconResource => "ExportFileIcon";
        public override int Priority { get; } = 2147483617;
    }
    
    public class ExportPointsCommand : CommandBase
    {
        public ExportedPointsInfo Data { get; }

        public List<Toy> PointSourceToys { get; set; }
        
        public bool ExportDirections { get; }
        public bool ReverseDirections { get; }
        public bool ExportIntensities { get; }
        public bool ExportQualities { get; }
        public bool ExportErrors { get; }
        public bool ExportBoundaries { get; }

        protected override bool Undoable => false;
        public string FilePath { get; }

        private readonly ProgressUpdater _progressUpdater;
        public override Exception CanExecuteException => null;

        /// <summary>
        /// Every toy must either expose points directly or be a valid point-reducible physical toy;
        /// a single other toy fails the check, and an empty sequence passes.
        /// </summary>
        public static bool CanExecute(IEnumerable<Toy> toys)
        {
            foreach (var toy in toys)
            {
                if (toy is IExportablePoints)
                    continue;
                if (toy is IPointReducible && toy is PhysicalToy { Valid: true })
                    continue;
				
                return false;
            }

            return true;
        }

        /// <summary>
        /// Case order matters: a CAD toy is rejected before the later cases are tried, even if it
        /// would match them; a null toy falls to default.
        /// </summary>
        public static bool IsValidChild(ICubbyViewModel cvm)
        {
            switch (cvm.GetToy())
            {
				case CADToy _:
					return false;
				case PhysicalToy { Valid: true } pt when pt is IPointReducible:
				case IExportablePoints _:
					return true;
				default:
                    return false;
            }
        }

        public override IUpdateProgressViewModel ProgressUpdater { get { return _progressUpdater; } }
        public override IProgressDialogBehavior ProgressDialogBehavior => new ProgressDialogBehavior
        {
            LocalizedHeader = CommandStrings.Exporting_Points,
            LocalizedMessage = string.Format(CommandStrings.Preparing_to_Export)
        }.ShowsDialogImmediately();

        public override bool IsCancelable => true;

        /// <summary>
        /// Each column flag is derived from whether the matching list in data is non-null, so data
        /// must already hold only the chosen columns.
        /// </summary>
        public ExportPointsCommand(IFacade facade, string filePath, List<Toy> toysToExport, ExportedPointsInfo data) : base(facade)
        {
            FilePath = filePath;
            PointSourceToys = toysToExport;
            Data = data;
            ExportDirections = Data.CldDirs != null;
            // The dialog reversed the directions in the data; point toys' normals follow its choice.
            ReverseDirections = Data.DirectionsReversed;
            ExportIntensities = Data.Intensities != null;
            ExportQualities = Data.Qualities != null;
            ExportErrors = Data.Errors != null;
            ExportBoundaries = Data.BoundaryPointFlags != null;
            _progressUpdater = new ProgressUpdater();
        }
        /// <summary>
        /// Builds the data itself and then nulls each list whose column is not wanted, so Do sees
        /// the same link between flags and lists as with the other constructor.
        /// </summary>
        public ExportPointsCommand(IFacade facade, string filePath, List<Toy> toysToExport,
			bool exportDirections, bool exportIntensities, bool exportQualities,
			bool exportErrors, bool exportBoundaries, bool reverseDirections) : base(facade)
        {
            FilePath = filePath;
	        PointSourceToys = toysToExport;
	        Data = ExportedPointsInfo.GetPointsAndDirectionsForExport(toysToExport);
            ExportDirections = exportDirections;
            ReverseDirections = reverseDirections;
            if (!ExportDirections)
            {
                Data.CldDirs = null;
            }
            else if (ReverseDirections)
            {
                // Directions are reversed once here, in the data; Do reverses only point toys'
                // normals, so cloud directions are not flipped twice.
                Data.CldDirs = Data.CldDirs.ReverseDirections();
            }

            ExportIntensities = exportIntensities;
            if(!ExportIntensities)
                Data.Intensities = null;

            ExportQualities = exportQualities;
            if(!ExportQualities)
                Data.Qualities = null;
            
            ExportErrors = exportErrors;
            if(!ExportErrors)
                Data.Errors = null;
            
            ExportBoundaries = exportBoundaries;
            if(!ExportBoundaries)
                Data.BoundaryPointFlags = null;
            _progressUpdater = new ProgressUpdater();
        }

        /// <summary>
        /// Writes one row per point toy, then one per cloud point, with X Y Z and the chosen
        /// optional columns, in display units and the working frame as the program shows them;
        /// point toys only fill their normal as direction, reversed as the cloud directions are.
        /// </summary>
        public override void Do(CancellationToken cancelToken = default)
        {
            var converter = Facade.Building.Converter;
            // Both the separator and the numbers' ToString calls follow the current culture.
            var sep = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            var header = new List<string> { "Name", "X", "Y", "Z" };
            if (ExportDirections)
                header.AddRange(new[] { "I", "J", "K" });
            if (ExportIntensities)
                header.Add("Intensity");
            if (ExportQualities)
                header.Add("Quality");
            if (ExportErrors)
                header.Add("Error");
            if (ExportBoundaries)
                header.Add("Boundary");

            // With no cloud points the cloud loop runs zero times and only point toy rows follow
            // the header.
            var cloudCount = Data.CldPts?.Count ?? 0;
            // Entries for point toys come before the cloud points' own entries in each list.
            int At(int count, int i) => i + Math.Max(0, count - cloudCount);
            // total is the denominator reported with each row's running count.
            var total = Data.GetPointCount() + (Data.PtDict != null ? cloudCount : 0);
            var written = 0;
            // The StreamWriter replaces any existing file; the save dialog asked the user to
            // confirm overwriting.
            using var writer = new StreamWriter(FilePath);
            writer.WriteLine(string.Join(sep, header));
            foreach (var pt in Data.PtDict?.Keys ?? Enumerable.Empty<PointToy>())
            {
                var p = converter.ToDisplayCoordinate(pt.Point).Value;
                var row = new List<string> { pt.Name, p.x.ToString(), p.y.ToString(), p.z.ToString() };
                if (ExportDirections)
                {
                    var normal = ReverseDirections ? -pt.Normal : pt.Normal;
                    var n = converter.ToDisplayUnitVector(normal).Value;
                    // Point toys carry only a normal; an invalid normal yields three blank cells
                    // instead of numbers.
                    row.AddRange(normal.IsValid() ? new[] { n.x.ToString(), n.y.ToString(), n.z.ToString() } : new[] { "", "", "" });
                }
                // Point toys have no intensity, quality, error or boundary values, so their rows
                // are padded with blanks to the header's column count.
                row.AddRange(Enumerable.Repeat("", header.Count - row.Count));
                writer.WriteLine(string.Join(sep, row));
                _progressUpdater.UpdateProgress((ulong)++written, (ulong)total);
            }

            for (var i = 0; i < cloudCount; i++)
            {
                // Cancellation is checked before each cloud row; the thrown exception disposes the
                // writer, leaving the rows written so far in the file.
                cancelToken.ThrowIfCancellationRequested();
                var p = converter.ToDisplayCoordinate(Data.CldPts[i]).Value;
                var row = new List<string> { "", p.x.ToString(), p.y.ToString(), p.z.ToString() };
                if (ExportDirections)
                {
                    // At skips leading point toy entries: with 100 cloud points and a direction
                    // list of 103, cloud point 0 reads entry 3; a list of exactly 100 gets no
                    // offset.
                    var d = converter.ToDisplayUnitVector(Data.CldDirs[At(Data.CldDirs.Count, i)].ToNVector3()).Value;
                    row.AddRange(new[] { d.x.ToString(), d.y.ToString(), d.z.ToString() });
                }
                if (ExportIntensities)
                    row.Add(Data.Intensities[At(Data.Intensities.Count, i)].ToString());
                if (ExportQualities)
                    row.Add(Data.Qualities[At(Data.Qualities.Count, i)].ToString());
                if (ExportErrors)
                    row.Add(converter.ToDisplay(Data.Errors[At(Data.Errors.Count, i)]).Value.ToString());
                if (ExportBoundaries)
                    row.Add(Data.BoundaryPointFlags[At(Data.BoundaryPointFlags.Count, i)] ? "1" : "0");
                writer.WriteLine(string.Join(sep, row));
                _progressUpdater.UpdateProgress((ulong)++written, (ulong)total);
            }
        }

        public override string Description
        {
            // The setter discards its value; the description is always the localized menu title.
            get => Strings.Export_Points_To_Csv; set { }
        }

        public override string IconResource => "ExportFileIcon";
    }
}
