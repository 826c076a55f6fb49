/*
 * Keeps the application's merged WPF resources in step with the color theme stored in the
 * application settings. The constructor applies the stored theme and then follows the settings: a
 * ColorTheme property change, or a reload of the settings object, swaps the matching theme
 * dictionary into Application.Current.Resources. It then refreshes graphics translator colors,
 * reapplies the callout alpha values and publishes ColorThemeChangeComplete. A
 * CalloutTranslucencyToggled event reapplies only the alpha values, on the UI thread. The
 * Graphics3D properties look their colors up on every read, so they return the values of whichever
 * theme is merged at that moment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Composition;
using Prism.Events;
using UI.Interfaces.Managers;
using UI.Interfaces.UI;
using UI.Settings;
using UI.Settings.Base;
using UI.Graphics3D.GraphicsTranslators;

namespace UI.WpfCore
{
    [Export(typeof(IColorThemeManager))]
    [Shared]
    public class ColorThemeManager : IColorThemeManager
    {
        private readonly IColorService _colorHelper;
        private readonly IEventAggregator _eventAggregator;
        
        /// <summary>
        /// Each dictionary is loaded once per instance, and SetColorTheme adds and removes these
        /// same instances, so Remove finds them by reference. The static dictionary is not merged
        /// here; only its SemiTransparentErrorColor entry is rewritten.
        /// </summary>
        private readonly ResourceDictionary _staticColors = new ResourceDictionary { Source = new Uri("/UI.WpfCore;component/UIElements/Colors/StaticColors.xaml", UriKind.Relative) };
        private readonly ResourceDictionary _darkTheme = new ResourceDictionary { Source = new Uri("/UI.WpfCore;component/UIElements/Colors/DarkThemeColors.xaml", UriKind.Relative) };
        private readonly ResourceDictionary _lightTheme = new ResourceDictionary { Source = new Uri("/UI.WpfCore;component/UIElements/Colors/LightThemeColors.xaml", UriKind.Relative) };
        private readonly ResourceDictionary _nineteenNinety = new ResourceDictionary { Source = new Uri("/UI.WpfCore;component/UIElements/Colors/1990ThemeColors.xaml", UriKind.Relative) };

        public ColorTheme Current { get; private set; }

        [ImportingConstructor]
        public ColorThemeManager(IColorService colorHelper, IEventAggregator eventAggregator)
        {
            _colorHelper = colorHelper;
            _eventAggregator = eventAggregator;
            Current = OverwriteSettingsProfile<ApplicationSettings>.Instance.ColorTheme;
            OverwriteSettingsProfile<ApplicationSettings>.Instance.PropertyChanged += SettingsPropertyChanged;
            // Reloaded is a static event of the profile type, unlike the per-instance
            // PropertyChanged above; SettingsReloaded uses it to move that subscription to the
            // current Instance.
            OverwriteSettingsProfile<ApplicationSettings>.Reloaded += SettingsReloaded;
            SetColorTheme();
            UpdateCalloutTranslucencyState();

            // The handler rereads TranslucentCallouts and rewrites the callout colors of the
            // current theme; ThreadOption.UIThread runs it on the UI thread whichever thread
            // publishes.
            _eventAggregator.GetEvent<CalloutTranslucencyToggled>().Subscribe(UpdateCalloutTranslucencyState, ThreadOption.UIThread);
        }

        /// <summary>
        /// Follows the reloaded application settings and shows their theme.
        /// </summary>
        private void SettingsReloaded(object? sender, EventArgs e)
        {
            // The sender, when it is an ApplicationSettings object, is detached first so it no
            // longer triggers theme changes. The current Instance is then attached, and a
            // ColorTheme change is simulated to apply the reloaded theme.
            if (sender is ApplicationSettings dropped)
                dropped.PropertyChanged -= SettingsPropertyChanged;
            OverwriteSettingsProfile<ApplicationSettings>.Instance.PropertyChanged += SettingsPropertyChanged;
            SettingsPropertyChanged(this, new PropertyChangedEventArgs(nameof(ApplicationSettings.ColorTheme)));
        }

        private void SettingsPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Changes to any other setting are ignored here.
            if (e.PropertyName != nameof(ApplicationSettings.ColorTheme))
            {
                return;
            }
            
            Current = OverwriteSettingsProfile<ApplicationSettings>.Instance.ColorTheme;
            SetColorTheme();
            // Published only after the dictionaries, graphics colors and callout alphas have been
            // updated, so subscribers see the new theme.
            _eventAggregator.GetEvent<ColorThemeChangeComplete>().Publish(null);
        }

        private void UpdateCalloutTranslucencyState()
        {
            // Unknown theme values fall back to the dark dictionary.
            var theme = Current switch
            {
                ColorTheme.Dark => _darkTheme,
                ColorTheme.Light => _lightTheme,
                ColorTheme.NineteenNinety => _nineteenNinety,
                _ => _darkTheme
            };

            // Each key must exist in its dictionary and hold a Color, or the unboxing cast throws.
            // Color is a struct, so these are local copies.
            var headerColor = (Color)theme["CalloutHeaderBackgroundColor"];
            var calloutColor = (Color)theme["CalloutBackgroundColor"];
            var goodColor = (Color)theme["SemiTransparentGoodColor"];
            var errorColor = (Color)_staticColors["SemiTransparentErrorColor"];

            // Translucent callouts use alpha 119 for the header and callout backgrounds (119/255,
            // about 47% opaque) and 136 for the good and error colors (about 53%). Otherwise all
            // four are 255, fully opaque; turning translucency off restores full opacity because
            // alpha is overwritten, not scaled.
            var headerAlpha = OverwriteSettingsProfile<ApplicationSettings>.Instance.TranslucentCallouts
                ? (byte)119
                : (byte)255;
            var contentAlpha = OverwriteSettingsProfile<ApplicationSettings>.Instance.TranslucentCallouts
                ? (byte)136
                : (byte)255;

            headerColor.A = headerAlpha;
            calloutColor.A = headerAlpha;
            goodColor.A = contentAlpha;
            errorColor.A = contentAlpha;

            // Writing the changed copies back is what updates the dictionaries; without these
            // assignments the alpha changes above would be lost.
            theme["CalloutHeaderBackgroundColor"] = headerColor;
            theme["CalloutBackgroundColor"] = calloutColor;
            theme["SemiTransparentGoodColor"] = goodColor;
            _staticColors["SemiTransparentErrorColor"] = errorColor;
        }

        private void SetColorTheme()
        {
            // Each case merges the selected theme and removes the other two, so keys found in
            // several theme dictionaries resolve from the selected one only. Removing a dictionary
            // that is not merged changes nothing.
            switch (Current)
            {
                case ColorTheme.Dark:
                    Application.Current.Resources.MergedDictionaries.Add(_darkTheme);
                    Application.Current.Resources.MergedDictionaries.Remove(_lightTheme);
                    Application.Current.Resources.MergedDictionaries.Remove(_nineteenNinety);
                    break;
                case ColorTheme.Light:
                    Application.Current.Resources.MergedDictionaries.Add(_lightTheme);
                    Application.Current.Resources.MergedDictionaries.Remove(_darkTheme);
                    Application.Current.Resources.MergedDictionaries.Remove(_nineteenNinety);
                    break;
                case ColorTheme.NineteenNinety:
                    Application.Current.Resources.MergedDictionaries.Add(_nineteenNinety);
                    Application.Current.Resources.MergedDictionaries.Remove(_darkTheme);
                    Application.Current.Resources.MergedDictionaries.Remove(_lightTheme);
                    break;
                default:
                    // An unknown theme merges nothing. Dark is written back to the settings, while
                    // Current keeps the unknown value for the calls below.
                    OverwriteSettingsProfile<ApplicationSettings>.Instance.ColorTheme = ColorTheme.Dark;
                    break;
            }

            GraphicsTranslatorSetBase.UpdateColorsForNewTheme();
            // Reapplies the translucency setting to the dictionary chosen by Current each time a
            // theme is applied.
            UpdateCalloutTranslucencyState();

            OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultColors.SetCurrentTheme(Current);
        }

        /// <summary>
        /// Each read asks Application.Current for the key on demand, so the color follows the
        /// merged theme. FindResource throws if the key is not found, and the value must be a Color
        /// for the cast.
        /// </summary>
        public System.Drawing.Color Graphics3DBackgroundColor => _colorHelper.FromMediaColor((Color) System.Windows.Application.Current.FindResource("Graphics3DBackgroundColor"));
        public System.Drawing.Color Graphics3DBackgroundColorForPrinting => _colorHelper.FromMediaColor((Color) System.Windows.Application.Current.FindResource("Graphics3DBackgroundColorForPrinting"));
        public System.Drawing.Color Graphics3DEdgeColor => _colorHelper.FromMediaColor((Color) System.Windows.Application.Current.FindResource("Graphics3DEdgeColor"));
        public System.Drawing.Color Graphics3DEdgeColorForPrinting => _colorHelper.FromMediaColor((Color) System.Windows.Application.Current.FindResource("Graphics3DEdgeColorForPrinting"));
        public System.Drawing.Color Graphics3DHighlightColor => _colorHelper.FromMediaColor((Color) System.Windows.Application.Current.FindResource("Graphics3DHighlightColor"));
        public System.Drawing.Color Graphics3DHighlectColor => _colorHelper.FromMediaColor((Color) System.Windows.Application.Current.FindResource("Graphics3DHighlectColor"));
        public System.Drawing.Color Graphics3DSelectColor => _colorHelper.FromMediaColor((Color) System.Windows.Application.Current.FindResource("Graphics3DSelectColor"));
        public System.Drawing.Color Graphics3DSelectColorForPrinting => _colorHelper.FromMediaColor((Color) System.Windows.Application.Current.FindResource("Graphics3DSelectColorForPrinting"));
        public System.Drawing.Color Graphics3DSelectionBoxOutlineColor => _colorHelper.FromMediaColor((Color) System.Windows.Application.Current.FindResource("Graphics3DSelectionBoxOutlineColor"));
        public System.Drawing.Color Graphics3DSelectionBoxFillColor => _colorHelper.FromMediaColor((Color) System.Windows.Application.Current.FindResource("Graphics3DSelectionBoxFillColor"));
        public System.Drawing.Color Graphics3DPMITextColor => _colorHelper.FromMediaColor((Color) System.Windows.Application.Current.FindResource("Graphics3DPMITextColor"));

    }
}
