namespace UI.Interfaces.Settings;

/// <summary>
/// Members run from least detailed to most detailed.
/// </summary>
public enum StripeFilterOption
{
    FastAndSmoothed,
    Normal,
    Detailed,
    HighDensity,
    /// <summary>The names the presets' readers give the fast-smoothed and the slow, detailed stripe filters.</summary>
    Fast = FastAndSmoothed,
    FastAndSmooth = FastAndSmoothed,
    Accurate = Detailed,
    Slow = Detailed
}
