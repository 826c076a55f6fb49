/*
 * Filters a list of GD&T items so that a dimension check equal to one kept earlier is dropped.
 * Non-dimension items are always kept, and the list order is preserved. Two checks count as equal
 * when they have the same runtime type, the same number of features, pairwise matching nominal
 * geometry in the same order, and equal tolerances. For example, [A, B, A2], where A2 matches A,
 * becomes [A, B].
 */
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.GDT;


public static class GDTExtensionMethods
{
    #region Public Methods

    public static List<GDTBase> RemoveRedundantDimensionChecksFromList(this List<GDTBase> gdtList)
    {
        bool AreDimensionsSame(GDTCheckDimension dim1, GDTCheckDimension dim2)
        {
            // Exact runtime types must match; a subclass never equals its base type here.
            if (dim1.GetType() != dim2.GetType())
                return false;
            if (dim1.Features.HasElements() != dim2.Features.HasElements())
                return false;
            if (dim1.Features.HasElements())
            {
                if (dim1.Features.Count != dim2.Features.Count)
                    return false;
                for (int i = 0; i < dim1.Features.Count; ++i)
                {
                    GeometryBase? f1 = dim1.Features[i].Nominal;
                    GeometryBase? f2 = dim2.Features[i].Nominal;
                    // A null nominal only matches another null nominal at the same position.
                    if ((f1 is null) != (f2 is null))
                        return false;
                    if (f1 is not null && !f1.IsEqualWithinTolerance(f2!))
                        return false;
                }
            }
            // Tolerances are compared with the default linear tolerance of the tolerance classes.
            if (!dim1.Tolerance.IsEqualWithinTolerance(dim2.Tolerance))
                return false;
            return true;
        }

        // A new list is returned; the input list is not changed.
        List<GDTBase> rv = new List<GDTBase>(gdtList.Count);
        foreach (GDTBase check in gdtList)
        {
            GDTCheckDimension? checkDim = check as GDTCheckDimension;
            if (checkDim is null)
            {
                rv.Add(check);
                continue;
            }
            bool found = false;
            // Compares only against items already kept, so the first of a group of duplicates
            // survives; the search is quadratic in the list length.
            foreach (GDTBase rvCheck in rv)
            {
                GDTCheckDimension? rvCheckDim = rvCheck as GDTCheckDimension;
                if (rvCheckDim is not null && AreDimensionsSame(checkDim, rvCheckDim))
                {
                    found = true;
                    break;
                }
            }
            if (!found)
                rv.Add(check);
        }
        return rv;
    }
    #endregion
}
