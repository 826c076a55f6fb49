using System;
using System.Windows;
using System.Windows.Media;

namespace UI.WpfCore.WindowSupport
{
    /// <summary>
    /// Window that keeps <see cref="DpiInformation"/> in step with the monitor it is shown on.
    /// </summary>
    public abstract class DpiAwareWindow : Window
    {
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            DpiInformation.Update(VisualTreeHelper.GetDpi(this));
        }

        protected override void OnDpiChanged(DpiScale oldDpi, DpiScale newDpi)
        {
            base.OnDpiChanged(oldDpi, newDpi);
            DpiInformation.Update(newDpi);
        }
    }
}
