/*
 * Builds a DynamicColorizer from a copy of the TolerancedGoNoGo default stop colours, with a
 * tolerance of -0.1 to 0.1, and feeds it three deviations. The test checks that StopsChanged fires
 * once per SetValues call. It checks that the stop limits follow the data's extremes and not the
 * tolerance. It also checks that each deviation's colour is chosen by where it lies against the
 * tolerance band.
 */
using GARSALIA.Core;

namespace GARSALIA.Tests.Core;

/// <summary>
/// Surface comparison colour map: a deviation takes the colour of the band it falls in, and the
/// stops follow the data.
/// </summary>
public class ColorMapTests
{
    [Fact]
    public void DeviationsTakeTheColourOfTheirToleranceBand()
    {
        var settings = new DynamicColorizerSettings(StopColorSettingsFactory.DefaultStopColorSettings[ColorizerStyleType.TolerancedGoNoGo].MakeCopy(),
            new StopValueSettings());
        // The band runs from -0.1 to 0.1. Values inside it and values beyond either edge are meant
        // to get different colours.
        var colorizer = new DynamicColorizer(settings, new SetToleranceDeviation(-0.1, 0.1, true, true));
        int stopChanges = 0;
        colorizer.StopsChanged += (_, _) => stopChanges++;

        // -0.5 lies below the band, 0.05 lies inside it and 0.3 lies above it. The limits become
        // the data's minimum -0.5 and maximum 0.3, not ±0.1.
        colorizer.SetValues(new List<double> { -0.5, 0.05, 0.3 });

        var stops = (IGetColors)colorizer.Stops;
        StopColors colors = settings.StopColorSettings.Colors;
        Assert.Equal(1, stopChanges);
        Assert.Equal(0.3, colorizer.Stops.HighLimit.Value);
        Assert.Equal(-0.5, colorizer.Stops.LowLimit.Value);
        // 0.05 sits under the high tolerance and gets HighTolerance.Below. 0.3 is over it and gets
        // Above. -0.5 is under the low tolerance and gets LowTolerance.Below.
        Assert.Equal(colors.HighTolerance.Below, stops.GetColor(0.05));
        Assert.Equal(colors.HighTolerance.Above, stops.GetColor(0.3));
        Assert.Equal(colors.LowTolerance.Below, stops.GetColor(-0.5));
        Assert.NotEqual(stops.GetColor(0.05), stops.GetColor(0.3));
    }
}
