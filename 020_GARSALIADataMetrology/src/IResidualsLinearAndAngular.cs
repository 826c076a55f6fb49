using GARSALIA.Fitting;

namespace GARSALIA.Data.Metrology;

/// <summary>						
/// IResiduals that has linear and angular residuals
/// </summary>							
public interface IResidualsLinearAndAngular : IResiduals
{
    /// <summary>
    /// Returns the linear errors, the angular errors and one combined scalar, in that tuple order.
    /// </summary>
    Tuple<double[], double[], double> GetLinearAndAngularErrors();
}
