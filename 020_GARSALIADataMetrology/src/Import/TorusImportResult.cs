/*
 * Torus import reuses the ellipse's major and minor radius parsing unchanged.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Import
{
    public class TorusImportResult : EllipseImportResult
    {
    }
}
