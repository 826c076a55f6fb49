namespace GARSALIA.Core.Interfaces
{
    /// <summary>
    /// How measurements are simulated on a nominal feature. Other spellings of a type share its
    /// value.
    /// </summary>
    public enum SimulationType
    {
        Undefined = 0,

        /// <summary>Points lie exactly on the nominal (CAD) surface, with no probing or scan pattern.</summary>
        Perfect = 1,
        None = Perfect,
        Cad = Perfect,

        Probing = 2,
        Probe = Probing,

        Scanning = 3,
        Scan = Scanning,
    }
}
