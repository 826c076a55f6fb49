/*
 * Simulates an inclination sensor for the tracker plugin. A level measurement shows a busy HUD
 * status, builds a rotation from two small random tilt angles, waits half a second and passes the
 * transform to the registered level handler. Measure and monitor settings live in lazily built
 * InstrumentAction objects: the Can... methods hand out a fresh action filled from them, and the
 * Set... methods copy values onto them by parameter name. Monitoring cannot be started, ReadLevel
 * returns fixed values, and the On... methods forward events only when a handler is registered.
 */
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Logging;

namespace GARSALIA.Instruments.TrackerSimulatorPlugin
{
    internal class TrackerSimulatorLevel : LevelCapabilityBase
    {
        /// <summary>
        /// Set by RegisterLevelEventHandler; MeasureLevel uses it without a null check, but the
        /// On... forwarders do check.
        /// </summary>
        private ILevelEventHandler _hostLevelEventHandler;
        private readonly TrackerSimulatorPlugin _parent;
        /// <summary>
        /// Static, so all instances share one logger; only MeasureLevel writes to it, at Debug
        /// level.
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("AlrinorTrackerLevel");


        public TrackerSimulatorLevel(TrackerSimulatorPlugin parent)
        {
            // Must be assigned before the Create calls, because building the monitor parameters
            // reads _parent.UnitsProfile.
            _parent = parent;
            CreateLevelMeasureParameters();
            CreateLevelMonitorParameters();
            
        }


        public override bool Connect()
        {
            return true;
        }

        internal void OnConnected()
        {
        }

        public override string GetLevelName()
        {
            return ("Simulated Inclination Sensor");
        }

        private void CreateLevelMeasureParameters()
        {
            // Build-once guard; later calls keep values already set through
            // SetLevelMeasureParameters.
            if (measureLevel != null) return;

            measureLevel = new InstrumentAction(AcType.Level);
            measureLevel.name = "No Parameters Required";

        }
        public override bool CanMeasureLevel(out InstrumentAction levelMeasureParams)
        {
            CreateLevelMeasureParameters();

            levelMeasureParams = new InstrumentAction(AcType.Level);
            levelMeasureParams.name = measureLevel.name;
            foreach (IActionParameter param in measureLevel.parameters)
            {
                levelMeasureParams.parameters.Add(param);
            }

            return (true);
        }

        public override bool SetLevelMeasureParameters(InstrumentAction levelMeasureParameters)
        {
            CreateLevelMeasureParameters();

            // Values are copied onto stored parameters with matching names; the stored list itself
            // is not replaced.
            measureLevel.name = levelMeasureParameters.name;
            foreach (IActionParameter paramToFind in levelMeasureParameters.parameters)
            {
                IActionParameter myParam = measureLevel.GetParameterByName(paramToFind.name);

                myParam.SetEqualTo(paramToFind);
            }

            return (true);
        }

        public override InstrumentAction GetLevelMeasureParameters()
        {
            CreateLevelMeasureParameters();
            // Return all the parameters
            return (measureLevel);
        }

        public override bool MeasureLevel(InstrumentAction measureLevelParams)
        {
                       
            // The HUD shows the busy status until INCLINIOMETER_DONE and NONE are sent below.
            _parent.SendHudStatusMessage(hudStatusType.INCLINIOMETER_BUSY, "Measuring Level");


            // Send up some random values that are reasonable
            double goodNumX = Globals.Rand.GetDouble(0.001, 0.005);
            double goodNumY = Globals.Rand.GetDouble(0.001, 0.005);

            // The third angle is zero, so only the first two carry tilt.
            NAngleVector sensorLevel = new NAngleVector(goodNumX, goodNumY, 0 );
            NTransform gravityToSensor = new NTransform();
            gravityToSensor.SetRotation(sensorLevel);

            logger.Debug("Resulting gravity transform: " + gravityToSensor);
            Thread.Sleep(500);
            // Reports the transform to the host; calling MeasureLevel before a handler is
            // registered throws here.
            _hostLevelEventHandler.OnLevelMeasurement(gravityToSensor);

            // DONE is sent before NONE, so the HUD briefly shows completion and then clears.
            _parent.SendHudStatusMessage(hudStatusType.INCLINIOMETER_DONE, "Measuring Level");
            _parent.SendHudStatusMessage(hudStatusType.NONE );

            return true;
        }
        public override bool AbortMeasureLevel()
        {
            // A measurement runs to completion on the calling thread, so this reports that nothing
            // was aborted.
            return false;
        }


        private void CreateLevelMonitorParameters()
        {
            if (monitorLevel != null) return;

            monitorLevel = new InstrumentAction(AcType.LEVEL_MONITOR);
            monitorLevel.name = "Simulated Inclination Monitor Parameters";
            
            // The values 10, 1 and 60000*10 = 600000 ms (ten minutes) give the default and range
            // of the monitoring interval.
            var intervalParam = new TimeActionParamRangedDouble("IntervalMS", UnitOfTime.UnitType.MILLISECOND, 10, 1, 60000*10 );
            monitorLevel.parameters.Add( intervalParam );

            // The threshold is expressed in the parent's configured angle units, so UnitsProfile
            // must exist when this runs.
            var threshParam = new AngleActionParamRangedDouble("ThresholdDeg", _parent.UnitsProfile.AngleUnits, .001, 0.00001, 45 );
            monitorLevel.parameters.Add( threshParam);

        }
        public override bool CanMonitorLevel(out InstrumentAction levelMonitorParams)
        {
            CreateLevelMeasureParameters();
            levelMonitorParams = new InstrumentAction(AcType.Level);
            levelMonitorParams.name = measureLevel.name;
            // The entries added here are the IntervalMS and ThresholdDeg parameters from
            // monitorLevel.
            foreach (IActionParameter param in monitorLevel.parameters)
            {
                levelMonitorParams.parameters.Add(param);
            }

            return (true);
        }

        public override bool SetLevelMonitorParameters(InstrumentAction levelMonitorParameters)
        {
            CreateLevelMonitorParameters();

            monitorLevel.name = levelMonitorParameters.name;
            foreach (IActionParameter paramToFind in levelMonitorParameters.parameters)
            {
                IActionParameter myParam = monitorLevel.GetParameterByName(paramToFind.name);

                myParam.SetEqualTo(paramToFind);
            }

            return (true);
        }

        public override InstrumentAction GetLevelMonitorParameters()
        {
            CreateLevelMeasureParameters();
            // Return all the parameters
            return (monitorLevel);
        }

        public override bool StartLevelMonitor(InstrumentAction monitorLevelParams)
        {
            // Monitoring never starts, so the monitor parameters have no effect;
            // SendsLevelChangedEvents also reports false.
            return (false);
        }
        public override bool AbortLevelMonitor()
        {
            return true;
        }
       
        /// <summary>
        /// Claims compensation for any model ID, but IsLevelCompOn always returns false and
        /// ToggleLevelCompensation stores nothing, so it always reads as off.
        /// </summary>
        public override bool HasLevelCompensation(string forThisModelID)
        {
            return (true);
        }


        public override bool IsLevelCompOn()
        {
            return (false);
        }
        public override bool ToggleLevelCompensation(bool on)
        {
            return (true);
        }


        public override bool SendsLevelChangedEvents()
        {
            return (false);
        }

        public override bool ReadLevel(out double levelX, out double levelY)
        {
            // The reading is fixed rather than random, unlike MeasureLevel's output.
            levelX = 0.0023;
            levelY = 0.0017;
            return (true);
        }


        public override void RegisterLevelEventHandler(ILevelEventHandler handler)
        {
            _hostLevelEventHandler = handler;
        }


        public void OnPopBubbleLevelUI(InstrumentAction levParams)
        {
            // The null-conditional call makes forwarding before registration a no-op.
            _hostLevelEventHandler?.OnPopBubbleLevelUI(levParams);
        }

        public void OnBubbleLevelData(double X, double Y, bool isMeasureable)
        {
            _hostLevelEventHandler?.OnBubbleLevelData(X, Y, isMeasureable );
        }

        public void OnLevelConditionsChanged(LevelData level)
        {
            _hostLevelEventHandler?.OnLevelChanged(level);
        }
    }
}
