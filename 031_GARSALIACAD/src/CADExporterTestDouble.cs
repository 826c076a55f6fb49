using System.Collections.Generic;
using GARSALIA.Core;

namespace GARSALIA.CAD
{

    // This is a test exporter class that is primarily meant to be used by the GARSALIA.GDT unit test library. 
    public class CADExporterTestDouble: ICADExporter
    {
        // This is a test double, it doesn't do anything
        public List<ExportFormatType> GetSupportedCADExportFormats()
        {
            // Returns null rather than an empty list, so callers must check for null before
            // enumerating formats.
            return null;
        }

        // This is a test double, it doesn't do anything
        public bool ExportToCADFile(string filePath, UnitsProfile sourceUnits, ExportBundle exportBundle, UnitsProfile exportUnits, NTransform exportFrame)
        {
            // Always reports the export as failed, and no file is written.
            return false;
        }
    }
}
