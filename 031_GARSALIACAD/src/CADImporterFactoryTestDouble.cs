namespace GARSALIA.CAD
{
    public static class CADImporterFactoryTestDouble
    {

        // Singleton instance
        private static readonly CADImporterTestDouble Instance;

        // Returns the singleton instance which will be used by the GARSALIA.GDT unit tests
        public static ICADImporter GetInstance()
        {
            // Same shared-singleton rule as the analysis factory: one importer instance serves all
            // tests.
            return Instance;
        }

        static CADImporterFactoryTestDouble()
        {
            // Created once by the static constructor before the first call to GetInstance.
            Instance = new CADImporterTestDouble();
        }
    }
}
