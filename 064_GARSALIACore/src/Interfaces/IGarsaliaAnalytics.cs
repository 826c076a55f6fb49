namespace GARSALIA.Core.Interfaces
{
    /// <summary>
    /// Usage analytics sent through the licence service: feature use and exceptions.
    /// </summary>
    public interface IGarsaliaAnalytics
    {
        /// <summary>False when the service could not start; analytics are then not sent.</summary>
        bool InitializeAnalytics();

        void ShutdownAnalytics();

        void SignalException(string exceptionCode, string description, string userId = "");

        void SignalFeatureBegin(string featureName, string userId = "");

        void SignalFeatureEnd(string featureName, string userId = "");
    }
}
