/*
 * Writes a chosen set of toys to a CAD file through the injected CAD exporter, and supplies the
 * exporter's formats for file dialogs. Do keeps physical toys that are valid or are CAD toys and
 * turns each into a typed export item. It bundles them under the title and hands the bundle to the
 * exporter with the building's units, its working frame and the requested export units. A toast
 * reports the outcome unless SuppressToast is set, and the command cannot be undone.
 */
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class ExportToCADFileCommand : CommandBase
    {
        public ExportToCADFileCommand(IFacade facade, string title, string filePath, List<Toy> toysToExport,
            UnitsProfile exportUnits) : base(facade)
        {
            Title = title;
            FilePath = filePath;
            ToysToExport = toysToExport;
            ExportUnits = exportUnits;
        }

        public static List<string> GetCADExportFileExtensions()
        {
            // If no exporter is registered, the null-conditional chain returns null rather than an
            // empty list.
            return IoC.Current.Container.GetInstance<ICADExporter>()?.GetSupportedCADExportFormats()
                .Select(fmt => fmt.DefaultExtension).ToList();
        }

        public static string GetCADExportFilterStringForFileDialog()
        {
            StringBuilder sb = new StringBuilder();
            var supportedFormats = IoC.Current.Container.GetInstance<ICADExporter>()?.GetSupportedCADExportFormats();
            // Format filters are joined with a bar, as file dialogs expect; for example filters
            // "A|*.a" and "B|*.b" become "A|*.a|B|*.b". With no formats the result is an empty
            // string.
            if (supportedFormats.HasElements())
            {
                foreach (var format in supportedFormats)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append("|");
                    }

                    sb.Append(format.FileDialogFilterString);
                }
            }

            return sb.ToString();
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {

            // An empty path ends the command silently, with no toast.
            if (!FilePath.HasElements())
            {
                return;
            }

            // CAD toys are kept even when not valid; toys the item factory cannot convert, such as
            // clouds, come back null and are dropped.
            var exportItemsList = ToysToExport.OfType<PhysicalToy>().Where(pt=>(pt.Valid|| pt is CADToy)).Select(this.CreateExportItemForPhysicalToy).Where(ei=>ei!=null).ToList();

            // Nothing exportable also returns without a toast or a call to the exporter.
            if (!exportItemsList.HasElements())
            {
                return;
            }

            ExportBundle exportBundle = new ExportBundle() { Title = Title };

            exportBundle.Items.AddRange(exportItemsList);

            var exporter = IoC.Current.Container.GetInstance<ICADExporter>();
            // With no exporter registered, nothing is written and no toast is shown.
            if (exporter != null)
            {
                var success = exporter.ExportToCADFile(FilePath, Building.Converter.BuildingUnits, exportBundle, ExportUnits, Building.Converter.WorkingFrame);
                if (!SuppressToast)
                {
                    if (success)
                    {
                        ShowToastPayload.ToastSuccessfulSave(FilePath);
                    }
                    else
                    {
                        ShowToastPayload.ToastUnsuccessfulSave(FilePath);
                    }
                }
               
            }
        }

        private ExportItem CreateExportItemForPhysicalToy(PhysicalToy physToy)
        {
            ExportItem exportItem = null;

            StringBuilder namepath = new StringBuilder();

            namepath.Append("exporting item: ");

            // Known toy types get dedicated export items; any other type is exported through its
            // generic geometry when it has one.
            switch (physToy)
            {

                case CADToy cad:
                    if (cad.Model != null)
                    {
                        exportItem = new ExportItemCAD() { Model = cad.Model };
                        namepath.Append( "CAD: ");
                    }
                    break;
                case Cloud _:
                    break;

                case FrameToy frame:
                    if (frame.Frame != null)
                    {
                        exportItem = new ExportItemFrame() { Frame = new NTransform(frame.Frame) };
                        namepath.Append("Frame: ");
                    }
                    break;
                case MeshToy mesh:
                    exportItem = new ExportItemMesh() { MeshData = mesh.GetMeshDataInWorld(false)};
                    namepath.Append("Mesh: ");
                    break;
                    
                case PointToy point:
                    // Invalid points yield no item and are skipped.
                    if (point.Point.IsValid())
                    {
                        exportItem = new ExportItemPoint() { Pt = point.Point};
                        namepath.Append("Point: ");
                    }
                    break;
                    
                default:
                    if(physToy.GetGeometry()!=null)
                    {
                        exportItem = new ExportItemGeom() { Geom = physToy.GetGeometry() };
                        namepath.Append($"Geom: {((ExportItemGeom)exportItem).Geom.GetType().Name}: ");
                    }
                    break;
            }

            if (exportItem != null)
            {
                // Every built item carries the source toy's name.
                exportItem.Name = physToy.Name;
                namepath.Append(exportItem.Name);
            }

            return exportItem;
        }

        public string Title { get; set; }

        public string FilePath { get; set; }

        public List<Toy> ToysToExport { get; set; }

        public UnitsProfile ExportUnits { get;}

        public bool SuppressToast { get; set; }

        /// <summary>
        /// Do only writes a file and shows a toast, so the command is not undoable.
        /// </summary>
        protected override bool Undoable => false;

        public override Exception CanExecuteException => null;

        public override string Description { get; set; } = Strings.Export_To_CAD_File;
    }
}
