/*
 * Sends a drawing view model to the report generator: a page-template drawing becomes the
 * generator's page template, and any other drawing is added through the drawing provider together
 * with the report item's comments.
 */
using GARSALIA.Data.Framework;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;

namespace UI.Reporting.Wpf.Reports
{
    public class DrawingReport : Report
    {
        public override void GenerateReportItems()
        {
            DrawingToyViewModel drawing = (DrawingToyViewModel)ToyVmToReport;

            if (drawing != null && ReportGenerator != null)
            {
                if (drawing.DrawingType == UI.Interfaces.Reports.DrawingType.PageTemplate)
                {
                    ReportGenerator.SetPageTemplate(drawing);
                }
                else
                {
                    ReportGenerator.DrawingReportProvider.AddDrawing(drawing, ReportItemOptions.Comments);
                }
            }
        }
    }
}
