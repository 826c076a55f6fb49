/*
 * Reports a cone as an XYZ table with apex, axis direction, length, included angle and the
 * direction's projected angles. All values default to invalid or null and are filled only when the
 * cone is valid, which keeps the row layout fixed.
 */
using System.Collections.Generic;
using System.Windows;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

public class ConeToyReport : TableReport
{
    public override void GenerateReportItems()
    {
        if (ToyVmToReport.GetToy() is not ConeToy coneToy)
        {
            return;
        }

        ReportGenerator.TableReportProvider.SetupNewTable(
            TableTitle(),
            colFormats: TableReportProvider.ColumnFormats.EmptyXYZ,
            iconPath: ToyVmToReport.IconResource);

        NVector3 xyz = NVector3.Invalid;
        NVector3 ijk = NVector3.Invalid;
        double? length = null;
        double? includedAngle = null;
        if (coneToy.Valid)
        {
            // The toy's reducible point is what appears under the Apex label below.
            xyz = coneToy.GetReduciblePoint();
            ijk = coneToy.GetDirection();
            length = coneToy.Length;
            // The included angle is read only when the toy's geometry is actually a Cone;
            // otherwise that row stays null even for a valid toy.
            if (coneToy.GetGeometry() is Cone c)
            {
                includedAngle = c.IncludedAngle;
            }
        }

        AddNVector(Strings.Apex, xyz, false, null);

        AddUnitVector(PropertyStrings.Direction__ijk_, ijk);

        ReportGenerator.TableReportProvider.AddRow(""); // Blank line

        AddLength(Strings.Length, length, null);
        AddAngle(PropertyStrings.Included_Angle, includedAngle);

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

        // The projected angles use the same ijk shown in the direction row.
        AddProjectedAngles(PropertyStrings.Projected_Angles, ijk);

        FinalizeAndAddTable(true, true);
    }

    public ConeToyReport() { }
}
