/*
 * Names five criteria values: nominal, actual, delta, low tolerance and high tolerance.
 */
namespace UI.Interfaces
{
    public enum CriteriaLabel
    {
        Nominal,
        Actual,
        Delta,
        LowTol,
        HighTol
    }
}
