/*
 * Builds a cylinder toy from a cylinder result. Any positive length and radius from the file are
 * unit-converted into the geometry; otherwise the defaults stay. The shared base placement then
 * positions the cylinder and attaches it under the current parent, and measurement imports also
 * record the instrument as contributor.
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
    public class CylinderToyImportService : ImportServiceBase<CylinderImportResult>
    {
        public CylinderToyImportService(CancellationToken cancelToken = default, IUpdateProgress updateProgress = null)
            : base(cancelToken, updateProgress)
        {
        }

        public override string DefaultNamePrefix => Strings.Cylinder ?? "";

        protected override List<Cubby> CreateCubbies(CylinderImportResult importResult, MetrologyBuilding building, NTransform importFrame, UnitsProfile fileUnits, ImportType importType, ImportTargetOptions targetOptions, string name)
        {
            var physToy = new CylinderToy() { Name = name };

            // Both dimensions are lengths, so only the building's length unit is needed.
            UnitOfLength.UnitType buildingUnits = building.Converter.BuildingUnits.LengthUnits;
            Cylinder cyl = (Cylinder)physToy.GetGeometry();
            // A value of zero or below means the file gave none, and the default geometry is kept.
            if (importResult.Length > 0)
                cyl.Length = importResult.Length.Convert(fileUnits.LengthUnits, buildingUnits);
            if (importResult.Radius > 0)
                cyl.Radius = importResult.Radius.Convert(fileUnits.LengthUnits, buildingUnits);

            // The instrument is set after placement, once the toy is already attached.
            var cubbies = AddPhysicalToy(importResult, physToy, fileUnits, importFrame, building.Converter, targetOptions);
            if (targetOptions.ImportAsMeasurements)
            {
                physToy.SetContributor(targetOptions.MeasurementInstrument);
            }
            return cubbies;
        }
    }
}
