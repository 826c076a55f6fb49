using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting;
using System.Linq;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Finds regional value within the metrology building, such as measured error,
    /// that will most often be dynamically attached within the measurement
    /// order list.  It exists as an information callout.
    /// </summary>
    [Blur("CalloutRegionalValueToy", 7)]
    public class CalloutRegionalValueToy : CalloutToy, IDirtManagement, IBlurSerializable, System.IDisposable
    {
        #region IDirtManagement Fields and Properties

        /// <summary>
        /// Field to store the state of this IDirtManagement object.
        /// </summary>
        private bool _dirty;

        /// <summary>
        /// Setting the flag, whether to true or false, always drops the cached error results so
        /// they are recomputed on the next read.
        /// </summary>
        public bool Dirty
        {
            get => _dirty;
            set
            {
                _dirty = value;
                ClearCache();
            }
        }

        public bool CreatedInSample { get; set; } = false;

        #endregion

        #region Private Variables

        /// <summary>
        /// Stores a convenience action to easily allow unregistering of events.
        /// </summary>
        private System.Action _removeEventSubscription = null;

        #endregion

        public CalloutRegionalValueToy() : base() { }

        #region Blur Serialization

        /// <summary>
        /// Field order here must match the read order in the serializing constructor;
        /// CreatedInSample is last because it exists only from schema 7.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(regionRadius);
            s.Write(sampleMode);
            s.Write(LocationPoint);
            s.Write(CreatedInSample);
        }

        /// <summary>
        /// Each schema check skips or reads fields in the order older files wrote them, so the
        /// stream position stays aligned.
        /// </summary>
        protected CalloutRegionalValueToy(BlurSerializer s) : base(s)
        {
            int schema = s.GetSavedSchema<CalloutRegionalValueToy>(this);

            // Files older than schema 6 carry a bool that is read and discarded to keep the stream
            // aligned.
            if (schema < 6)
                s.ReadBool(); // was useDimmer

            // Schema 0 files hold an object and a nullable double ahead of the radius, both read
            // and discarded.
            if (schema < 1)
            {
                s.ReadObject();
                s.ReadNullable<double>();
            }

            regionRadius = s.ReadDouble();
            sampleMode = s.Read<SamplingOptions>();

            // Schema 0 and 1 files have no location point, so LocationPoint keeps its default;
            // schema 2 uses the legacy vector layout.
            if (schema > 1)
                LocationPoint = schema < 3 ? NVector3.ReadLegacyVector(s) : s.Read<NVector3>();

            // Only schema 5 wrote this bool, so it is skipped for that schema alone.
            if (schema == 5)
                s.ReadBool(); // was calcUsingCompAlignError

            if (schema >= 7)
                CreatedInSample = s.ReadBool();
        }

        #endregion Serialization

        /// <summary>
        /// The unsubscribe action captures this building, so detaching later removes the handler
        /// from the same converter even if the toy has moved.
        /// </summary>
        public override void OnToyAttachedToBuilding(GARSALIA.Data.Framework.Building building)
        {
            base.OnToyAttachedToBuilding(building);
            ((MetrologyBuilding)building).Converter.OnWorkingFrameChanged += OnWorkingFrameChanged;
            _removeEventSubscription = () =>
            {
                ((MetrologyBuilding)building).Converter.OnWorkingFrameChanged -= OnWorkingFrameChanged;
            };
        }

        /// <summary>
        /// Unsubscribe before the base detach, while the captured building's converter is still
        /// reachable; clearing the action makes a second detach a no-op.
        /// </summary>
        public override void OnToyWillDetachFromBuilding()
        {
            _removeEventSubscription?.Invoke();
            _removeEventSubscription = null;

            base.OnToyWillDetachFromBuilding();
        }

        /// <summary>
        /// Component errors are rotated into the working frame, so a frame change invalidates them
        /// and notifies the building.
        /// </summary>
        private void OnWorkingFrameChanged(FrameToy oldFrame, FrameToy newFrame)
        {
            ClearCache();
            GetBuilding()?.OnToyUpdate(this);
        }

        #region Private Variables

        /// <summary>
        /// Stores the sampling radius around which the regional value is calculated.
        /// </summary>
        private double regionRadius = 0.01;

        /// <summary>
        /// Determines sampling behavior: average or max error value are uniformly spread around sample and centered.
        /// </summary>
        private SamplingOptions sampleMode = SamplingOptions.MaxAbs;

        /// <summary>
        /// Cached error value.
        /// </summary>
        private double? errorValueMag = null;
        /// <summary>
        /// Each component stays null when the data yields no delta vectors, even if the magnitude
        /// was computed.
        /// </summary>
        private double? errorValueX = null;
        private double? errorValueY = null;
        private double? errorValueZ = null;

        /// <summary>
        /// Cached error statistic information.
        /// </summary>
        private FitResults errorStatisticsMag = null;
        private FitResults errorStatisticsX = null;
        private FitResults errorStatisticsY = null;
        private FitResults errorStatisticsZ = null;

        /// <summary>
        /// Indicates that results have been calculated and are valid.
        /// </summary>
        private bool resultsCacheClean = false;

        /// <summary>
        /// Protects cached values from being accessed by multiple threads concurrently.
        /// </summary>
        private readonly object _cacheLock = new object();

        private bool _disposed = false;

        #endregion

        #region Properties

        /// <summary>
        /// The region radius that determines how large a spherical volume to consider when sampling.
        /// Units are in the metrology space units.
        /// </summary>
        public double RegionRadius
        {
            get => regionRadius;
            set
            {
                regionRadius = value;
                ClearCache();
            }
        }

        /// <summary>
        /// Determines sampling behavior: average or max error value are uniformly spread around sample and centered.
        /// </summary>
        public SamplingOptions SampleMode
        {
            get => sampleMode;
            set
            {
                sampleMode = value;
                ClearCache();
            }
        }

        /// <summary>
        /// Access to the error value depending on the current sampling mode
        /// (average or max absolute error value.)
        /// Stored in the metrology building working frame.
        /// Null when nothing has been captured.
        /// </summary>
        public double? GetErrorMag()
        {
            // Every getter refreshes under the lock so a reader never sees a cache that is half
            // cleared or half filled.
            lock (_cacheLock)
            {
                RefreshCacheIfNeeded();
                return errorValueMag;
            }
        }

        public double? GetErrorX()
        {
            lock (_cacheLock)
            {
                RefreshCacheIfNeeded();
                return errorValueX;
            }
        }

        public double? GetErrorY()
        {
            lock (_cacheLock)
            {
                RefreshCacheIfNeeded();
                return errorValueY;
            }
        }

        public double? GetErrorZ()
        {
            lock (_cacheLock)
            {
                RefreshCacheIfNeeded();
                return errorValueZ;
            }
        }

        /// <summary>
        /// Access to the error statistics depending on sampling mode.
        /// Stored in the metrology building working frame.
        /// Null when nothing has been captured.
        /// </summary>
        public FitResults GetStatisticsMag()
        {
            lock (_cacheLock)
            {
                RefreshCacheIfNeeded();
                return errorStatisticsMag;
            }
        }

        public FitResults GetStatisticsX()
        {
            lock (_cacheLock)
            {
                RefreshCacheIfNeeded();
                return errorStatisticsX;
            }
        }

        public FitResults GetStatisticsY()
        {
            lock (_cacheLock)
            {
                RefreshCacheIfNeeded();
                return errorStatisticsY;
            }
        }

        public FitResults GetStatisticsZ()
        {
            lock (_cacheLock)
            {
                RefreshCacheIfNeeded();
                return errorStatisticsZ;
            }
        }

        public NVector3 LocationPoint { get; set; }

        /// <summary>
        /// Set only during a refresh that found delta vectors; otherwise they keep their previous
        /// values.
        /// </summary>
        public bool UseX { get; private set; }
        public bool UseY { get; private set; }
        public bool UseZ { get; private set; }

        #endregion

        #region Create / Construct

        public override Cubby MakePrescribedChild(PrescribedChild pc)
        {
            if (pc == PrescribedChild.CalloutRegionalValueProperties) return AddEmptyPrescribedCubby(pc);
            return base.MakePrescribedChild(pc);
        }

        /// <summary>
        /// Clear the cached information causing the information to be refreshed.
        /// Call this from inside any places where information could have been changed.
        /// Note that child and parent changes also need to clear the cache since they may change
        /// global transformaions.
        /// </summary>
        public void ClearCache()
        {
            // Callers outside the lock go through here; ClearCachedValues itself takes no lock and
            // is only called with the lock held.
            lock (_cacheLock)
            {
                resultsCacheClean = false;
                ClearCachedValues();
            }
        }

        private void ClearCachedValues()
        {
            errorValueMag = null;
            errorValueX = null;
            errorValueY = null;
            errorValueZ = null;

            errorStatisticsMag = null;
            errorStatisticsX = null;
            errorStatisticsY = null;
            errorStatisticsZ = null;
        }

        /// <summary>
        /// Must be called with _cacheLock held. The clean flag is set before computing, so an empty
        /// result or no data is cached as nulls rather than retried on every read.
        /// </summary>
        private void RefreshCacheIfNeeded()
        {
            if (resultsCacheClean) return;

            ClearCachedValues();
            resultsCacheClean = true;

            // Get error value.
            if (LocationPoint.IsValid() && GetData() is IRegionalValues regionalValuesToy)
            {
                // Here we are asking the toys data for regional values.
                var regionalValues = regionalValuesToy.GetRegionalValues(LocationPoint, RegionRadius);
                // An empty or null sample leaves the magnitude values null, meaning nothing was
                // captured in the region.
                if (regionalValues != null && regionalValues.Any())
                {
                    errorStatisticsMag = new(regionalValues) { };  // This will handle NaN and infinite values
                    // Max is replaced by the value with the largest absolute size, keeping its
                    // sign; for samples -3 and 2 it becomes -3.
                    errorStatisticsMag.Max = regionalValues.MaxAbsSignedValue();
                    errorValueMag = sampleMode == SamplingOptions.Average ? errorStatisticsMag.Avg : errorStatisticsMag.Max;
                }

                var errorVectors = regionalValuesToy.GetRegionalDeltaVectors(LocationPoint, RegionRadius);
                if (errorVectors != null && errorVectors.Any())
                {
                    // The error value by definition is in the metrology building working frame.
                    var globalToWorkingFrame = GetMetrologyBuilding().Converter.WorkingFrame;
                    // The inversion turns the working frame into the transform from global to
                    // working coordinates. Invert works in place on the value returned by
                    // WorkingFrame.
                    globalToWorkingFrame.Invert();

                    var xFitResults = new double[errorVectors.Count];
                    var yFitResults = new double[errorVectors.Count];
                    var zFitResults = new double[errorVectors.Count];
                    // With an identity transform the original vectors are used as they are,
                    // skipping the rotation; only rotation applies because these are delta
                    // vectors, not positions.
                    var rotated = globalToWorkingFrame.IsIdentity() ? errorVectors : errorVectors.Select(error => globalToWorkingFrame.MultiplyRot(error)).ToList();
                    for (int i = 0; i < rotated.Count; i++)
                    {
                        var localError = rotated[i];
                        xFitResults[i] = localError.x;
                        yFitResults[i] = localError.y;
                        zFitResults[i] = localError.z;
                    }

                    errorStatisticsX = new(xFitResults) { };  // This will handle NaN and infinite values
                    errorStatisticsX.Max = xFitResults.MaxAbsSignedValue();
                    errorValueX = sampleMode == SamplingOptions.Average ? errorStatisticsX.Avg : errorStatisticsX.Max;

                    errorStatisticsY = new(yFitResults) { };  // This will handle NaN and infinite values
                    errorStatisticsY.Max = yFitResults.MaxAbsSignedValue();
                    errorValueY = sampleMode == SamplingOptions.Average ? errorStatisticsY.Avg : errorStatisticsY.Max;

                    errorStatisticsZ = new(zFitResults) { };  // This will handle NaN and infinite values
                    errorStatisticsZ.Max = zFitResults.MaxAbsSignedValue();
                    errorValueZ = sampleMode == SamplingOptions.Average ? errorStatisticsZ.Avg : errorStatisticsZ.Max;

                    (UseX, UseY, UseZ) = regionalValuesToy.GetComponentsInUse();
                }
            }
        }

        #endregion

        #region Disposal

        ///<summary>
        /// Enumeration for the sampling methods used to calculate regional values.
        /// </summary>
        public enum SamplingOptions
        {
            Average = 0,
            MaxAbs = 1,
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag makes repeated calls harmless; the subscription is removed only on an
        /// explicit Dispose.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (_disposed)
            {
                return;
            }

            // Note disposing has been done.
            _disposed = true;

            if (!disposing)
            {
                return;
            }

            _removeEventSubscription?.Invoke();
        }

        #endregion
    }
}
