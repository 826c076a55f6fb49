/*
 * Builds a preview mesh incrementally from scan stripes. AddPointsToMesh turns each batch of
 * points into stripe data, optionally clipped by planes, and runs it through the stripe filter.
 * The filtered stripe is pushed into a fixed-size buffer of recent stripes, then added to the grid
 * table and to the filtered point cloud. GetMostRecentMeshFromGridTable gives a mesh only once the
 * buffer is full, then rebuilds the grid table from the buffered stripes so the next preview
 * overlaps the last one. _stripeLock guards the buffer, and native objects are disposed through
 * the buffer setter and Dispose.
 */
using valradex.Data.Cloud;
using valradex.Math;
using valradex.Point;
using valradex.Scanner;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Reshaper.Common;
using rsh = global::valradex;
using MVec3 = valradex.Math.MGVectorT<double>;
using MPt = valradex.Point.MGPointT<double>;
using valradex.Data.Surface;

namespace GARSALIA.Meshing.Reshaper
{
    public class PreviewMeshGenerator : IPreviewMeshGenerator
    {
        /// <summary>
        /// The stripe filter, grid table and filtered cloud are native wrappers created in the
        /// constructor, and Dispose releases them.
        /// </summary>
        private IMStripeFilter _stripeFilter;
        double _mergeDistanceForGridOptions;

        private IMIGridTable _gridTable;
        private IMGCloud _filteredCloud;

        private readonly IPreviewMeshGeneratorSettings _config;

        private int _previousStripeSize;
        /// <summary>
        /// Newest stripe first. Index 0 is the current filtered stripe and the last slot is the
        /// oldest. The buffer owns and disposes every stripe it holds.
        /// </summary>
        private MStripeData[] _previousStripes;

        private void CreateStripeFilter()
        {
            uint aggressivity = 11;

            _stripeFilter = new MStripeFilter();
            // The hole size, stripe deviation and point spacing come from the configuration, while
            // the other filter arguments are fixed constants.
            _stripeFilter.Init(_config.HoleSize, 5, 0, 0, 0.25, _config.StripeMaxDeviation, _config.StripeMaxPointSpacing, aggressivity, 1);
        }

        private void CreateGridTable()
        {
            // The merge distance is five grid cells. For example, a GridSize of 0.5 gives 2.5.
            _mergeDistanceForGridOptions = 5 * _config.GridSize;
            MGridOptions gridOptions = new MGridOptions();
            gridOptions.SetPrimaryOptions(_mergeDistanceForGridOptions, 10, 1, 1);
            gridOptions.SetExtendBorder(10);
            gridOptions.SetHoleSize(_config.HoleSize);
            gridOptions.SetOptionFlags(MGridOptionsFlags.HasSameVectorDirection);

            var tableFactory = new MIGridTableStatic();
            _gridTable = tableFactory.Create(_config.GridSize, gridOptions);
        }

        private void CreateFilteredCloud()
        {
            // The normal table is built only when sampling density is enabled.
            _filteredCloud = new MPointCloud().Convert();

            if (_config.SamplingDensity)
                _filteredCloud.NormalTableCreate(_config.SamplingDensityValue, null);
        }

        /// <summary>
        /// The buffer length starts at InitialStitchingOverlap. The CurrentFilteredStripe accessors
        /// read and write slot 0, so the buffer needs at least one slot.
        /// </summary>
        public PreviewMeshGenerator(IPreviewMeshGeneratorSettings settings)
        {
            _config = settings;
            _previousStripeSize = _config.InitialStitchingOverlap;
            _previousStripes = new MStripeData[_previousStripeSize];

            CreateStripeFilter();
            CreateGridTable();
            CreateFilteredCloud();
        }

        private readonly object _stripeLock = new object();

        /// <summary>
        /// Copies every point into a new stripe. If cancellation is requested partway, the partly
        /// filled stripe is disposed before the exception is thrown.
        /// </summary>
        private MStripeData CreateStripeDataFromScanPoints(IList<NVector3> pts, MVec3 scanDir, MPt instPos, CancellationToken cancelToken)
        {
            var res = new MStripeData(new Nullable<MVec3>(scanDir), new Nullable<MPt>(instPos));
            res.SetNumberOfPoints((uint)pts.Count);

            for (int i = 0; i < pts.Count; i++)
            {
                if (cancelToken.IsCancellationRequested)
                {
                    res.Dispose();
                    cancelToken.ThrowIfCancellationRequested();
                }

                var pt = new rsh.Point.MGPointT<double>(pts[i].x, pts[i].y, pts[i].z);
                res.SetPoint((uint)i, pt);
            }

            return res;
        }

        /// <summary>
        /// A null clippingInfo uses the unclipped overload. Otherwise a point is kept only if x*a +
        /// y*b + z*c + d &gt; 0 for every plane (a, b, c, d). For plane (0, 0, 1, -5), z = 6 gives
        /// 1 and is kept, while z = 5 gives 0 and is dropped. An empty list keeps all points.
        /// </summary>
        private MStripeData CreateStripeDataFromScanPoints(IList<NVector3> pts, MVec3 scanDir, MPt instPos, CancellationToken cancelToken, List<NVector4> clippingInfo)
        {
            if (clippingInfo == null)
            {
                return CreateStripeDataFromScanPoints(pts, scanDir, instPos, cancelToken);
            }

            List<MPt> clippedPoints = new List<MPt>();

            for (int i = 0; i < pts.Count; i++)
            {
                bool valid = true;
                foreach (var v in clippingInfo)
                {
                    if (v.x * pts[i].x + v.y * pts[i].y + v.z * pts[i].z + v.w <= 0)
                    {
                        valid = false;
                        break;
                    }
                }
                if (valid)
                {
                    clippedPoints.Add(new rsh.Point.MGPointT<double>(pts[i].x, pts[i].y, pts[i].z));
                }
            }

            var res = new MStripeData(new Nullable<MVec3>(scanDir), new Nullable<MPt>(instPos));
            res.SetNumberOfPoints((uint)clippedPoints.Count);

            for (int i = 0; i < clippedPoints.Count; i++)
            {
                res.SetPoint((uint)i, clippedPoints[i]);
            }
            return res;
        }

        /// <summary>
        /// If the grid reports an opposite direction, the stripe is reversed in place and tested
        /// once more. An Error result rejects it. The two supersede results first validate and
        /// merge the current grid so the new stripe starts against merged data. The method returns
        /// whether AddStripe succeeded.
        /// </summary>
        private bool AddStripeToGridTable(IMStripeData stripe, CancellationToken cancelToken = default(CancellationToken))
        {
            // Special case
            var retCompatible = _gridTable.IsCompatible(stripe, _config.GridMaxAngle);
            if (retCompatible == MGridElementInsertion.IncompatibleElementDirection)
            {
                stripe.Reverse();
                retCompatible = _gridTable.IsCompatible(stripe, _config.GridMaxAngle);
            }

            if (retCompatible == MGridElementInsertion.Error)
                return false;

            if (retCompatible == MGridElementInsertion.PreviousSupersedeNewStandAlone || retCompatible == MGridElementInsertion.PreviousSupersedeNewStandAlone2)
            {
                var progress = new GARSALIA.Reshaper.Common.RSProgressCancelHandler(cancelToken, string.Empty, 1, false);

                _gridTable.ValidateCurrentGrid(null, progress.GetThermometer());
                _gridTable.MergeCurrentGrid();
            }

            return _gridTable.AddStripe(stripe);
        }

        /// <summary>
        /// The buffer counts as full only when its last slot is filled, meaning at least as many
        /// stripes have arrived as there are slots since the last release.
        /// </summary>
        private bool IsStripeBufferFull
        {
            get
            {
                lock(_stripeLock)
                {
                    return _previousStripes.LastOrDefault() != null;
                }
            }
        }

        private MStripeData CurrentFilteredStripe
        {
            get
            {
                lock(_stripeLock)
                {
                    return _previousStripes[0];
                }
            }

            // A non-null value shifts every stripe one slot older and disposes the one pushed out
            // of the last slot. With three slots [C, B, A], setting D disposes A and leaves [D, C,
            // B]. Null disposes and clears the filled slots from the front, stopping at the first
            // empty one.
            set
            {
                lock(_stripeLock)
                {
                    if (value != null)
                    {
                        _previousStripes.LastOrDefault()?.Dispose();

                        for (int i = _previousStripes.Length - 2; i >= 0; i--)
                        {
                            _previousStripes[i + 1] = _previousStripes[i];
                        }

                        _previousStripes[0] = value;
                    }
                    else
                    {
                        for (int i = 0; i < _previousStripes.Length; i++)
                        {
                            if (_previousStripes[i] == null)
                                break;

                            _previousStripes[i].Dispose();
                            _previousStripes[i] = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resizing keeps the newest stripes that still fit and disposes the rest. Going from four
        /// slots to two keeps indexes 0 and 1 and disposes 2 and 3. Growing leaves the new slots
        /// empty, so the buffer is no longer full.
        /// </summary>
        public void DefineNewStitchingSize(int size)
        {
            if (size == _previousStripeSize)
                return;

            _previousStripeSize = size;

            var temp = new MStripeData[size];

            lock (_stripeLock)
            {
                for (int i = _previousStripes.Length - 1; i >= 0; i--)
                {
                    if (temp.Length > i)
                        temp[i] = _previousStripes[i];
                    else
                        _previousStripes[i]?.Dispose();
                }
                _previousStripes = temp;
            }
        }

        /// <summary>
        /// The raw stripe is disposed right after filtering. The filtered stripe is owned by the
        /// buffer. The method returns true only when the grid accepted the stripe and the buffer is
        /// full, which tells the caller a preview can be requested. Native escape exceptions from
        /// the grid step are turned into OperationCanceledException.
        /// </summary>
        public bool AddPointsToMesh(IList<NVector3> pts, NVector3 scanDir, NVector3 instPos, List<NVector4> clippingInfo = null, CancellationToken cancelToken = default)
        {
            MVec3 scanDirection = new MVec3(scanDir.x, scanDir.y, scanDir.z);
            MPt instPosition = new MPt(instPos.x, instPos.y, instPos.z);

            var stripeData = CreateStripeDataFromScanPoints(pts, scanDirection, instPosition, cancelToken, clippingInfo);
            CurrentFilteredStripe = new MStripeData(new Nullable<MVec3>(scanDirection), new Nullable<MPt>(instPosition));
            _stripeFilter.FilterStripe(stripeData, CurrentFilteredStripe);
            stripeData.Dispose();
            try
            {
                var ret = AddStripeToGridTable(CurrentFilteredStripe, cancelToken);

                if (ret)
                {
                    // The filtered cloud receives only stripes the grid table accepted.
                    _filteredCloud.NewStripe("", scanDirection);
                    _filteredCloud.AddStripe(CurrentFilteredStripe);
                }

                return ret && IsStripeBufferFull;
            }
            catch (rsh.MEscapeException e)
            {
                throw new OperationCanceledException(e.StackTrace, cancelToken);
            }
        }

        /// <summary>
        /// This scratch list is reused by both mesh-retrieval methods and is cleared in their
        /// finally blocks.
        /// </summary>
        readonly List<IMGPolyhedron> _retrievedPolys = new List<IMGPolyhedron>();

        /// <summary>
        /// Converts only the last native mesh returned by GetAllPolys into a polyhedron added to
        /// retrievedPolys. All native meshes are disposed in finally, even on failure. The return
        /// value is passed through, and callers treat 0 as success.
        /// </summary>
        private uint GridTableGetLastPoly(List<IMGPolyhedron> retrievedPolys, bool iOnlyChanged, bool iAttachExtraDataOnVertices = false, rsh.ProgressDelegate ipThermo = null)
        {
            uint nRet = 0;
            var polys = new List<IMMesh>();
            try
            {
                nRet = _gridTable.GetAllPolys(polys, iOnlyChanged, iAttachExtraDataOnVertices, ipThermo);
                if (polys.HasElements())
                    retrievedPolys.Add(polys.Last().Convert());
            }
            finally
            {
                foreach (var poly in polys)
                    poly?.Dispose();
                polys.Clear();
            }

            return nRet;
        }

        /// <summary>
        /// Returns null until the buffer is full. On success the grid table is recreated and
        /// refilled with the buffered stripes from oldest to newest, then the buffer is released.
        /// The caller receives the last polyhedron and must dispose it.
        /// </summary>
        public IDisposable GetMostRecentMeshFromGridTable()
        {
            if (!IsStripeBufferFull)
                return null;

            try
            {
                _gridTable.MergeCurrentGrid();

                if (GridTableGetLastPoly(_retrievedPolys, true) == 0 && _retrievedPolys.Count >= 1)
                {
                    _gridTable.Dispose();
                    CreateGridTable();

                    lock (_stripeLock)
                    {
                        for (int i = _previousStripes.Length - 1; i >= 0; i--)
                        {
                            if (_previousStripes[i] != null)
                                _gridTable.AddStripe(_previousStripes[i]);
                        }

                        CurrentFilteredStripe = null; // Release
                    }

                    return _retrievedPolys.Last();
                }
                else
                {
                    // On failure the last polyhedron is disposed here, and the finally block
                    // disposes the rest.
                    _retrievedPolys.LastOrDefault()?.Dispose();

                    return null;
                }
            }
            finally
            {
                for (int i = 0; i < _retrievedPolys.Count - 1; i++) // Dispose all but the last mesh because this is the one returned
                    _retrievedPolys[i].Dispose();
                _retrievedPolys.Clear();
            }
        }

        /// <summary>
        /// Unlike the preview method, this one ignores the stripe buffer and keeps the grid table.
        /// It validates the grid after retrieval and converts the last polyhedron to an NMesh.
        /// Every retrieved polyhedron is disposed afterwards, so the returned NMesh must not depend
        /// on it.
        /// </summary>
        public NMesh GetRoughNMeshFromGridTable(CancellationToken cancelToken)
        {
            var progress = new GARSALIA.Reshaper.Common.RSProgressCancelHandler(cancelToken, string.Empty, 1, false);

            try
            {
                _gridTable.MergeCurrentGrid();

                if (GridTableGetLastPoly(_retrievedPolys, true, false, progress.GetThermometer()) == 0 && _retrievedPolys.Count >= 1)
                {
                    progress.ResetProgress();
                    _gridTable.ValidateCurrentGrid(null, progress.GetThermometer());
                    return Operations.ConvertPolyToNMesh(_retrievedPolys.Last(), false, cancelToken);
                }
                else
                    return null;
            }
            catch (rsh.MEscapeException e)
            {
                throw new OperationCanceledException(e.StackTrace, cancelToken);
            }
            finally
            {
                _retrievedPolys.ForEach(m => { m.Dispose(); });
                _retrievedPolys.Clear();
            }
        }

        /// <summary>
        /// Ends a pass by validating and merging the grid, then disposing every buffered stripe.
        /// The next preview therefore waits until the buffer fills again.
        /// </summary>
        public void CompleteScanPass(CancellationToken cancelToken = default)
        {
            try
            {
                var progress = new GARSALIA.Reshaper.Common.RSProgressCancelHandler(cancelToken, string.Empty, 1, false);
                _gridTable.ValidateCurrentGrid(null, progress.GetThermometer());

                _gridTable.MergeCurrentGrid();

                CurrentFilteredStripe = null; // Release
            }
            catch (rsh.MEscapeException e)
            {
                throw new OperationCanceledException(e.StackTrace, cancelToken);
            }
        }



        #region IDisposable Implementation
        private bool _disposed = false;
        /// <summary>
        /// Repeated calls do nothing. The buffer is released before the grid table, filter and
        /// cloud are disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            _disposed = true;

            if (disposing)
            {
                CurrentFilteredStripe = null;

                _gridTable?.Dispose();
                _stripeFilter?.Dispose();
                _filteredCloud?.Dispose();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
