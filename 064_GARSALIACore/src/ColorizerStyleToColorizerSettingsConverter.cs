namespace GARSALIA.Core
{
    /// <summary>
    /// Converts the colour map settings of older versions (<see cref="Colorizer"/>) to <see cref="DynamicColorizerSettings"/>.
    /// </summary>
    public static class ColorizerStyleToColorizerSettingsConverter
    {
        /// <summary>A copy of the preset of the old style (toleranced continuous when it has none), the old stop placement, the same role.</summary>
        public static DynamicColorizerSettings Convert(Colorizer colorizer)
        {
            StopColorSettings colors = StopColorSettingsFactory.DefaultStopColorSettings.TryGetValue(colorizer.Style, out var preset)
                ? preset
                : StopColorSettingsFactory.DefaultStopColorSettings[ColorizerStyleType.TolerancedContinuous];
            return new DynamicColorizerSettings(colors.MakeCopy(), colorizer.StopValueSettings?.MakeCopy() ?? new StopValueSettings(), colorizer.ProfileRole);
        }
    }
}
