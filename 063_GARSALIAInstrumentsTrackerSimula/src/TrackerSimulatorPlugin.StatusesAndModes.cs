using System.Threading;
using NM = GARSALIA.Core;
using GARSALIA.Instruments.PluginSupport;
using static GARSALIA.Core.Globals;
using static System.Threading.Thread;
using GARSALIA.Logging;

namespace GARSALIA.Instruments.TrackerSimulatorPlugin
{
    /// <summary>
    /// Values are fixed integers, so code that stores or compares them numerically relies on these
    /// numbers staying the same.
    /// </summary>
    public enum Condition 
    {
        WaitingForController = 0,
        CompletedController = 1,
        Error = 2,
        Precondition = 3,
        Warning = 4,
        WarningDontUnpopOnReady = 5,
        Information = 6,
        Disconnected = 7
    }

    /// <summary>
    /// Explicit values keep the numeric mapping stable for anything that stores or exchanges the
    /// status as an integer.
    /// </summary>
    public enum MeasStatus
    {
        ReadyToMeasure = 0,
        NotReadyToMeasure = 1,
        WaitingForMove = 2,
        WaitingForStable = 3,
        WaitingForSmr = 4,
        MeasurementInProgress = 5,
        MeasurementDone = 6
    }

    /// <summary>
    /// method of gathering data between measurements
    /// </summary>
    public enum MeasurementMode
    {
        /// <summary>
        /// Collect sample points from the surface
        /// </summary>
        Probing = 0,

        /// <summary>
        /// Collect scan lines from the surface
        /// </summary>
        Scanning = 1
    }

    /// <summary>
    /// What data we are trying to collect
    /// </summary>
    public enum AcquisitionProfile
    {
        /// <summary>
        /// Collect a single point from the target
        /// </summary>
        SinglePoint = 0,
        /// <summary>
        /// repeatedly sample a scan line for N seconds
        /// </summary>
        SpatialScan = 1
    }

}
