/*
 * Builds a plane toy from a plain position-and-orientation result. A plane carries no dimensions
 * here, so the shared base placement alone sets its transform and attaches it under the current
 * parent. For measurement imports, the instrument is also recorded as its contributor.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using System;
using System.Collections.Generic;
using System.Threading;

namespace GARSALIA.Data.Metrology.Import.ImportServices
{
    public class PlaneToyImportService : ImportServiceBase<PhysToyImportResultsBase>
    {
        public PlaneToyImportService(CancellationToken cancelToken = default, IUpdateProgress updateProgress = null)
            : base(cancelToken, updateProgress)
        {
        }

        public override string DefaultNamePrefix => Strings.Plane ?? "";

        protected override List<Cubby> CreateCubbies(PhysToyImportResultsBase importResult, MetrologyBuilding building, NTransform importFrame, UnitsProfile fileUnits, ImportType importType, ImportTargetOptions targetOptions, string name)
        {
            var physToy = new PlaneToy() { Name = name };
            // The plane's location and orientation come from the result's point and its normal or
            // angles.
            var cubbies = AddPhysicalToy(importResult, physToy, fileUnits, importFrame, building.Converter, targetOptions);
            if (targetOptions.ImportAsMeasurements)
            {
                physToy.SetContributor(targetOptions.MeasurementInstrument);
            }
            return cubbies;
        }
    }
}
