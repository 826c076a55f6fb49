using GARSALIA.Core;

namespace UI.Interfaces.Data
{
    public static class RefreshableExtensions
    {
        /// <summary>
        /// Convenience.  Returns the same object created, so it can be assigned during construction.
        /// </summary>
        public static TTRefreshable CreateRefreshableAndRefresh<TTRefreshable>(this TTRefreshable refreshable) where TTRefreshable : IRefreshable
        {
            // Refreshes before returning, so the returned object already holds current values.
            refreshable.ProcessorRefresh();
            return refreshable;
        }
        /// <summary>
        /// Always refreshes before reading, so the raw value is never stale; it can still be null.
        /// </summary>
        public static double? GetCurrentRawDisplayValue<TDoubleDisplay>(this TDoubleDisplay displayProperty) where TDoubleDisplay : IDoubleDisplayValue
        {
            displayProperty.ProcessorRefresh();
            return displayProperty.RawDisplayValue;
        }

    }
}
