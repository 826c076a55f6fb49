/*
 * Writes one XYZ-format table for a torus toy. It lists the center and axis direction, the minor
 * and major radius and diameter, and the projected angles of the direction. Toys that are not tori
 * write nothing. An invalid torus keeps NVector3.Invalid vectors and null lengths, so every row
 * still appears.
 */
using System.Collections.Generic;
using System.Windows;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

public class TorusToyReport : TableReport
{
    public override void GenerateReportItems()
    {
        var torusToy = ToyVmToReport.GetToy() as TorusToy;
        if (torusToy == null) return;
        ReportGenerator.TableReportProvider.SetupNewTable(
            TableTitle(),
            TableReportProvider.ColumnFormats.EmptyXYZ,
            ToyVmToReport.IconResource
        );

        var point = NVector3.Invalid;
        var uVec = NVector3.Invalid;
        double? minorRadius = null,
                minorDiameter = null,
                majorRadius = null,
                majorDiameter = null;

        if (torusToy.Valid)
        {
            point = torusToy.GetReduciblePoint();
            uVec = torusToy.GetDirection();
            minorRadius = torusToy.TorusGeom.MinorRadius;
            // Each diameter is twice its radius; a minor radius of 2 and a major radius of 10 give
            // diameters of 4 and 20.
            minorDiameter = 2 * minorRadius;
            majorRadius = torusToy.TorusGeom.MajorRadius;
            majorDiameter = 2 * majorRadius;
        }

        AddNVector(PropertyStrings.Center, point);
        AddUnitVector(PropertyStrings.Direction__ijk_, uVec);
        // The blank rows separate the vector, size and angle groups.
        ReportGenerator.TableReportProvider.AddRow("");
        AddLength(PropertyStrings.Minor_Radius, minorRadius, null, false);
        AddLength(PropertyStrings.Minor_Diameter, minorDiameter, null, false);
        AddLength(PropertyStrings.Major_Radius, majorRadius, null, false);
        AddLength(PropertyStrings.Major_Diameter, majorDiameter, null, false);
        ReportGenerator.TableReportProvider.AddRow("");
        // The leading empty entry leaves the label column unheaded above the three angle columns.
        AddIntermediateHeaderToTable(
            HorizontalAlignment.Right,
            new List<object>
            {
                "",
                PropertyStrings.Rx_from_Y,
                PropertyStrings.Ry_from_Z,
                PropertyStrings.Rz_from_X
            }
        );
        // The angles use the torus direction, which is NVector3.Invalid when the torus is not
        // valid.
        AddProjectedAngles(PropertyStrings.Projected_Angles, uVec);

        FinalizeAndAddTable(true, true);
    }
}
