/*
 * Builds a torus toy from a torus result. Any positive major and minor radii are converted to
 * building length units and written into the geometry, and missing ones keep their defaults. The
 * shared base placement then positions the torus and attaches it under the current parent, and
 * measurement imports record the instrument as contributor.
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
    public class TorusToyImportService : ImportServiceBase<TorusImportResult>
    {
        public TorusToyImportService(CancellationToken cancelToken = default, IUpdateProgress updateProgress = null)
            : base(cancelToken, updateProgress)
        {
        }

        public override string DefaultNamePrefix => Strings.Torus ?? "";

        protected override List<Cubby> CreateCubbies(TorusImportResult importResult, MetrologyBuilding building, NTransform importFrame, UnitsProfile fileUnits, ImportType importType, ImportTargetOptions targetOptions, string name)
        {
            var physToy = new TorusToy() { Name = name };

            UnitOfLength.UnitType buildingUnits = building.Converter.BuildingUnits.LengthUnits;
            Torus torus = (Torus)physToy.GetGeometry();
            // A radius of zero or below is treated as absent, so the default is kept.
            if (importResult.MajorRadius > 0)
                torus.MajorRadius = importResult.MajorRadius.Convert(fileUnits.LengthUnits, buildingUnits);
            if (importResult.MinorRadius > 0)
                torus.MinorRadius = importResult.MinorRadius.Convert(fileUnits.LengthUnits, buildingUnits);


            // The radii are final before placement, which only sets the transform and attaches the
            // cubby.
            var cubbies = AddPhysicalToy(importResult, physToy, fileUnits, importFrame, building.Converter, targetOptions);
            if (targetOptions.ImportAsMeasurements)
            {
                physToy.SetContributor(targetOptions.MeasurementInstrument);
            }
            return cubbies;
        }
    }
}
