/*
 * Builds the report table for a circular pattern dimension: it titles a new table with the toy
 * name and the pattern-dimension label, adds the criteria rows and finalises the table. The column
 * layout depends on whether the toy uses characteristic IDs.
 */
using GARSALIA.Data.Metrology;
using UI.Interfaces;
using UI.Localization;
using UI.Reporting.Wpf.ReportGenerator;

namespace UI.Reporting.Wpf.Reports;

public class CircularPatternDimensionToyReport : TableReport
{
    public override void GenerateReportItems()
    {
        var toy = ToyVmToReport.GetToy() as CircularPatternDimensionToy;
        // Any other toy type produces no table.
        if (toy == null)
        {
            return;
        }

        var usingCharIds = toy.CharacteristicsIdSettings.UsingCharacteristicIds;
        var format = usingCharIds
            ? TableReportProvider.ColumnFormats.AllColsWithJsonDiffs
            : TableReportProvider.ColumnFormats.NoCharIdsWithJsonDiffs;
        ReportGenerator.TableReportProvider.SetupNewTable(toy.Name + " (" + Strings.Pattern_Dimension + ")", format,
            ToyVmToReport.IconResource);

        // The same usingCharIds flag picks the column format and tells the criteria rows whether
        // to include the ID cell, so the two stay aligned.
        AddCriteriaToTable((ICriteria)ToyVmToReport, usingCharIds);
        FinalizeAndAddTable(true);
    }
}
