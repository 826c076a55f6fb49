using System;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;

namespace GARSALIA.CAD
{

    // This is a test importer class that is primarily meant to be used by the GARSALIA.GDT unit test library. 
    class CADImporterTestDouble : ICADImporter, ICanImportFiles
    {
        // This is a test double, it doesn't do anything
        public void Shutdown()
        {
        }

        // This is a test double, it returns a cad model
        public CADModel ImportCADFile(string fileName, bool enableSewing, double sewingTolerance, UnitsProfile sewingToleranceUnits, bool importConstructionAndReferences, ICADImportListener listener, Func<UnitlessPromptResult> preferredCadModelUnitsInUnitTypeUnknown, out bool wasUnknownType, out CADImportError importError, bool filterOutBadData, out CADImportBadDataFilterResults badDataFilterResults)
        {
            // Every import reports success and a known file type, whatever the file name or
            // options.
            importError = CADImportError.NoError;
            wasUnknownType = false;

            // A fresh model is created on each call, so two imports never share one instance.
            CADModel model = new CADModelTestDouble();
            badDataFilterResults = new CADImportBadDataFilterResults();
            return model;
        }

        // This is a test double, it assumes all file formats are supported for importing
        public bool FileIsSupported(string filePath)
        {
            // Any non-blank path counts as supported; null, empty or whitespace paths are
            // rejected.
            return !string.IsNullOrWhiteSpace(filePath);
        }

        // THis is a test double, it doesn't do anything
        public Task ImportFile(string fileName)
        {
            // Returns an already completed task, so awaiting it never blocks.
            return Task.FromResult(0);
        }
    }
}
