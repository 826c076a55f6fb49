/*
 * Describes what a CAD export receives: a titled bundle of named items, each item subclass
 * carrying one kind of payload (geometry, point, CAD model, frame or mesh). It also describes the
 * file formats an exporter offers and the interface that writes a bundle to a file in chosen units
 * and frame.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using System.Collections.Generic;

namespace GARSALIA.CAD
{
    public class ExportItem
    {
        public string Name { get; set; }
    }

    public class ExportItemGeom : ExportItem
    {
        public GeometryBase Geom { get; set; }
    }

    public class ExportItemPoint : ExportItem
    {
        public NVector3 Pt { get; set; }
    }
    public class ExportItemCAD : ExportItem
    {
        public CADModel Model { get; set; }
    }
    public class ExportItemFrame : ExportItem
    {
        public NTransform Frame { get; set; }
    }
	public class ExportItemMesh : ExportItem
	{
		public NMesh MeshData { get; set; }
	}

    public class ExportBundle
    {
        public string Title { get; set; }
        /// <summary>
        /// The setter is private, so the list is never replaced from outside and callers fill it in
        /// place.
        /// </summary>
        public List<ExportItem> Items { get; private set; } = new List<ExportItem>();
    }

    public class ExportFormatType
    {
        /// <summary>
        /// DescriptiveName stays settable afterward, while the extension and filter string are
        /// fixed here.
        /// </summary>
        public ExportFormatType(string descriptiveName, string defaultExtension, string fileDialogFilterString)
        {
            this.DescriptiveName = descriptiveName;
            this.DefaultExtension = defaultExtension;
            this.FileDialogFilterString = fileDialogFilterString;
        }

        public string DescriptiveName { get; set; }

        public string DefaultExtension { get; private set; }

        public string FileDialogFilterString { get; private set; }

    }

    public interface ICADExporter
    {
        List<ExportFormatType> GetSupportedCADExportFormats();
        bool ExportToCADFile(string filePath, UnitsProfile sourceUnits, ExportBundle exportBundle, UnitsProfile exportUnits, NTransform exportFrame);
    }
}
