namespace UI.Injection
{
    /// <summary>
    /// Puts views into the shell's named regions; a region that does not exist yet gets the view when
    /// it is created.
    /// </summary>
    public interface IGarsaliaRegionManager
    {
        Task RegisterWithRegion(string regionName, Func<object> view);

        /// <summary>
        /// Makes the view and puts it in the region in place of the active views.
        /// </summary>
        Task EmptyAndAddToRegion(string regionName, Func<object> viewFunc);

        /// <summary>
        /// A copy of the views of every region, by region name.
        /// </summary>
        IReadOnlyDictionary<string, List<object>> ViewsInRegions { get; }

        Task AddToRegion(string regionName, object view, bool activate = true);

        void Activate(string regionName, object view);

        Task RemoveFromRegion(string regionName, object view);

        Task ClearRegion(string regionName);
    }
}
