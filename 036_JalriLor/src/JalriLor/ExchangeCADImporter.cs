/*
 * Implements the ICADImporter contract as an importer that reads no files. FileIsSupported rejects
 * every path, ImportCADFile reports CADImportError.ReaderNotImplemented and yields no model, and
 * ImportFile yields no task. Shutdown clears the _isActive flag.
 */
using System.Threading.Tasks;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using JalriLor;



namespace JalriLor
{
    public class ExchangeCADImporter : ICADImporter
    {
        private bool _isActive = true;
        public static ICADImportListener Listener = null;
        public static int ImportCancelFlag = 0;
        public static int TotalSize = 0;

        public virtual void Shutdown()
        {
            _isActive = false;
        }

        public virtual bool FileIsSupported(string filePath)
        {
            return false;
        }

        /// <summary>
        /// Like FileIsSupported, imports nothing: every file is reported as not readable here.
        /// </summary>
        public virtual CADModel ImportCADFile(string fileName, bool enableSewing, double sewingTolerance, UnitsProfile sewingToleranceUnits, bool importConstructionAndReferences, ICADImportListener listener,
                                              System.Func<UnitlessPromptResult> preferredCadModelUnitsInUnitTypeUnknown, out bool wasUnknownType, out CADImportError importError, bool filterOutBadData, out CADImportBadDataFilterResults badDataFilterResults)
        {
            // Every out parameter is set before the null return. Callers see wasUnknownType as
            // false and get an empty filter-results object rather than null.
            wasUnknownType = false;
            importError = CADImportError.ReaderNotImplemented;
            badDataFilterResults = new CADImportBadDataFilterResults();
            return null;
        }

        public virtual Task ImportFile(string filepath)
        {
            // Both branches of the conditional give null, so callers receive no Task object and
            // must check for null before awaiting.
            return _isActive ? null : null;
        }
    }
}
