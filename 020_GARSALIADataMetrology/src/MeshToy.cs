/*
 * Holds a mesh in local coordinates, a transform, and a cached projectable mesh built from the
 * world-space data, all guarded by one recursive ReaderWriterLockSlim. Changes to the mesh data go
 * through MarkRevision, which raises the revision level and drops the callout and projectable
 * caches, so the next projection rebuilds from current data. Accessors copy or map local data into
 * world space under a read lock. Projection goes through UseProjectableMesh, which builds the
 * cache under an upgradeable lock and then keeps a read lock for as long as the work runs. A
 * separate counter tracks nested preview mesh operations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Threading.Tasks;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Core.Interfaces;
using GARSALIA.Geometry;
using GARSALIA.Meshing;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Extensions;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Tolerance;

namespace GARSALIA.Data.Metrology
{
    [Blur("MeshToy", 5)]
    public class MeshToy : PhysicalToy, IProjectionTarget, IRegionalValues, IToyWithToleranceDeviation, IToyWithTolerance, IExposeToy<Toy>, IHaveColorizableData, IDisposable
    {
        /// <summary>
        /// Makes Dispose idempotent; a second call returns at once.
        /// </summary>
        private bool _disposed = false;
        private int _previewMeshOpCnt = 0;                  // ops that use the QuickMesh form, for displays

        // Recursive lock policy allows operational helper methods to assume that they or an operational caller owns the lock.
        // This is particularly useful for upgradeable lock segments, since an intermediate write will cause ReadUpgrade() to throw otherwise.
        private readonly object _previewMeshOpCntLock = new object();
        /// <summary>
        /// Created in CommonInit, which runs from every constructor and again from Set. Recursion
        /// lets MarkRevision call ClearProjectableMeshCache while already holding the write lock,
        /// and lets GetProjectableMesh read the mesh while holding the upgradeable lock.
        /// </summary>
        private ReaderWriterLockSlim _meshLock;

        private NMesh _meshData = null;                     // mesh data 
        private NTransform _transform = null;               // mesh geometry transform

        private IProjectableMesh _projectableMeshCache = null;  // projectable mesh cache
        /// <summary>
        /// CommonInit resets it to this start value, so the first MarkRevision gives int.MinValue +
        /// 1.
        /// </summary>
        private int _revisionLevel = int.MinValue; // required for callout timestamps
        #region Constructor

        public MeshToy()
        {
            _meshData = new NMesh();
            _transform = new NTransform();

            CommonInit();
        }

        public MeshToy(NMesh meshData)
        {
            // The given mesh is stored as local data without a copy, and from here on it is
            // accessed under this toy's lock.
            _meshData = meshData;
            _transform = new NTransform();

            CommonInit();
        }

        private void CommonInit()
        {
            _meshLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion); // needed for upgradeable locks

            _revisionLevel = int.MinValue;
        }

        #endregion //Constructor
        #region Serialize(), deserialize

        protected MeshToy(BlurSerializer s)
            : base(s)
        {
            CommonInit();

            // Schema history as read here: below 3 a long is read and dropped; below 1 there is no
            // stored transform; 2 to 4 carry a frozen flag; below 4 an old default colour is
            // replaced. For example, schema 3 reads the mesh, the transform and the frozen flag,
            // then recolours.
            int schema = s.GetSavedSchema(typeof(MeshToy));

            _meshData = (NMesh)s.ReadObject();

            if (schema < 3)
                s.ReadLong();

            if (schema < 1)
            {
                this._transform = new NTransform();
            }
            else
            {
                this._transform = (NTransform)s.ReadObject();
            }

            if ((schema >= 2) && (schema < 5))
            {
                this.IsFrozen = s.ReadBool() ;
            }
            if (schema < 4)
            {
                Color defaultColor = Color.Coral;

                // Compares the ARGB channels rather than using Color equality, because
                // System.Drawing.Color equality also compares the named-color state, and a loaded
                // colour with Coral's values may not be the named Coral.
                if ((defaultColor.A == ObjectColor.A) && (defaultColor.B == ObjectColor.B) && (defaultColor.G == ObjectColor.G) && (defaultColor.R == ObjectColor.R))
                {
                    ObjectColor = Color.FromArgb(255, 0, 151, 186);
                }
            }
        }

        public override void Serialize(BlurSerializer s)
        {
            // The written layout matches the newest schema path: no long, and no frozen flag after
            // the transform.
            base.Serialize(s);
            s.Write(this._meshData);
            s.Write(this._transform);
        }

        #endregion
        #region Copy constructor

        public MeshToy(MeshToy source)
        {
            Set(source);
        }

        public override void Set(Toy source)
        {
            base.Set(source);
            // Resets the lock and the revision level before copying mesh state.
            CommonInit();

            MeshToy sourceMeshToy = (source as MeshToy);

            if (sourceMeshToy != null)
            {
                // The transform is copied first, because SetMeshDataInWorld maps the incoming
                // world mesh back through this.Transform.
                this._transform = new NTransform(sourceMeshToy.Transform);
                // With false, the source returns a world-space copy under its read lock rather
                // than its live data.
                this.SetMeshDataInWorld(sourceMeshToy.GetMeshDataInWorld(false));
            }
        }


        #endregion // Copy Constructor
        #region IDisposable

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;

            // After this, lock calls throw ObjectDisposedException, which GatherContributors
            // catches and turns into false.
            _meshLock.Dispose();
            _projectableMeshCache?.Dispose();

            GC.SuppressFinalize(this);
        }

        #endregion
        #region Threading, Simulation, Simulating, RunningOnTiled, ToBeWorked

        public override bool GatherContributors(HashSet<INTransform> set, PrescribedChildContext context)
        {
            bool readLockEntered = false;
            try
            {
                _meshLock.EnterReadLock();
                // The flag makes sure the finally block releases the lock only when it was
                // actually taken.
                readLockEntered = true;
                return base.GatherContributors(set, context);
            }
            catch (ObjectDisposedException)     // a backstop against lock leaking
            {
                return false;
            }
            finally
            {
                if (readLockEntered)
                {
                    _meshLock.ExitReadLock();
                }
            }
        }

        public bool StartingPreviewMeshOp()
        {
            lock (_previewMeshOpCntLock)
            {
                _previewMeshOpCnt++;
                // True only for the outermost operation, when the count goes from 0 to 1.
                return _previewMeshOpCnt == 1;
            }
        }

        public bool EndingPreviewMeshOp()
        {
            lock (_previewMeshOpCntLock)
            {
                _previewMeshOpCnt--;
                // True only when the last nested operation ends and the count returns to 0.
                return _previewMeshOpCnt == 0;
            }
        }

        public bool IsQuickMeshing
        {
            get
            {
                lock (_previewMeshOpCntLock)
                {
                    return _previewMeshOpCnt > 0;
                }
            }
        }

        public bool IsQuickMesh
        {
            get
            {
                // Decided by the holder's child tag, not by the preview operation counter.
                Cubby holder = this.GetFirstHolderOfMe();
                if (holder == null)
                    return false;
                return holder.ChildTag == PrescribedChild.QuickMeshChild;
            }
        }
        #endregion

        #region Lock Helpers

        /// <summary>
        /// These wrappers let callers hold the mesh lock around GetReferenceToMeshDataInLocal; each
        /// Enter must be matched by the Exit of the same kind on the same thread, as
        /// ReaderWriterLockSlim requires.
        /// </summary>
        public void EnterReadLock()
        {
            _meshLock.EnterReadLock();
        }

        public void EnterUpgradeableReadLock()
        {
            _meshLock.EnterUpgradeableReadLock();
        }

        public void ExitUpgradeableReadLock()
        {
            _meshLock.ExitUpgradeableReadLock();
        }

        public void ExitReadLock()
        {
            _meshLock.ExitReadLock();
        }

        public void EnterWriteLock()
        {
            _meshLock.EnterWriteLock();
        }

        public void ExitWriteLock()
        {
            _meshLock.ExitWriteLock();
        }

        #endregion

        #region Public Interface

        public NMesh GetReferenceToMeshDataInLocal()
        {
            // Do not call unless you have entered the read lock and understand the write patterns.

            return _meshData;
        }

        public NMesh GetMeshDataInWorld(bool asReferenceIfPossible = false)
        {
            // With an identity transform and asReferenceIfPossible, returns the live field without
            // taking the lock. Otherwise it copies under the read lock and maps the copy into
            // world space after releasing it.
            if (this.Transform.IsIdentity() && asReferenceIfPossible)
            {
                return _meshData;
            }
            _meshLock.EnterReadLock();
            NMesh m = _meshData.MakeCopy();
            _meshLock.ExitReadLock();
            m.MapToWorld(this.Transform, false);
            return m;
        }

        public void SetMeshDataInWorld(NMesh meshDataInWorld)
        {
            // The argument itself is mapped into local space with the current transform, and that
            // same object becomes the stored mesh.
            meshDataInWorld.MapFromWorld(this.Transform, false);

            _meshLock.EnterWriteLock();
            _meshData = meshDataInWorld;

            _meshLock.ExitWriteLock();

            // Called after the write lock is released; MarkRevision takes the write lock itself.
            MarkRevision();
        }


        #endregion //Public Interface
        #region Static members

        public override string DescriptiveName
        {
            get
            {
                return Strings.Mesh;
            }
        }

        public override bool CanBeDuplicatedByUser
        {
            get
            {
                // Meshes that carry regional values cannot be duplicated by the user.
                return !CanHaveRegionalValues();
            }
        }

        public override bool CanBeDuplicatedAsChild
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// @param doCompatibilityCheck - can be set to false to override compatibility check between meshes
        ///                             - before merging.  Note that false should only be used if you are 
        //                                 - 1) sure that the merging meshes are compatible
        //                                  - 2) and that the compatibility check adds unnecessary overhead 
        //                                      - such as in the case of mass merging many meshes together
        /// </summary>
        public void Append(NMesh toAdd, bool doCompatibilityCheck = true)
        {

            _meshLock.EnterWriteLock();
            try
            {
                // The existing data is extended in place under the write lock, so readers never
                // see a partly appended mesh.
                this._meshData.Append(toAdd, doCompatibilityCheck);
                // The revision is raised and the caches built from the old geometry are cleared.
                this.MarkRevision();
            }
            finally
            {
                _meshLock.ExitWriteLock();
            }
        }

        public void Clear()
        {
            _meshLock.EnterWriteLock();

            this._meshData = new NMesh();
            // The emptied mesh is no longer marked as simulated; MarkRevision re-enters the write
            // lock, which the recursive policy allows.
            this.Simulated = false;

            MarkRevision();
            _meshLock.ExitWriteLock();
        }

        public List<NVector3> GetNormalsForVertices()
        {
            List<NVector3> normalList;
            _meshLock.EnterReadLock();
            try
            {
                // Mapped while the read lock is held, so _meshData cannot be replaced partway
                // through.
                normalList = _meshData.GetNormalsForVertices().MapDirectionsToWorld(this.Transform, true);
            }
            finally
            {
                _meshLock.ExitReadLock();
            }

            return normalList;
        }

        public ulong GetVertexCount()
        {
            _meshLock.EnterReadLock();
            try
            {
                return (ulong)this._meshData.Vertices.Count;
            }
            finally
            {
                _meshLock.ExitReadLock();
            }
        }

        public List<NVector3> GetVertices()
        {
            List<NVector3> points;
            _meshLock.EnterReadLock();
            try
            {
                points = _meshData.Vertices.MapPointsToWorld(this.Transform, true);
            }
            finally
            {
                _meshLock.ExitReadLock();
            }

            return points;
        }

        public ulong GetFaceCount()
        {
            _meshLock.EnterReadLock();
            try
            {
                return (ulong)this._meshData.GetNumFaces();
            }
            finally
            {
                _meshLock.ExitReadLock();
            }
        }
        #endregion

        #region Transform

        public override NTransform Transform
        {
            // Returns the stored transform itself, so TransformToy's Normalize call acts on the
            // stored value.
            get { return _transform; }

            set
            {
                _transform = value;

                // The projectable cache is built from world-space data, so any new transform
                // invalidates it. The revision level does not change here.
                ClearProjectableMeshCache();
            }
        }

        public override bool TransformToy(NScalingTransform deltaTransInWorld)
        {
            // The world delta is multiplied on the left, the setter drops the cache, and the newly
            // stored transform is then normalized. The method returns true in every case.
            this.Transform = deltaTransInWorld * this.Transform;
            this.Transform.Normalize();

            return true;
        }

        #endregion
        #region ProjectPoint

        public override PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst)
        {
            // Wraps the single point in one-element lists and returns the first result.
            return ProjectPoints(new() { measuredPt }, new() { measuredDirPartToInst })[0];
        }

        public override IList<PointAndNormal> ProjectPoints(List<NVector3> measuredPts, List<NVector3f> measuredDirsPartToInst, CancellationToken cancelToken = default(CancellationToken))
        {
            // The mesh projection receives only the points, so measuredDirsPartToInst does not
            // affect the results.
            var results = UseProjectableMesh(m => m.MeshProjectPoints(measuredPts, cancelToken));

            if(results == null)
            {
                return null;
            }

            // ProjectPoint was returning results for points not within the triangle,
            // so we're adding a second check here. We don't want raytrace tool to pull those back out for coloring
            var ops = new ParallelOptions()
            {
                CancellationToken = cancelToken,
                MaxDegreeOfParallelism = System.Environment.ProcessorCount,
            };

            // Each index reads and writes only its own slot. A result with face index -1 has no
            // face and is left unchanged.
            Parallel.For(0, results.Length, ops, i =>
            {
                // We could throw here, as we would theoretically never get the point back. Return gracefully to avoid a raytrace lookup fault when exported
                if (results[i].FaceIndex == -1)
                {
                    return;
                }
                var pt = measuredPts[i];
                var distDir = results[i].ToLine().GetRay().GetDistanceAlongRay(pt);

                // A negative distance means the measured point lies behind the projected point
                // along its normal, so the point is moved back against the normal by that amount.
                // For example, a distance of -0.3 moves it 0.3 along -Dir, so the check below sees
                // a distance of at least 0.
                if (distDir < 0)
                {
                    results[i].Pt = NMath2.MovePointAlongDirection(results[i].Pt, results[i].Dir *-1, Math.Abs(distDir));
                }

                (results[i].ToLine().GetRay().GetDistanceAlongRay(pt) >= 0).AssertTrue();
            });

            return results;
        }

        public OffsetHandling OffsetCompensationMethod
        {
            get { return OffsetHandling.AlongSurfaceNormal; }
        }

        #endregion // ProjectPoint
        #region IProjectable

        private void ClearProjectableMeshCache()
        {
            // Takes the write lock itself. It is called from the Transform setter and from
            // MarkRevision, which already holds the write lock.
            _meshLock.EnterWriteLock();
            if (_projectableMeshCache != null)
            {
                _projectableMeshCache.Dispose();
                _projectableMeshCache = null;
            }
            _meshLock.ExitWriteLock();
        }

        private IProjectableMesh GetProjectableMesh()
        {
            IProjectableMesh ret;

            // Only one thread can hold the upgradeable lock at a time, so two threads cannot both
            // find the cache empty and each build one. Readers are still allowed while the mesh is
            // prepared.
            _meshLock.EnterUpgradeableReadLock();
            try
            {
                if (_projectableMeshCache == null) // if our cache is empty, create it, and have the IProjectableMesh prepare it.
                {
                    // GetMeshDataInWorld takes a read lock inside the upgradeable lock, which the
                    // recursive policy allows; with an identity transform it passes the live mesh.
                    var projectableMesh = ProviderStubHub.MeshingOperations.CreateProjectableMesh(GetMeshDataInWorld(true));
                    projectableMesh.PrepareMesh();

                    // The write lock is held only while the finished cache is stored.
                    _meshLock.EnterWriteLock();
                    _projectableMeshCache = projectableMesh;
                    _meshLock.ExitWriteLock();
                }

                ret = this._projectableMeshCache;

            }
            finally
            {
                _meshLock.ExitUpgradeableReadLock();
            }

            return ret;
        }

        /// <summary>
        /// Runs the given use of the projectable mesh while the read lock keeps the cache alive.
        /// </summary>
        private T UseProjectableMesh<T>(Func<IProjectableMesh, T> use)
        {
            IProjectableMesh projectableMesh;

            _meshLock.EnterUpgradeableReadLock();
            try
            {
                projectableMesh = GetProjectableMesh();
                // Downgrade to read, so other readers can project at the same time.
                _meshLock.EnterReadLock();
            }
            finally
            {
                _meshLock.ExitUpgradeableReadLock();
            }

            // While this read lock is held, ClearProjectableMeshCache must wait for its write
            // lock, so the cache cannot be disposed while it is in use.
            try
            {
                return use(projectableMesh);
            }
            finally
            {
                _meshLock.ExitReadLock();
            }
        }

        #endregion //IProjectable


        #region IRegionalValues - configuration
        public bool CanHaveRegionalValues()
        {
            bool ret = false;
            _meshLock.EnterReadLock();
            try
            {
                // Returns false when the mesh data does not implement IRegionalValues.
                ret = (this._meshData as IRegionalValues)?.CanHaveRegionalValues() ?? false;
            }
            finally
            {
                _meshLock.ExitReadLock();
            }

            return ret;
        }

        public List<double> GetRegionalValues(NVector3 center, double radius)
        {
            List<double> ret = null;

            _meshLock.EnterReadLock();
            try
            {
                // Stays null when the mesh data does not implement IRegionalValues.
                ret = (this._meshData as IRegionalValues)?.GetRegionalValues(center, radius);
            }
            finally
            {
                _meshLock.ExitReadLock();
            }

            return ret;
        }

        public List<NVector3> GetRegionalDeltaVectors(NVector3 center, double radius)
        => null;

        public (bool, bool, bool) GetComponentsInUse()
            => MyComputable is IComputeRegionalValuesOutput t
                ? t.GetComponentsInUse()
                : (true, true, true);

        public StatisticsDouble ComputeRegionalValueStatistics()
        {
            _meshLock.EnterReadLock();
            // Null when the mesh data does not implement IRegionalValues.
            var ret = (this._meshData as IRegionalValues)?.ComputeRegionalValueStatistics();
            _meshLock.ExitReadLock();

            return ret;
        }
        #endregion

        #region RevisionLevel / revisioning
        //This number will suffice as the revision level for this mesh
        private void MarkRevision()
        {
            // The increment and both cache clears happen in one write section, so no reader sees
            // the new revision together with a stale cache.
            _meshLock.EnterWriteLock();

            _revisionLevel++;

            this.ClearMyCalloutsCaches();
            this.ClearProjectableMeshCache();

            _meshLock.ExitWriteLock();
        }

        public int RevisionLevel
        {
            get
            {
                // The read lock orders this read with the increment done under the write lock in
                // MarkRevision.
                _meshLock.EnterReadLock();
                try
                {
                    return _revisionLevel;
                }
                finally
                {
                    _meshLock.ExitReadLock();
                }
            }
        }
        #endregion

        #region ITolerance for use with callouts

        [CanBeNull]
        public ISetToleranceDeviation GetTolerance()
        {
            return OutputToyToleranceHelper.GetTolerance<MeshToy>(this);
        }

        ISetHighTolerance IToleranceProvider<ISetHighTolerance>.GetTolerance()
        {
            // Returns the same tolerance object as the public GetTolerance, through the narrower
            // interface.
            return GetTolerance();
        }
        #endregion

        [CanBeNull]
        public List<double> GetAllValuesToColorize()
        {
            List<double> ret = null;

            _meshLock.EnterReadLock();
            try
            {

                // Only an NValueMesh supplies values. The result is null for other meshes or when
                // Values is null, and empty when every value is NaN.
                if (this._meshData is NValueMesh nvm)
                {
                    ret = nvm.Values?.Where(v => !double.IsNaN(v)).ToList();
                }
            }
            finally
            {
                _meshLock.ExitReadLock();
            }

            return ret;
        }

        #region IConsumesComputables
        public override void SetContributor(INTransform contributor)
        {
            // The write lock keeps the transform and the mesh from changing while contributors are
            // recorded against this.Transform.
            _meshLock.EnterWriteLock();

            SetContributor(contributor, this.Transform);

            _meshLock.ExitWriteLock();
        }

        public override void SetContributors(IEnumerable<INTransform> contributors)
        {
            // Same locking as SetContributor, applied to the whole set.
            _meshLock.EnterWriteLock();

            SetContributors(contributors, this.Transform);

            _meshLock.ExitWriteLock();
        }

        #endregion
    }
}
