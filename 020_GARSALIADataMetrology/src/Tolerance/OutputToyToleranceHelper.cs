/*
 * Finds the tolerance that applies to a computed output by walking up its chain of producing
 * computables. It stops at the first one that provides a tolerance.
 */
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;

namespace GARSALIA.Data.Metrology.Tolerance;

public static class OutputToyToleranceHelper
{
    
    /// <summary>
    /// Returns null without walking the chain when the item cannot have regional values.
    /// </summary>
    [CanBeNull]
    public static ISetToleranceDeviationProvider? GetParentWithTolerance<TToy>(TToy? toy) where TToy : IRegionalValues, ICanBeComputableOutput
    {
        if (!toy.CanHaveRegionalValues())
        {
            return null;
        }
        return GetParentWhoHasTolerance(toy);
    }
    
    public static ISetToleranceDeviationProvider? GetParentWhoHasTolerance<TToy>(TToy toy) where TToy : ICanBeComputableOutput
    {
        var computable = toy.MyComputable;
        // Each step moves to the computable's own MyComputable. For example, output → fit →
        // tolerant step returns the tolerant step. The walk ends with null at a node that is
        // neither a tolerance provider nor a computable output, or at a null link.
        while (computable != null)
        {
            if (computable is ISetToleranceDeviationProvider)
            {
                return computable as ISetToleranceDeviationProvider;
            }
            if (computable is ICanBeComputableOutput computableOutput)
            {
                computable = computableOutput.MyComputable;
                continue;
            }
            return null;
        }

        return null;
    }


    /// <summary>
    /// Null when no tolerant parent is found. Otherwise it returns that parent's tolerance, which
    /// may itself be null.
    /// </summary>
    [CanBeNull]
    public static ISetToleranceDeviation? GetTolerance<TToy>(TToy? toy) where TToy : IRegionalValues, ICanBeComputableOutput
    {
        return GetParentWithTolerance(toy)?.GetTolerance();
    }
}
