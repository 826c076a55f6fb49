/*
 * Builds a cone toy from a cone result. Any positive length and apex angle from the file replace
 * the geometry's defaults after unit conversion. The shared base placement then positions the cone
 * and attaches it under the current parent, and for measurement imports the instrument is recorded
 * as its contributor.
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
    public class ConeToyImportService : ImportServiceBase<ConeImportResult>
    {
        public override string DefaultNamePrefix => Strings.Cone ?? "";

        public ConeToyImportService(CancellationToken cancelToken = default, IUpdateProgress updateProgress = null)
            : base(cancelToken, updateProgress)
        {
        }

        protected override List<Cubby> CreateCubbies(ConeImportResult importResult, MetrologyBuilding building, NTransform importFrame, UnitsProfile fileUnits, ImportType importType, ImportTargetOptions targetOptions, string name)
        {
           
            var physToy = new ConeToy() { Name = name };

            UnitsProfile buildingUnits = building.Converter.BuildingUnits;
            Cone cone = (Cone)physToy.GetGeometry();
            // A zero or negative value is treated as absent and leaves the default geometry
            // unchanged.
            if (importResult.Length > 0)
                cone.Length = importResult.Length.Convert(fileUnits.LengthUnits, buildingUnits.LengthUnits);
            // The apex angle is converted with angle units, while the length uses length units.
            if (importResult.ApexAngle > 0)
                cone.IncludedAngle = importResult.ApexAngle.Convert(fileUnits.AngleUnits, buildingUnits.AngleUnits);

            // Placement comes after the dimensions are set. AddPhysicalToy only sets the transform
            // and attaches the cubby.
            var cubbies = AddPhysicalToy(importResult, physToy, fileUnits, importFrame, building.Converter, targetOptions);
            if (targetOptions.ImportAsMeasurements)
            {
                physToy.SetContributor(targetOptions.MeasurementInstrument);
            }
            return cubbies;
        }
    }
}
