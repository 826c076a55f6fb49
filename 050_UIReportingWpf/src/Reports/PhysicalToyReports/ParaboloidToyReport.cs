/*
 * Reports a paraboloid as an XYZ table: focus point, axis direction, focal length and the
 * direction's projected angles. Values are filled only for a valid paraboloid; otherwise the rows
 * show invalid or null values.
 */
using System.Collections.Generic;
using System.Windows;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

public class ParaboloidToyReport : TableReport
{
    public override void GenerateReportItems()
    {
        if (ToyVmToReport.GetToy() is not ParaboloidToy PAR)
        {
            return;
        }

        ReportGenerator.TableReportProvider.SetupNewTable(
            TableTitle(),
            colFormats: TableReportProvider.ColumnFormats.EmptyXYZ,
            iconPath: ToyVmToReport.IconResource);

        NVector3 focus = NVector3.Invalid;
        double? focalLength = null;
        NVector3 ijk = NVector3.Invalid;

        if (PAR.Valid)
        {
            // The toy's position is what appears under the Focus label.
            focus = PAR.GetPosition();
            focalLength = PAR.ParaboloidGeom.FocalLength;
            ijk = PAR.GetDirection();
        }

        AddNVector(PropertyStrings.Focus, focus, false, null);
        AddUnitVector(PropertyStrings.Direction__ijk_, ijk);

        ReportGenerator.TableReportProvider.AddRow(""); // Blank line

        // Unlike the other length rows, this call omits the trailing argument and relies on
        // AddLength's default for it.
        AddLength(PropertyStrings.Focal_Length, focalLength);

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

        // The projected angles reuse the direction shown above.
        AddProjectedAngles(PropertyStrings.Projected_Angles, ijk);

        FinalizeAndAddTable(true, true);
    }

    public ParaboloidToyReport() { }
}
