namespace UI.BusinessLogic.ViewModels.Toys.ReportOptions
{
    /// <summary>
    /// The report option keys under the names the reports read them by; each is the key its options page
    /// stores (<see cref="ReportItemOptionsToyViewModel.Options"/>).
    /// </summary>
    public static class ToyReportOption
    {
        /// <summary>The details table (the page's Details choice).</summary>
        public const int Details = (int)ReportItemOptionsToyViewModel.Options.ShowDetails;

        /// <summary>
        /// Which of the group's vectors the details table lists: only those out of tolerance when set (the
        /// page's "Only show out of tolerance" choice, the one it offers beside Details).
        /// </summary>
        public const int NestedObjects = (int)ReportItemOptionsToyViewModel.Options.ShowOutOfToleranceOnly;
    }
}
