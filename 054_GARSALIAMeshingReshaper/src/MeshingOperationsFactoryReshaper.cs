/*
 * Creates the single ReshaperMeshingOperations the first time this class is used and blocks until
 * its Init task finishes. A failed Init is only logged, so Instance is still published and callers
 * cannot tell from here that Init failed.
 */
using GARSALIA.Logging;

namespace GARSALIA.Meshing.Reshaper
{
    public static class MeshingOperationsFactoryReshaper
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("MeshingOperationsFactoryReshaper");

        public static readonly IMeshingOperations Instance;
        static MeshingOperationsFactoryReshaper()
        {
            Instance = new ReshaperMeshingOperations();
            var inResult = Instance.Init();
            inResult.Wait();
            if (!inResult.Result)
            {
                logger.Error("FATAL ERROR -- MeshingOperations failed to init!!!! * * * * * * * *");
            }
        }
    }
}
