/*
 * Writes one XYZ-format table for a slot toy. It lists the center and direction, then width,
 * length and slot type, then the projected angles of the direction under a right-aligned header.
 * Toys that are not slots produce nothing. For an invalid slot the vectors stay NVector3.Invalid,
 * the lengths stay null and the type prints as "---".
 */
using System.Collections.Generic;
using System.Windows;
using GARSALIA.CAD;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

public class SlotToyReport : TableReport
{
    public override void GenerateReportItems()
    {
        var slotToy = ToyVmToReport.GetToy() as SlotToy;
        if (slotToy == null) return;
        ReportGenerator.TableReportProvider.SetupNewTable(
            TableTitle(),
            TableReportProvider.ColumnFormats.EmptyXYZ,
            ToyVmToReport.IconResource
        );

        // These defaults remain in place when the slot is not valid.
        var point = GARSALIA.Core.NVector3.Invalid;
        var uVec = GARSALIA.Core.NVector3.Invalid;
        double? length = null;
        double? width = null;
        string typeString = null;

        if (slotToy.Valid)
        {
            point = slotToy.GetReduciblePoint();
            uVec = slotToy.GetDirection();
            length = slotToy.SlotGeom.Length;
            width = slotToy.SlotGeom.Width;
            typeString = slotToy.SlotGeom.SlotType.ToString();
        }

        AddNVector(PropertyStrings.Center, point);
        AddUnitVector(PropertyStrings.Direction__ijk_, uVec);

        // The blank rows separate the vector, size and angle groups.
        ReportGenerator.TableReportProvider.AddRow("");
        AddLength(Strings.Width, width, null, false);
        AddLength(Strings.Length, length, null, false);
        AddString(PropertyStrings.Slot_Type, typeString ?? "---" );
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
        // The angles come from the same direction, so an invalid slot passes NVector3.Invalid
        // here.
        AddProjectedAngles(PropertyStrings.Projected_Angles, uVec);

        FinalizeAndAddTable(true, true);
    }
}
