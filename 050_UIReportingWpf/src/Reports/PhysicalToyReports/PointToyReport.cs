/*
 * Reports a point toy as a single Coordinate row, which is invalid when the point is not valid.
 * For a target toy that has an observation, the contributors and the latest observation's
 * measurement time are appended.
 */
using System.Globalization;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

public class PointToyReport : TableReport
{
    public override void GenerateReportItems()
    {
        if (ToyVmToReport.GetToy() is not PointToy pointToyNoSearch)
        {
            return;
        }

        ReportGenerator.TableReportProvider.SetupNewTable(
            TableTitle(),
            colFormats: TableReportProvider.ColumnFormats.EmptyXYZ,
            iconPath: ToyVmToReport.IconResource);

        NVector3 position = NVector3.Invalid;
        if (pointToyNoSearch.Valid)
        {
            position = pointToyNoSearch.Point;
        }

        AddNVector(PropertyStrings.Coordinate, position, false, null);

        // The pattern match both narrows to TargetToy and guards the later null-forgiving access
        // to the latest observation.
        if (pointToyNoSearch is TargetToy tar && tar.GetLatestObservation() is not null)
        {
            AddContributorsIfApplicable(tar);
            // The time uses the current culture's format.
            AddRightAlignedString(
                PropertyStrings.Measurement_Time,
                tar.GetLatestObservation()!.TimeStamp.ToString(CultureInfo.CurrentCulture));
        }

        FinalizeAndAddTable(true, true);
    }

    public PointToyReport() { }
}
