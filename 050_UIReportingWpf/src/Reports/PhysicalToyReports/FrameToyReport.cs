/*
 * Reports a coordinate frame as an XYZ table. It shows the origin and fixed XYZ rotations, then
 * the X, Y and Z axis vectors under an i/j/k header, then each axis's projected angles. When the
 * frame has contributing sub-toys, a blank header separates a contributors section and the
 * measurement time. An invalid frame leaves the origin and axes invalid and passes a null frame to
 * the rotation row.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports.PhysicalToyReports;

public class FrameToyReport : TableReport
{
    public override void GenerateReportItems()
    {
        if (ToyVmToReport.GetToy() is not FrameToy frameToy)
        {
            return;
        }

        ReportGenerator.TableReportProvider.SetupNewTable(
            TableTitle(),
            colFormats: TableReportProvider.ColumnFormats.EmptyXYZ,
            iconPath: ToyVmToReport.IconResource);

        NVector3 origin = NVector3.Invalid;
        NVector3 i = NVector3.Invalid;
        NVector3 j = NVector3.Invalid;
        NVector3 k = NVector3.Invalid;
        // This stays null for an invalid toy, and AddFixedXYZRotations then receives null.
        NTransform? frame = null;
        if (frameToy.Valid)
        {
            frame = frameToy.Frame;
            origin = frame.GetTranslation();
            i = frame.GetXAxis();
            j = frame.GetYAxis();
            k = frame.GetZAxis();
        }

        AddNVector(PropertyStrings.Origin, origin, false, null);
        AddFixedXYZRotations(PropertyStrings.Rotation, frame);

        // This relabels the three value columns i, j and k for the axis unit vectors that follow.
        AddIntermediateHeaderToTable(
            HorizontalAlignment.Right,
            new List<object>
            {
                "",
                "i",
                "j",
                "k"
            });

        AddUnitVector(PropertyStrings.X_Axis, i);
        AddUnitVector(PropertyStrings.Y_Axis, j);
        AddUnitVector(PropertyStrings.Z_Axis, k);

        AddIntermediateHeaderToTable(
            HorizontalAlignment.Right,
            new List<object>
            {
                "",
                PropertyStrings.Rx_from_Y,
                PropertyStrings.Ry_from_Z,
                PropertyStrings.Rz_from_X
            });

        AddProjectedAngles(PropertyStrings.X_Axis_Proj__Angles, i);
        AddProjectedAngles(Localization.Strings.Y_Axis_Proj__Angles, j);
        AddProjectedAngles(PropertyStrings.Z_Axis_Proj__Angles, k);

        // Contributors and the timestamp are added only when the SubToys_Contributors prescribed
        // child exists.
        if (frameToy.GetPrescribedChild(PrescribedChild.SubToys_Contributors) != null)
        {
            // The all-empty header acts as a visual separator before the contributors block.
            AddIntermediateHeaderToTable(
                HorizontalAlignment.Right,
                new List<object>
                {
                    "",
                    "",
                    "",
                    ""
                });

            AddContributorsIfApplicable(frameToy);
            // The timestamp is formatted with the current culture.
            AddRightAlignedString(
                PropertyStrings.Measurement_Time,
                frameToy.TimeStamp.ToString(CultureInfo.CurrentCulture));
        }

        FinalizeAndAddTable(true, true);
    }

    public FrameToyReport() { }
}
