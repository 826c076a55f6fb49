/*
 * Builds a sphere toy from a sphere result. A positive radius is converted to building length
 * units, otherwise the default radius stays. The shared base placement then puts the centre at the
 * converted, frame-moved point and attaches it under the current parent, and measurement imports
 * record the instrument.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace GARSALIA.Data.Metrology.Import.ImportServices
{
    public class SphereToyImportService : ImportServiceBase<SphereImportResult>
    {
        public SphereToyImportService(CancellationToken cancelToken = default, IUpdateProgress updateProgress = null)
            : base(cancelToken, updateProgress)
        {
        }

        public override string DefaultNamePrefix => Strings.Sphere ?? "";

        protected override List<Cubby> CreateCubbies(SphereImportResult importResult, MetrologyBuilding building, NTransform importFrame, UnitsProfile fileUnits, ImportType importType, ImportTargetOptions targetOptions, string name)
        {
            var physToy = new SphereToy() { Name = name };

            // The geometry is fetched only when a usable radius is present.
            if (importResult.Radius > 0)
            {
                var sphere = (Sphere)physToy.GetGeometry();
                sphere.Radius = importResult.Radius.Convert(fileUnits.LengthUnits, building.Converter.BuildingUnits.LengthUnits);
            }
            // For a sphere, only the translation from placement matters visually.
            var cubbies = AddPhysicalToy(importResult, physToy, fileUnits, importFrame, building.Converter, targetOptions);
            if (targetOptions.ImportAsMeasurements)
            {
                physToy.SetContributor(targetOptions.MeasurementInstrument);
            }
            return cubbies;
        }
    }
}
