/*
 * Builds a circle toy from one parsed circle import result, as this service's CreateCubbies
 * override of ImportServiceBase. The radius is converted into building length units, then
 * AddPhysicalToy from the base class creates the cubbies that are returned, and an instrument is
 * attached afterwards when importing as measurements.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.Import.ImportServices
{
    public class CircleToyImportService : ImportServiceBase<CircleImportResult>
    {
        public CircleToyImportService(CancellationToken cancelToken = default,
            IUpdateProgress updateProgress = null)
            : base(cancelToken, updateProgress) { }

        public override string DefaultNamePrefix =>  Strings.Circle ?? "";


        protected override List<Cubby> CreateCubbies(CircleImportResult importResult,
            MetrologyBuilding building, NTransform importFrame,
            UnitsProfile fileUnits, ImportType importType, ImportTargetOptions targetOptions, string name)
        {
            var circle = new CircleToy { Name = name };

            // A zero or negative radius leaves the circle's default geometry radius untouched.
            if (importResult.Radius > 0)
            {
                ((GARSALIA.Geometry.Circle)(object)circle.GetGeometry()).Radius =
                    importResult.Radius.Convert(fileUnits.LengthUnits, building.Converter.BuildingUnits.LengthUnits);
            }

            var result = AddPhysicalToy(importResult, circle, fileUnits, importFrame,
                building.Converter, targetOptions);

            // This runs after AddPhysicalToy, on the same circle object that was passed to it.
            if (targetOptions.ImportAsMeasurements)
                circle.SetContributor(targetOptions.MeasurementInstrument);
            
            return result;

        }
    }
}
