/*
 * Builds an ellipse toy from an ellipse result. Any positive radii from the file are
 * unit-converted into the geometry's axes, and missing ones keep their defaults. The shared base
 * placement then positions the ellipse and attaches it under the current parent, and measurement
 * imports also record the instrument as contributor.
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
    public class EllipseToyImportService : ImportServiceBase<EllipseImportResult>
    {
        public EllipseToyImportService(CancellationToken cancelToken = default, IUpdateProgress updateProgress = null)
            : base(cancelToken, updateProgress)
        {
        }

        public override string DefaultNamePrefix => Strings.Ellipse ?? "";

        protected override List<Cubby> CreateCubbies(EllipseImportResult importResult, MetrologyBuilding building, NTransform importFrame, UnitsProfile fileUnits, ImportType importType, ImportTargetOptions targetOptions, string name)
        {
            var physToy = new EllipseToy() { Name = name };

            UnitOfLength.UnitType buildingUnits = building.Converter.BuildingUnits.LengthUnits;
            Ellipse ellipse = (Ellipse)physToy.GetGeometry();
            // MajorRadius goes into MajorAxis and MinorRadius into MinorAxis, changed only by unit
            // conversion.
            if (importResult.MajorRadius > 0)
                ellipse.MajorAxis = importResult.MajorRadius.Convert(fileUnits.LengthUnits, buildingUnits);
            // A value of zero or below is treated as absent, and that axis keeps its default.
            if (importResult.MinorRadius > 0)
                ellipse.MinorAxis = importResult.MinorRadius.Convert(fileUnits.LengthUnits, buildingUnits);


            var cubbies = AddPhysicalToy(importResult, physToy, fileUnits, importFrame, building.Converter, targetOptions);
            if (targetOptions.ImportAsMeasurements)
                physToy.SetContributor(targetOptions.MeasurementInstrument);
            return cubbies;
        }
    }
}
