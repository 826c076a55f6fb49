namespace GARSALIA.Core.Interfaces
{
    /// <summary>
    /// How measurements are simulated on a nominal feature.
    /// </summary>
    public enum SimulationType
    {
        Undefined = 0,

        /// <summary>Points lie exactly on the nominal (CAD) surface, with no probing or scan pattern.</summary>
        Perfect = 1,

        Probing = 2,

        Scanning = 3,
    }
}
