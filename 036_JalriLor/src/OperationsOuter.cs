using System;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace JalriLor
{
    /// <summary>
    /// Guarded entry points into Operations: a failure inside the Exchange call is logged and comes
    /// back as null, so a walk over many faces goes on past one bad face.
    /// </summary>
    public static class OperationsOuter
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("OperationsOuter");

        public static CADGeometryExtractResults ExtractGeometryFromCADOuter(CADModel cadModelHolder, IntPtr cadModel, NVector3 pointOnCADModel, string entityPath, bool enableSlotSearch)
        {
            try
            {
                return Operations.ExtractGeometryFromCAD(cadModelHolder, cadModel, pointOnCADModel, entityPath, enableSlotSearch);
            }
            catch (Exception ex)
            {
                logger.Error($"ExtractGeometryFromCADOuter: {entityPath}: {ex.Message}", ex);
                return null;
            }
        }
    }
}
