/*
 * Reports an ellipse as an XYZ table: center, direction, minor and major radius and diameter, and
 * the direction's projected angles. Measurements remain invalid or null for an invalid ellipse, so
 * the same rows appear with empty values.
 */
using System.Collections.Generic;
using System.Windows;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

public class EllipseToyReport : TableReport
{
    public override void GenerateReportItems()
    {
        if (ToyVmToReport.GetToy() is not EllipseToy ellipseToy)
        {
            return;
        }

        ReportGenerator.TableReportProvider.SetupNewTable(
            TableTitle(),
            colFormats: TableReportProvider.ColumnFormats.EmptyXYZ,
            iconPath: ToyVmToReport.IconResource);

        NVector3 Xyz = NVector3.Invalid;
        NVector3 ijk = NVector3.Invalid;
        double? minorRad = null;
        double? majorRad = null;
        double? minorDia = null;
        double? majorDia = null;
        if (ellipseToy.Valid)
        {
            Xyz = ellipseToy.GetReduciblePoint();
            ijk = ellipseToy.GetDirection();
            // MinorAxis and MajorAxis are reported as radii; the diameters below are twice these
            // values.
            minorRad = ellipseToy.EllipseGeom.MinorAxis;
            majorRad = ellipseToy.EllipseGeom.MajorAxis;
            // For example, with MinorAxis 3 and MajorAxis 5, the minor and major diameters become
            // 6 and 10.
            int factor = 2;
            minorDia = factor * minorRad;
            majorDia = factor * majorRad;
        }

        AddNVector(PropertyStrings.Center, Xyz, false, null);
        AddUnitVector(PropertyStrings.Direction__ijk_, ijk);

        ReportGenerator.TableReportProvider.AddRow(""); // Blank line

        // The rows give radius then diameter for each axis, with minor before major.
        AddLength(PropertyStrings.Minor_Radius, minorRad, null);
        AddLength(PropertyStrings.Minor_Diameter, minorDia, null);
        AddLength(PropertyStrings.Major_Radius, majorRad, null);
        AddLength(PropertyStrings.Major_Diameter, majorDia, null);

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

    public EllipseToyReport() { }
}
