using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;
using UI.BusinessLogic.Bindables;
using UI.WpfCore.Services;

namespace UI.WpfCore.PropertiesDialogTemplates
{
    public partial class DisplayPropertyTemplates : ResourceDictionary
    {
        /// <summary>
        /// Resource dictionary with code-behind so the XAML templates can wire event handlers to
        /// the methods below.
        /// </summary>
        public DisplayPropertyTemplates() => InitializeComponent();

        private void ColorEditor_DropdownOpened(object sender, RoutedEventArgs e)
        {
            // Only a ColorBindable with a non-null Color is marked; any other data context leaves
            // the palette flag untouched.
            if ((sender as FrameworkElement)?.DataContext is ColorBindable { Color: { } colorValue })
            {
                colorValue.IsPaletteOpen = true;
            }
        }

        private void ColorEditor_DropdownClosed(object sender, RoutedEventArgs e)
        {
            //this is to ensure the radio view remaining keyboard accessible after closing the editor.
            var senderFrameworkElement = sender as FrameworkElement;
            // Clears the flag set on open, so the bindable reflects the palette state even when
            // focus handling below is skipped.
            if ((senderFrameworkElement?.DataContext is ColorBindable { Color: { } colorValue }))
            {
                colorValue.IsPaletteOpen = false;
            }

            //while cursor focused at split button secondary color and use keyboard to select new color.

            // when palette is closed, the keyboard focus should move back to the displayProperty list.
            if (Keyboard.FocusedElement is RadSplitButton)
            {
                // need to call the closest-upstream parents to set the keyboard focus.
                //ex: DisplayProperties grid -> CPSTab -> RadPane container.
                var closestUpStreamUiElement = senderFrameworkElement?.FindVisualAncestorOfType<UIElement>();
                // Walks up from the nearest ancestor until one is focusable, ending at null if the
                // chain runs out.
                var parentUiComponent = closestUpStreamUiElement;

                // some ui element might not keyboard focusable, find the upstream that can be with focused flag is set.
                while (parentUiComponent is not null && !parentUiComponent.Focusable)
                {
                    parentUiComponent = parentUiComponent.FindVisualAncestorOfType<UIElement>();
                }

                // if still not found, just set to the Application - mainWindow for everything else.
                var scope = FocusManager.GetFocusScope(senderFrameworkElement!);
                // Focus is cleared first so the split button gives it up before the focus scope is
                // pointed elsewhere.
                Keyboard.ClearFocus();
                // Falls back to the main window when no focusable ancestor was found, so focus
                // never stays on the closed split button.
                FocusManager.SetFocusedElement(scope, parentUiComponent ?? Application.Current.MainWindow);
            }
        }

        /// <summary>
        /// Handler for Loaded, giving the element focus as soon as it appears.
        /// </summary>
        private void FocusFrameworkElementOnLoad(object sender, RoutedEventArgs e) => (sender as FrameworkElement)?.Focus();

        /// <summary>
        /// Marks the mouse event handled so it stops routing to parents.
        /// </summary>
        private void SwallowClick(object sender, MouseButtonEventArgs e) => e.Handled = true;
    }
}
