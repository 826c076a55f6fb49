namespace UI.WpfCore.CoreLogic
{
    using System;
    using System.Windows;
    using UI.Interfaces.Data;

    public static class ViewExtensions
    {
        /// <summary>
        /// Passes the value through the function, so a null-conditional chain can transform it.
        /// </summary>
        public static TResult Then<T, TResult>(this T value, Func<T, TResult> func) => func(value);

        /// <summary>
        /// Refreshes the element's view model, which passes the refresh down to its display properties.
        /// </summary>
        public static void RefreshDataContextDisplayProperties(this FrameworkElement element)
        {
            (element.DataContext as IRefreshable)?.ProcessorRefresh();
        }
    }
}
