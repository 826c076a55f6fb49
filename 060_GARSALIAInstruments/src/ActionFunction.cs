namespace GARSALIA.Instruments;

/// <summary>
/// Function codes a programmable button carries in <see cref="ProgrammableButton.Function"/>.
/// </summary>
public static class ActionFunction
{
    /// <summary>The button that cycles to the next measurement profile.</summary>
    public const int ToolChangeMeasureProfile = (int)ProgrammableButtonFunctions.IterateMeasProfile;
}
