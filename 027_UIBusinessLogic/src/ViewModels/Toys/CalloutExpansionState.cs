namespace UI.BusinessLogic.ViewModels.Toys
{
    /// <summary>
    /// Represents the expansion state of the callout.
    /// </summary>
    public enum CalloutExpansionState
    {
        /// <summary>
        /// The callout is collapsed.
        /// </summary>
        Collapsed,

        /// <summary>
        /// The callout is expanded.
        /// </summary>
        Normal,

        Expanded = Normal
    }
}
