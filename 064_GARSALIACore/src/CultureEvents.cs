namespace GARSALIA.Core
{
    /// <summary>
    /// Stages of a culture change, in the order their listeners are notified: localization (GUI)
    /// first, then models, then view models and refreshes. <see cref="Changed"/> is the stage a
    /// change is fired from, so it reaches every listener.
    /// </summary>
    public enum CultureEvents
    {
        Changed,
        GUI,
        CultureHasChanged,
        CultureChanged,
        DidLanguageChange,
        NormalPriority,
        Normal,
        RefreshIncludeMetric,
    }
}
