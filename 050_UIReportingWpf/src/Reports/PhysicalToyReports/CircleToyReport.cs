/*
 * Reports a circle as an XYZ table: center and direction, then radius and diameter, then the
 * direction's projected angles under an Rx/Ry/Rz header. Values start invalid or null and are
 * filled only for a valid circle. An invalid circle therefore still yields the full row layout
 * with empty values.
 */
using System.Collections.Generic;
using System.Windows;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

public class CircleToyReport : TableReport
{
    public override void GenerateReportItems()
    {
        // Both the view-model type and the toy type must match; either mismatch returns without
        // creating a table.
        CircleToyViewModel? circleVM = ToyVmToReport as CircleToyViewModel;
        if (circleVM is null)
        {
            return;
        }

        if (circleVM.GetToy() is not CircleToy circleToy)
        {
            return;
        }

        ReportGenerator.TableReportProvider.SetupNewTable(
            TableTitle(),
            colFormats: TableReportProvider.ColumnFormats.EmptyXYZ,
            iconPath: circleVM.IconResource);

        NVector3 Xyz = NVector3.Invalid;
        NVector3 ijk = NVector3.Invalid;
        double? radEst = null;
        double? diaEst = null;
        if (circleToy.Valid)
        {
            Xyz = circleToy.GetReduciblePoint();
            ijk = circleToy.GetDirection();
            radEst = circleToy.Radius;
            // This uses lifted nullable arithmetic: a radius of 5 gives a diameter of 10, and a
            // null radius stays null.
            diaEst = 2 * radEst;
        }

        AddNVector(PropertyStrings.Center, Xyz, false, null);
        AddUnitVector(PropertyStrings.Direction__ijk_, ijk);

        ReportGenerator.TableReportProvider.AddRow(""); // Blank line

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

        // The same ijk shown in the direction row is used here, so an invalid circle passes
        // NVector3.Invalid to this row as well.
        AddProjectedAngles(PropertyStrings.Projected_Angles, ijk);

        FinalizeAndAddTable(true, true);
    }

    public CircleToyReport() { }
}
