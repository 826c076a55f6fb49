/*
 * Gathers GD&T features for a toy, picking its geometry constructions by what kind of toy it is.
 * Each construction is first looked up in the reuse manager, and a feature is built and registered
 * only when the lookup finds none. The first construction that fails stops the whole call: it
 * returns null, drops any features already collected, and reports why in errorMessage.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.GDT;

namespace GARSALIA.Data.Metrology
{
    public static partial class GDTMetroMarshaller
    {
        /// <summary>
        /// The GD&amp;T features of a check's (or datum's) geometry constructions, built once per construction through the
        /// reuse manager: name, nominal geometry and mesh, secondary directions and the measured points. Null, with a
        /// message, when there is no construction, a required nominal is missing or a construction has no points.
        /// </summary>
        public static List<GDTFeature> GetGDTFeatures(this Toy toy, GDTMetroReuseMgr reuseMgr, bool nominalGeomRequired, GDTDatumOrder datumOrder, out string errorMessage)
        {
            errorMessage = null;
            // A check gives its own constructions, a construction stands alone, and any other toy
            // gives all of its descendant constructions.
            List<GeometryConstruction> constructions = toy switch
            {
                GDTCheckToy check => check.GetGeometryConstructionsForCheck(),
                GeometryConstruction construction => new List<GeometryConstruction> { construction },
                _ => toy.GetDescendentToysOfType<GeometryConstruction>().ToList()
            };
            // The null test covers the check branch, whose list can come back null.
            if (constructions == null || constructions.Count == 0)
            {
                errorMessage = Strings.Missing_Required_Inputs;
                return null;
            }

            var features = new List<GDTFeature>();
            foreach (GeometryConstruction construction in constructions)
            {
                // A feature that is already registered is used as it is, so the nominal and
                // measurement checks below run only when a feature is first built.
                GDTFeature feature = reuseMgr.GetFeature(construction);
                if (feature == null)
                {
                    PhysicalToy nominal = construction.GetNominalOrComputedNominal();
                    // When a nominal is not required, a missing or invalid one still lets the
                    // feature be built, with Nominal and NominalMesh left null.
                    if (nominalGeomRequired && (nominal == null || !nominal.Valid))
                    {
                        errorMessage = $"{construction.Name}: {Strings.Missing_nominal_geometry}";
                        return null;
                    }
                    construction.GetMeasurementsForGDT(out List<PointToy> measurements, out List<NVector3> compensated);
                    if (measurements == null || measurements.Count == 0)
                    {
                        errorMessage = $"{construction.Name}: {Strings.Insufficient_Data}";
                        return null;
                    }
                    // Compensated points are paired with measurements by index, and only when the
                    // counts match; for example, 5 measurements with 4 compensated points leaves
                    // every CompensatedPoint invalid.
                    bool useCompensated = compensated != null && compensated.Count == measurements.Count;
                    construction.GetSecondaryDirections(out NVector3 nominalSecondary, out NVector3 actualSecondary);
                    feature = new GDTFeature
                    {
                        Name = construction.Name,
                        Nominal = nominal?.Valid == true ? nominal.GetGeometry() : null,
                        NominalMesh = nominal?.Valid == true ? nominal.GraphicalMesh : null,
                        NominalSecondaryDirection = nominalSecondary,
                        ActualSecondaryDirection = actualSecondary,
                        Measurements = measurements.Select((pt, i) => new GDTMeasurement(pt.Point, pt.GetProbingDirection(), pt.GetTargetOffset())
                        {
                            CompensatedPoint = useCompensated ? compensated[i] : NVector3.Invalid
                        }).ToList()
                    };
                    // Registering the new feature lets a later lookup for this construction
                    // through the same manager reuse it.
                    reuseMgr.RegisterFeature(construction, feature);
                }
                features.Add(feature);
            }
            return features;
        }
    }
}
