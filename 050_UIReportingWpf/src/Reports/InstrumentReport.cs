/*
 * Reports an instrument as an XYZ table whose rows are the position, the fixed-axis XYZ rotations
 * and the scale, all read from the instrument's transform.
 */
namespace UI.Reporting.Wpf.Reports
{
    using GARSALIA.Data.Metrology;
    using GARSALIA.Core;
    using UI.Localization;
    using UI.Reporting.Wpf.ReportGenerator;

    public class InstrumentReport : TableReport
    {
        public override void GenerateReportItems()
        {
            if (!(ToyVmToReport.GetToy() is Instrument instrument))
            {
                return;
            }

            string physicalInstrumentSerialNumber = instrument.PhysicalInstrumentSerialNumber;
            // An empty serial or the value "0" counts as no serial, so the title is just the name.
            // Otherwise, for example, name "T1" with serial "1234" gives "T1 (1234)".
            if (string.IsNullOrEmpty(physicalInstrumentSerialNumber) || physicalInstrumentSerialNumber.CompareTo("0") == 0)
            {
                physicalInstrumentSerialNumber = null;
            }

            string tableName = instrument.Name;
            if (physicalInstrumentSerialNumber != null)
            {
                tableName += $" ({physicalInstrumentSerialNumber})";
            }

            ReportGenerator.TableReportProvider.SetupNewTable(tableName, TableReportProvider.ColumnFormats.EmptyXYZ,
                ToyVmToReport.IconResource, null, null);


            var transform = instrument.InstTrans;

            AddNVector(PropertyStrings.Position, transform.GetTranslation());
            AddFixedXYZRotations(PropertyStrings.Rotation, transform);
            AddScale(PropertyStrings.Scale_Factor, transform.GetScale());


            FinalizeAndAddTable(true, true);
        }
    }
}
