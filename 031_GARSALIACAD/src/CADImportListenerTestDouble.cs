using System.Threading;
using GARSALIA.Core;

namespace GARSALIA.CAD
{

    // This is a test import listener class that is primarily meant to be used by the GARSALIA.GDT unit test library. 
    public class CADImportListenerTestDouble : ICADImportListener
    {

        // The name of the file to import
        public string FileName { get; set; }

        // THis is a test double, it doesn't do anything
        public void Cancel()
        {
        }

        // This is a test double, it doesn't do anything
        public CancellationToken CancelToken { get; }

        // This is a test double, it doesn't do anything
        public ManualResetEvent CompletedEvent { get; set; } = new ManualResetEvent(false);

        // This is a test double, it doesn't do anything
        public int Completed { get; set; }
    }
}
