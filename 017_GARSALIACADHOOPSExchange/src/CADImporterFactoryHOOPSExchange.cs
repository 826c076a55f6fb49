/*
 * Supplies one shared HOOPSCADImporter object to callers through the ICADImporter interface.
 */
namespace GARSALIA.CAD.HOOPSExchange
{
    public static class CADImporterFactoryHOOPSExchange
    {
        private static readonly HOOPSCADImporter Instance;
        public static ICADImporter GetInstance()
        {
            return Instance;
        }
         
        /// <summary>
        /// The runtime runs this once before first use, so every GetInstance call returns the same
        /// importer.
        /// </summary>
        static CADImporterFactoryHOOPSExchange()
        {
            Instance = new HOOPSCADImporter();
        }
    }

}
