/*
 * Builds the output of a point projector from its input point container and optional reference
 * plane. Each valid input point is written to its paired output point: projected onto the plane or
 * left in place, then moved along a chosen direction by an offset that the settings' offset mode
 * picks. All input clouds are merged into one output cloud, capped at a maximum point count.
 * Contributors of the reference and of every input used are gathered into actContributors. Returns
 * null when anything was made, else an error text.
 */
using GARSALIA.Core;
using GARSALIA.Core.Octrees;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
    public partial class PointProjectorBehavior
    {
        /// <summary>
        /// Makes one output point per input point: projected to the reference plane, or moved along its own normal
        /// (the plane's when it has none), by the offset the settings' mode picks. Input clouds go to one output cloud.
        /// </summary>
        public override string BuildIt(MetrologyBuilding bld, InputBucket inputData, IRemoveFromBuilding toyRemover, CancellationToken cancellationToken,
            ref HashSet<INTransform> nomContributors, ref HashSet<INTransform> actContributors)
        {
            // Only actual-side contributors are collected; the nominal set is cleared.
            nomContributors = null;
            actContributors = new HashSet<INTransform>();
            var pointInputs = (inputData.GetPrescribedChildsToy(PrescribedChild.InputPointContainer) as InputBucket)?.GetChildToysAndDrillContainers().ToList() ?? new List<Toy>();
            var contents = new InputBucketContents(pointInputs, true);
            List<PointToy> points = contents.PointToys;
            List<Cloud> clouds = contents.Clouds;
            UpdateAndInvalidateOutput(points, clouds.Count > 0, parentConstruction, toyRemover);

            var refToy = (inputData.GetPrescribedChildsToy(PrescribedChild.InputPlane) as InputBucket)?.GetChildToysAndDrillContainers().FirstOrDefault();
            var refPhys = refToy is Construction con ? con.GetActualPhysicalToy() : refToy as PhysicalToy;
            Plane plane = (refPhys as IPlanar)?.GetPlane();
            bool project = DesiredConstructionMethod == ConstructionMethod.ProjectToReference;
            // A reference that is given must be valid and planar. Having no reference at all is
            // allowed when not projecting, but then points without their own normal are skipped.
            if (refPhys != null && (!refPhys.Valid || plane == null))
                return Strings.Reference_input_invalid;
            // Projecting onto the reference cannot work without a plane.
            if (project && plane == null)
                return Strings.Insufficient_Data;
            LastConstructionMethod = DesiredConstructionMethod;
            if (refPhys != null)
                actContributors.UnionWith(refPhys.GetContributors());

            var set = PointProjectorBehaviorSettings;
            // With a point's own offset of 0.5: PointOffset gives 0.5 and ReversePointOffset gives
            // -0.5. PointOffsetOverride ignores the point and uses the settings' amount. Any other
            // mode gives 0.
            double Offset(double own) => set.PointOffsetMode switch
            {
                PointOffsetMode.PointOffset => own,
                PointOffsetMode.ReversePointOffset => -own,
                PointOffsetMode.PointOffsetOverride => set.PointOffsetOverrideAmount,
                _ => 0
            };
            // Stays invalid when there is no plane, so every point that falls back to it is
            // skipped below.
            NVector3 planeNormal = plane?.GetAxis().Normalize() ?? NVector3.Invalid;
            int made = 0;
            foreach (PointToy input in points)
            {
                cancellationToken.ThrowIfCancellationRequested();
                PointToy output = _sourceToDestDictionary[input];
                // An invalid input is skipped, and its output is not set valid here.
                if (!input.Valid)
                    continue;
                // In project mode, the plane normal replaces each point's own normal.
                NVector3 dir = project || !input.Normal.IsValid() ? planeNormal : input.Normal.Normalize();
                if (!dir.IsValid())
                    continue;
                NVector3 basePt = project ? plane.ProjectPointToPlane(input.Point) : input.Point;
                output.Point = basePt + dir * Offset(input.GetTargetOffset());
                output.Normal = dir;
                var contribs = input.GetContributors();
                output.SetContributors(contribs);
                actContributors.UnionWith(contribs);
                output.Valid = true;
                made++;
            }

            if (clouds.Count > 0)
            {
                var outputCloud = ((Node)parentConstruction.GetActual()).GetSpecificSingleChild<Cloud>();
                // All clouds share one offset, taken from their common planar offset.
                double cloudOffset = Offset(Cloud.GetCommonPlanarOffsetFromClouds(clouds));
                var pts = new List<NVector3>();
                var dirs = new List<NVector3f>();
                foreach (Cloud cloud in clouds)
                {
                    var cloudPts = cloud.GetAllPointsInWorldFrame();
                    var cloudDirs = cloud.GetAllDirectionsInWorldFrame();
                    // The cap counts points across all clouds together. Once it is reached, later
                    // clouds add no points, yet their contributors are still collected.
                    for (int i = 0; i < cloudPts.Count && pts.Count < set.MaxCloudPointCount; i++)
                    {
                        // A cloud point with no matching direction falls back to the plane normal.
                        NVector3 dir = project || cloudDirs == null || i >= cloudDirs.Count ? planeNormal : cloudDirs[i].ToNVector3().Normalize();
                        if (!dir.IsValid())
                            continue;
                        pts.Add((project ? plane.ProjectPointToPlane(cloudPts[i]) : cloudPts[i]) + dir * cloudOffset);
                        dirs.Add(dir.ToNVector3f());
                    }
                    actContributors.UnionWith(cloud.GetContributors());
                }
                outputCloud.AddDataInWorld(new CloudData(pts, dirs));
                // The cloud is valid only when at least one point was added.
                outputCloud.Valid = pts.Count > 0;
                made += pts.Count;
            }

            // made counts both output points and cloud points.
            return made > 0 ? null : Strings.Insufficient_Data;
        }
    }
}
