/*
 * Declares a split of one mesh hole into a list of holes.
 */
using valradex.Data.Line;
using valradex.Data.Surface;
using System.Collections.Generic;

namespace valradex.Algo.Reconstruction
{
    public interface IMMeshHoleStatic
    {
        IList<IMMeshHole> Split(IMMeshHole iHole);
    }
}
