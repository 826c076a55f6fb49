/*
 * Builds a paraboloid toy from a paraboloid result. Any positive focal length and length from the
 * file are converted to building length units and written into the geometry, and missing values
 * keep the defaults. The shared base placement then positions the toy and attaches it under the
 * current parent, and measurement imports record the instrument as contributor.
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
    public class ParaboloidToyImportService : ImportServiceBase<ParaboloidImportResult>
    {
        public ParaboloidToyImportService(CancellationToken cancelToken = default, IUpdateProgress updateProgress = null)
            : base(cancelToken, updateProgress)
        {
        }

        public override string DefaultNamePrefix => Strings.Paraboloid ?? "";

        protected override List<Cubby> CreateCubbies(ParaboloidImportResult importResult, MetrologyBuilding building, NTransform importFrame, UnitsProfile fileUnits, ImportType importType, ImportTargetOptions targetOptions, string name)
        {
            var physToy = new ParaboloidToy() { Name = name };

            UnitOfLength.UnitType buildingUnits = building.Converter.BuildingUnits.LengthUnits;
            Paraboloid paraboloid = (Paraboloid)physToy.GetGeometry();
            // Zero or negative values count as absent, so the geometry's defaults are kept.
            if (importResult.FocalLength > 0)
                paraboloid.FocalLength = importResult.FocalLength.Convert(fileUnits.LengthUnits, buildingUnits);
            if (importResult.Length > 0)
                paraboloid.Length = importResult.Length.Convert(fileUnits.LengthUnits, buildingUnits);


            // The dimensions are final before placement, which only sets the transform and
            // attaches the cubby.
            var cubbies = AddPhysicalToy(importResult, physToy, fileUnits, importFrame, building.Converter, targetOptions);
            if (targetOptions.ImportAsMeasurements)
            {
                physToy.SetContributor(targetOptions.MeasurementInstrument);
            }
            return cubbies;
        }
    }
}
