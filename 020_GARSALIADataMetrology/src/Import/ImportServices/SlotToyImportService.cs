/*
 * Builds a slot toy from a slot result. The slot type is always copied, and any positive length
 * and width are converted to building length units, with missing values keeping the defaults. The
 * shared base placement then positions the slot and attaches it under the current parent, and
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
    public class SlotToyImportService : ImportServiceBase<SlotImportResult>
    {
        public SlotToyImportService(CancellationToken cancelToken = default, IUpdateProgress updateProgress = null)
            : base(cancelToken, updateProgress)
        {
        }

        public override string DefaultNamePrefix => Strings.Slot ?? "";

        protected override List<Cubby> CreateCubbies(SlotImportResult importResult, MetrologyBuilding building, NTransform importFrame, UnitsProfile fileUnits, ImportType importType, ImportTargetOptions targetOptions, string name)
        {
            var physToy = new SlotToy() { Name = name };

            UnitOfLength.UnitType buildingUnits = building.Converter.BuildingUnits.LengthUnits;
            Slot slot = (Slot)physToy.GetGeometry();
            // The type is copied with no check, unlike the dimensions.
            slot.SlotType = importResult.SlotType;
            if (importResult.Length > 0)
                slot.Length = importResult.Length.Convert(fileUnits.LengthUnits, buildingUnits);
            // A width of zero or below is treated as absent.
            if (importResult.Width > 0)
                slot.Width = importResult.Width.Convert(fileUnits.LengthUnits, buildingUnits);
            var cubbies = AddPhysicalToy(importResult, physToy, fileUnits, importFrame, building.Converter, targetOptions);
            if (targetOptions.ImportAsMeasurements)
            {
                physToy.SetContributor(targetOptions.MeasurementInstrument);
            }
            return cubbies;
        }
    }
}
