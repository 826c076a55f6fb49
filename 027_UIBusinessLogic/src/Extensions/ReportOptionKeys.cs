using UI.BusinessLogic.ViewModels.Toys.ReportOptions;

namespace UI.BusinessLogic.Extensions
{
    /// <summary>
    /// The report option keys the options pages store their summary and graph choices under; each is the key of
    /// <see cref="ReportItemOptionsToyViewModel.Options"/> that the page's display property and the report read.
    /// </summary>
    public static class ReportOptionKeys
    {
        /// <summary>The fit summary table (the page's Fit Summary choice).</summary>
        public const int ShowSummary = (int)ReportItemOptionsToyViewModel.Options.ShowSummary;

        /// <summary>The error graph (the page's Error Graph choice).</summary>
        public const int ShowGraph = (int)ReportItemOptionsToyViewModel.Options.ShowGraph;
    }
}
