/*
 * Reports a plane as an XYZ table: centroid, direction, the D coefficient, and the direction's
 * projected angles. The coefficients are computed in the report's FrameOfReference, so D depends
 * on that frame.
 */
using System.Collections.Generic;
using System.Windows;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

public class PlaneToyReport : TableReport
{
    public override void GenerateReportItems()
    {
        if (ToyVmToReport.GetToy() is not PlaneToy planeToy)
        {
            return;
        }

        ReportGenerator.TableReportProvider.SetupNewTable(
            TableTitle(),
            colFormats: TableReportProvider.ColumnFormats.EmptyXYZ,
            iconPath: ToyVmToReport.IconResource);

        NVector3 origin = NVector3.Invalid;
        NVector3 ijk = NVector3.Invalid;
        // double.MinValue is only a starting value; the D row below passes null for an invalid
        // plane, so this value is never shown.
        double d = double.MinValue;
        NVector3 abc = default;
        if (planeToy.Valid)
        {
            origin = planeToy.GetReduciblePoint();
            ijk = planeToy.GetDirection();
            // This fills d by reference with the plane's D coefficient expressed in
            // FrameOfReference.
            planeToy.BoundedPlaneGeom.GetCoefficientsInFrame(FrameOfReference, ref abc, ref d);
        }

        AddNVector(PropertyStrings.Centroid, origin, false, null);
        // Blank rows separate the centroid group from the direction and D group.
        ReportGenerator.TableReportProvider.AddRow("");

        AddUnitVector(PropertyStrings.Direction__ijk__ABC, ijk);
        AddLength("D", planeToy.Valid? d:null, null);
        ReportGenerator.TableReportProvider.AddRow("");
        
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

    public PlaneToyReport() { }
}
