/*
 * Wraps a CAD model as a physical toy that measured points can be projected onto, together with a
 * placement transform. Serialize and the serializing constructor handle the model and transform in
 * the same order, after the base fields. The toy owns its model: assigning Model disposes the
 * previous one, Set stores a deep copy, and Dispose releases the model once. Projection hands the
 * model, building units and thread count to the CAD analysis provider and turns its results into
 * point-and-normal pairs. The bounding box, nominal value and pierce points are derived from the
 * model on demand.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Core.ExtensionMethods;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
    [BlurAttribute(nameof(CADToy))]
    public class CADToy : PhysicalToy, IProjectionTarget, INominalValueProvider, IDisposable
    {
        public override void Serialize( BlurSerializer s )
        {
            base.Serialize( s );
            s.Write( model );
            s.Write( _transform );
        }

        CADModel model;
        NTransform _transform;
        bool _disposed = false;

        protected CADToy( BlurSerializer s )
            : base( s )
        {
            model = (CADModel) s.ReadObject();
            _transform = (NTransform) s.ReadObject();
        }

        public CADToy( CADModel model ) : base()
        {
            // Goes through the Model setter; the field starts null here, so nothing is disposed.
            Model = model;
            _transform = new NTransform();
        }

        public CADToy(CADToy toCopy)
        {
            // The fields start null, so Set's Model assignment disposes nothing and then stores a
            // deep copy of the source model.
            Set(toCopy);
        }

        public override void Set(Toy source)
        {
            base.Set(source);
            // Only a CADToy source copies the model and transform; any other toy copies only base
            // state and leaves these fields as they were.
            if (source is CADToy toSource)
            {
                // A deep copy, so disposing either toy never disposes the other's model; the
                // setter disposes this toy's old model first.
                Model = toSource.Model.MakeDeepCopy();
                _transform = new NTransform(toSource._transform);
            }
        }
        /// <summary>
        /// True only when the model's analysis prep state is Ready; the setter discards any
        /// assigned value.
        /// </summary>
        public override bool Valid
        {
            get
            {
                return (Model.PrepForAnalysisState == CADModel.AnalysisPrepState.Ready);
            }
            set
            {
            }
        }

        public CADModel Model
        {
            get
            {
                return model;
            }
            set
            {
                // The toy owns its model, so a replaced model is disposed; a model still used
                // elsewhere should not be assigned here.
                model?.Dispose();
                model = value;
            }
        }

        public override NTransform Transform
        {
            get
            {
                return _transform;
            }
            set
            {
                _transform = value;
            }
        }

        public BoundingBox? GetOrComputeModelBoundingBox()
        {
            // Null when there is no model; the box is computed with a default UnitsProfile, not
            // the building units.
            BoundingBox? bounds = Model?.GetOrComputeModelBoundingBox(new UnitsProfile());

            if (bounds is not null && Transform is not null)
            {
                // Only the scaling part of the transform is applied to the box.
                bounds.Map(Transform.ToScalingTransform());
            }

            return bounds;
        }

        public override string DescriptiveName
        {
            get
            {
                return Strings.CAD_Model;
            }
        }

        public override PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst)
        {
            // Wraps the single point and direction in one-element lists; the result is the first
            // projection, or null when projection fails.
            List<NVector3> measuredPts = new List<NVector3> { measuredPt };
            List<NVector3f> measuredDirsPartToInst = new List<NVector3f> { measuredDirPartToInst };
            IList<PointAndNormal>? results = ProjectPoints(measuredPts, measuredDirsPartToInst);

            return results?[0];
        }

        public override IList<PointAndNormal>? ProjectPoints(List<NVector3> measuredPts, List<NVector3f> measuredDirsPartToInst, CancellationToken cancelToken = default)
        {
            // One model, null for the second list argument, the building units, the thread count
            // and the cancel token go to the provider in one call.
            PointProjectionResults res = ProviderStubHub.CADAnalysis.ProjectPointsToCADModels(
                new List<CADModel> { Model }, null, measuredPts, measuredDirsPartToInst,
                GetBuildingUnits(), GarsaliaParallelProcessing.GetNumComputationThreads(), cancelToken );

            if (!res.Success)
            {
                return null;
            }

            // The list is created with its final count, so each parallel iteration writes only its
            // own slot and needs no lock.
            List<PointAndNormal> resultList = ListExtensions.CreateListWithSize<PointAndNormal>(res.Results.Count);
            Parallel.For(0, resultList.Count, i =>
            {
                PointProjectionResult result = res.Results[i];
                PointAndNormal p = new PointAndNormal(result.ProjPoint, result.ProjNormal);
                p.edgeProjection = result.IsEdge;
                resultList[i] = p;
            });

            return resultList;
        }

        public OffsetHandling OffsetCompensationMethod => OffsetHandling.InferFromNormals;

        public void MirrorCadModel(UnitsProfile buildingUnits, NVector3 pt, NVector3 direction)
        {
            Model.MirrorCADModel(buildingUnits, pt, direction);
        }

        public (List<NVector3> slaveCoordinates, List<NVector3> slaveDirections) SimulateMeasurements(
            List<string> entityPaths,
            double measurementSpacing,
            double noiseMagnitude,
            double planarOffset,
            double radialOffset)
        {
            // Returns (null, null) when there is no model.
            return Model?.SimulateMeasurements(new UnitsProfile(), entityPaths, measurementSpacing, noiseMagnitude, planarOffset, radialOffset) ?? (null, null);
        }

        /// <summary>
        /// Where the ray from start along direction crosses the model's tessellation, nearest first;
        /// null when the model cannot be tessellated.
        /// </summary>
        public List<NVector3> GetPiercePointsAlongDirection(NVector3 start, NVector3 direction)
        {
            // A null model gives a null mesh, and any null mesh returns null.
            NMesh mesh = Model?.CreateMeshFromCADTessellation(GetBuildingUnits(), new CADTessellationParams(), false, IntPtr.Zero, out _, true, out _);
            if (mesh == null) return null;
            // Normalizing makes t the distance from start along the ray.
            NVector3 d = direction.Normalize();
            var hits = new List<(double t, NVector3 pt)>();
            // Faces is a flat index list, three per triangle; the f + 2 bound skips a trailing
            // partial triple.
            for (int f = 0; f + 2 < mesh.Faces.Count; f += 3)
            {
                // Moller-Trumbore ray/triangle test.
                NVector3 a = mesh.Vertices[mesh.Faces[f]], e1 = mesh.Vertices[mesh.Faces[f + 1]] - a, e2 = mesh.Vertices[mesh.Faces[f + 2]] - a;
                NVector3 p = d.Cross(e2);
                double det = e1.Dot(p);
                // A near-zero determinant means the ray runs parallel to the triangle's plane, so
                // it cannot cross it.
                if (Math.Abs(det) < 1e-12) continue;
                NVector3 s = start - a;
                double u = s.Dot(p) / det;
                NVector3 q = s.Cross(e1);
                double v = d.Dot(q) / det, t = e2.Dot(q) / det;
                // u and v are barycentric coordinates: the hit is inside the triangle only when
                // both are non-negative and sum to at most 1, and t >= 0 drops crossings behind
                // start.
                if (u >= 0 && v >= 0 && u + v <= 1 && t >= 0)
                    hits.Add((t, start + d * t));
            }
            // Example: start (0,0,0), direction (0,0,2) and triangles crossed at z 5 and z 2 give
            // t 5 and 2, returned as (0,0,2) then (0,0,5).
            return hits.OrderBy(h => h.t).Select(h => h.pt).ToList();
        }

        public double? GetNominalValue()
        {
            // Largest extent of the scaled bounding box, or null when there is no box.
            return GetOrComputeModelBoundingBox()?.GetLargestDimension();
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        private void Dispose( bool disposing )
        {
            if ( _disposed
                 )
            {
                return;
            }

            // Marked before anything is released, so a second Dispose returns at the check above.
            _disposed = true;

            // The model is released only when disposing is true, as it is from the public Dispose.
            if ( !disposing
                 )
            {
                return;
            }

            model?.Dispose();
        }
    }
}
