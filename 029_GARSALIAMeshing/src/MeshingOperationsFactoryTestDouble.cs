/*
 * A static constructor builds one shared MeshingOperationsTestDouble, and every GetInstance call
 * returns that same object.
 */
using GARSALIA.Core;

namespace GARSALIA.Meshing
{
    public static class MeshingOperationsFactoryTestDouble
    {
        private static readonly MeshingOperationsTestDouble Instance;

        public static IMeshingOperations GetInstance()
            => (Instance);

        static MeshingOperationsFactoryTestDouble()
        {
            Instance = new MeshingOperationsTestDouble();
        }
    }
}
