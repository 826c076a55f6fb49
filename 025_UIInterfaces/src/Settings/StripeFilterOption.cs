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
    Accurate,
    Fast,
    FastAndSmooth,
    Slow
}
