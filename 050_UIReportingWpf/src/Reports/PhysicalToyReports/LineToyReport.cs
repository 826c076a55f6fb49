/*
 * Reports a line as an XYZ table: begin and end points, direction, length and the direction's
 * projected angles. All values stay invalid or null when the line is not valid.
 */
using System.Collections.Generic;
using System.Windows;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

public class LineToyReport : TableReport
{
    public override void GenerateReportItems()
    {
        if (ToyVmToReport.GetToy() is not LineToy lineToy)
        {
            return;
        }

        ReportGenerator.TableReportProvider.SetupNewTable(
            TableTitle(),
            colFormats: TableReportProvider.ColumnFormats.EmptyXYZ,
            iconPath: ToyVmToReport.IconResource);

        NVector3 begin = NVector3.Invalid;
        NVector3 end = NVector3.Invalid;
        NVector3 ijk = NVector3.Invalid;
        double? length = null;
        if (lineToy.Valid)
        {
            // This GetEndPoints uses out parameters, so begin and end are always overwritten for a
            // valid line.
            lineToy.LineGeom.GetEndPoints(out begin, out end);
            // Direction and length are taken from the line geometry, not from the toy itself.
            ijk = lineToy.LineGeom.GetDirection();
            length = lineToy.LineGeom.Length;
        }

        AddNVector(PropertyStrings.Begin, begin, false, null);
        AddNVector(Strings.End, end, false, null);

        AddUnitVector(PropertyStrings.Direction__ijk_, ijk);
        ReportGenerator.TableReportProvider.AddRow(""); // Blank line

        AddLength(Strings.Length, length, null);
        ReportGenerator.TableReportProvider.AddRow(""); // Blank line

        AddIntermediateHeaderToTable(
            HorizontalAlignment.Right,
            new List<object>
            {
                "",
                PropertyStrings.Rx_from_Y,
                PropertyStrings.Ry_from_Z,
                PropertyStrings.Rz_from_X
            });

        // The projected angles reuse the ijk shown in the direction row.
        AddProjectedAngles(PropertyStrings.Projected_Angles, ijk);

        FinalizeAndAddTable(true, true);
    }

    public LineToyReport() { }
}
