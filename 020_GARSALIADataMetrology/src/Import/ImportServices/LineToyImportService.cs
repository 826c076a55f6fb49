/*
 * Builds a line toy from a line result. The shared base placement sets its transform and parent
 * first. After that, a valid end point from the file replaces the line's end while its current
 * start is kept, and a positive length is then applied. Measurement imports also record the
 * instrument as contributor.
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
    public class LineToyImportService : ImportServiceBase<LineImportResult>
    {
        public LineToyImportService(CancellationToken cancelToken = default, IUpdateProgress updateProgress = null)
            : base(cancelToken, updateProgress)
        {
        }

        public override string DefaultNamePrefix => Strings.Line ?? "";

        protected override List<Cubby> CreateCubbies(LineImportResult importResult, MetrologyBuilding building, NTransform importFrame, UnitsProfile fileUnits, ImportType importType, ImportTargetOptions targetOptions, string name)
        {
            var physToy = new LineToy() { Name = name };
            var cubbies = AddPhysicalToy(importResult, physToy, fileUnits, importFrame, building.Converter, targetOptions);
            // The end point is used only when the file supplied a valid one.
            if (importResult.EndPoint.IsValid())
            {
                // The end point goes through the same unit conversion and import frame as the base
                // point.
                var endPointPhysToy = importFrame * importResult.EndPoint.Convert(fileUnits.LengthUnits, building.Converter.BuildingUnits.LengthUnits);

                Line line = (Line)physToy.GetGeometry();
                // The existing start is read back so that only the end changes.
                line.GetEndPoints(out var tmpStart, out _);
                line.SetFromEndpoints(tmpStart, endPointPhysToy);
            }
            // The length is applied after the end point, and a value of zero or below leaves it
            // unchanged.
            if (importResult.Length > 0)
                physToy.Length = importResult.Length.Convert(fileUnits.LengthUnits, building.Converter.BuildingUnits.LengthUnits);

            if (targetOptions.ImportAsMeasurements)
                physToy.SetContributor(targetOptions.MeasurementInstrument);

            return cubbies;
        }
    }
}
