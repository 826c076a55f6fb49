using System.Threading.Tasks;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using JalriLor;



namespace JalriLor
{
    /// <summary>
    /// Importer that accepts no files: FileIsSupported is always false.
    /// </summary>
    public class ExchangeCADImporter : ICADImporter
    {
        private bool _isActive = true;
        /// <summary>
        /// Static state, shared across all importer instances.
        /// </summary>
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

        public virtual Task ImportFile(string filepath)
        {
            // Returns null whether or not the importer is active.
            return _isActive ? null : null;
        }
    }
}
