namespace GARSALIA.Core
{
    /// <summary>
    /// Whether a colour map's stops are computed from the data and tolerance or fixed by the user.
    /// <see cref="Unspecified"/> (converted older settings) is treated as dynamic.
    /// </summary>
    public enum StopCreationMethod
    {
        Unspecified = 0,
        Dynamic = 1,
        Fixed = 2
    }
}
