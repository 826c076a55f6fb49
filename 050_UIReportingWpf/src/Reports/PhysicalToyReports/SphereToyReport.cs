/*
 * Writes one table for a sphere toy with its center, radius and diameter. Toys that are not
 * spheres produce nothing, and an invalid sphere gets an invalid center and null lengths.
 */
using System.Windows;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

public class SphereToyReport : TableReport
{
    public override void GenerateReportItems()
    {
        var sphereToy = ToyVmToReport.GetToy() as SphereToy;
        if (sphereToy == null) return;
        ReportGenerator.TableReportProvider.SetupNewTable(
            TableTitle(),
            TableReportProvider.ColumnFormats.EmptyXYZ,
            ToyVmToReport.IconResource
        );

        var point = NVector3.Invalid;
        double? radius = null,
               diameter = null;

        if (sphereToy.Valid)
        {
            point = sphereToy.GetReduciblePoint();
            radius = sphereToy.Radius;
            // The diameter is derived from the radius, so a radius of 5 gives a diameter of 10.
            diameter = 2 * radius;
        }

        AddNVector(PropertyStrings.Center, point);
        // The blank row separates the center from the size values.
        ReportGenerator.TableReportProvider.AddRow("");
        AddLength(PropertyStrings.Radius, radius, null, false);
        AddLength(PropertyStrings.Diameter, diameter, null, false);

        FinalizeAndAddTable(true, true);
    }
}
