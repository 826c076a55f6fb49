/*
 * Reports a cylinder as an XYZ table: axis begin and end points, direction, length, radius and
 * diameter, then the projected angles of the direction. Every value stays invalid or null unless
 * the cylinder is valid, so an invalid cylinder still produces all rows with empty values.
 */
using System.Collections.Generic;
using System.Windows;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

public class CylinderToyReport : TableReport
{
    public override void GenerateReportItems()
    {
        if (ToyVmToReport.GetToy() is not CylinderToy cylToy)
        {
            return;
        }

        ReportGenerator.TableReportProvider.SetupNewTable(
            TableTitle(),
            colFormats: TableReportProvider.ColumnFormats.EmptyXYZ,
            iconPath: ToyVmToReport.IconResource);

        NVector3 begin = NVector3.Invalid;
        NVector3 end = NVector3.Invalid;
        double? length = null;
        NVector3 ijk = NVector3.Invalid;
        double? radEst = null;
        double? diaEst = null;
        if (cylToy.Valid)
        {
            // GetEndPoints writes into begin and end by reference. The Invalid defaults above
            // satisfy ref's definite-assignment rule and remain in place when the toy is invalid.
            cylToy.CylinderGeom.GetEndPoints(ref begin, ref end);
            // The length is read from the cylinder geometry, not computed here from the end
            // points.
            length = cylToy.CylinderGeom.Length;
            ijk = cylToy.GetDirection();
            radEst = cylToy.Radius;
            // With nullable arithmetic, a radius of 2.5 gives a diameter of 5.
            diaEst = 2 * radEst;
        }

        AddNVector(PropertyStrings.Begin, begin, false, null);
        AddNVector(Strings.End, end, false, null);

        AddUnitVector(PropertyStrings.Direction__ijk_, ijk);
        ReportGenerator.TableReportProvider.AddRow(""); // Blank line

        AddLength(Strings.Length, length, null);
        AddLength(PropertyStrings.Radius, radEst, null);
        AddLength(PropertyStrings.Diameter, diaEst, null);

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

        AddProjectedAngles(PropertyStrings.Projected_Angles, ijk);

        FinalizeAndAddTable(true, true);
    }

    public CylinderToyReport() { }
}
