/*
 * Defines a walker that adds no overrides to PRCWalker's behaviour.
 */
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Logging;

class GetModelUnits_PRCWalker : PRCWalker
{
    public GetModelUnits_PRCWalker(): base()
    {
    }
}
