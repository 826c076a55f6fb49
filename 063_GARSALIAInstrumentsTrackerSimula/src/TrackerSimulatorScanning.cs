/*
 * Simulates a line scanner. BeginScan starts a background task that repeatedly builds one
 * synthetic line of 3D points, with optional intensities, a wavy surface and holes, and passes it
 * to the registered host handler at the rate set by the lines-per-second text. The bound
 * properties below only change backing fields, and the task reads those fields on every line, so a
 * change applies to the next line. The host must register its handler before BeginScan, or the
 * task exits at once. EndScan only clears the shared isScanning flag that the loop checks.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Core;
using NM = GARSALIA.Core;
using GARSALIA.Instruments.PluginSupport;
using static System.Math;
using static GARSALIA.Core.Globals;
using GARSALIA.Logging;

namespace GARSALIA.Instruments.TrackerSimulatorPlugin
{
    public class TrackerSimulatorScanning : ScanningCapabilityBase,  INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the settings the simulator window binds to; DoFakeScan reads them
        /// fresh on each scan line.
        /// </summary>
        private int _scanPointsPerLine;
        private string _scanPointsPerLineText;
        private double _scanLinesPerSecond;
        private string _scanLinesPerSecondText;
        private bool _sendIntensities;
        private bool _simulateIntensityDropout;
        private bool _varyPtsPerScanline;
        private bool _sendUpdatesOnly;
        private bool _wavySurface;
        private bool _simulateHoles;

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("FakeScanning");
        private IScannerEventHandler _hostScanningEventHandler = null;
        /// <summary>
        /// Shared between the caller's thread and the scan task, so both fields are volatile; the
        /// loop stops when the flag is cleared or when _scanTask no longer refers to the running
        /// task.
        /// </summary>
        private volatile bool isScanning = false;
        private volatile Task _scanTask;

        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }



        private readonly TrackerSimulatorPlugin _parent;

        public TrackerSimulatorScanning(TrackerSimulatorPlugin parent)
        {
            _parent = parent;
            _scanPointsPerLine = 1000;
            _scanPointsPerLineText = _scanPointsPerLine.ToString();
            _scanLinesPerSecond = 300;
            _scanLinesPerSecondText = _scanLinesPerSecond.ToString();
            _varyPtsPerScanline = true;
            _sendUpdatesOnly = false;
        }

        /// <summary>
        /// Text ignored if not an integer or identical to the stored text; values below 1 are
        /// clamped to 1 and the text is replaced by "1", e.g. "-5" stores 1 and shows "1".
        /// </summary>
        public string ScanPointsPerLineText
        {
            get => _scanPointsPerLineText;
            set
            {
                if (!int.TryParse(value, out var result)) return;
                if (value == _scanPointsPerLineText) return;

                if (result < 1)
                {
                    result = 1;
                    _scanPointsPerLineText = "1";
                }
                else
                {
                    _scanPointsPerLineText = value;
                }

                RaisePropertyChanged(nameof(ScanPointsPerLineText));
                _scanPointsPerLine = result;
            }
        }

        /// <summary>
        /// Non-numeric or unchanged text is ignored; zero or negative rates become 1 line per
        /// second with text "1", so the loop's period never divides by zero.
        /// </summary>
        public string ScanLinesPerSecondText
        {
            get => _scanLinesPerSecondText;
            set
            {
                if (!double.TryParse(value, out var result)) return;
                if (value == _scanLinesPerSecondText) return;

                if (result <= 0)
                {
                    result = 1;
                    _scanLinesPerSecondText = "1";
                }
                else
                {
                    _scanLinesPerSecondText = value;
                }

                RaisePropertyChanged(nameof(ScanLinesPerSecondText));
                _scanLinesPerSecond = result;
            }
        }

        public bool SendIntensities
        {
            get => _sendIntensities;
            set
            {
                if (value == _sendIntensities) return;
                _sendIntensities = value;
                RaisePropertyChanged(nameof(SendIntensities));
            }
        }

        public bool SimulateIntensityDropout
        {
            get => _simulateIntensityDropout;
            set
            {
                if (value == _simulateIntensityDropout) return;
                _simulateIntensityDropout = value;
                RaisePropertyChanged(nameof(SimulateIntensityDropout));
            }
        }

        public bool VaryPointsPerScanline
        {
            get => _varyPtsPerScanline;
            set
            {
                if (value == _varyPtsPerScanline) return;
                _varyPtsPerScanline = value;
                RaisePropertyChanged(nameof(VaryPointsPerScanline));
            }
        }

        public bool SendUpdatesOnly
        {
            get => _sendUpdatesOnly;
            set
            {
                if (value == _sendUpdatesOnly) return;
                _sendUpdatesOnly = value;
                RaisePropertyChanged(nameof(SendUpdatesOnly));
            }
        }

        public bool WavySurface
        {
            get => _wavySurface;
            set
            {
                if (value == _wavySurface) return;
                _wavySurface = value;
                RaisePropertyChanged(nameof(WavySurface));
            }
        }

        public bool SimulateHoles
        {
            get => _simulateHoles;
            set
            {
                if (value == _simulateHoles) return;
                _simulateHoles = value;
                RaisePropertyChanged(nameof(SimulateHoles));
            }
        }

        public override string GetScannerName()
        {
            return "Fake Scanner";
        }

        public override bool InstrumentHasScannerSwitch()
        {
            return true;
        }


        /// <summary>
        /// Builds the filter once and caches it in the base-class field; later calls return the
        /// same instance, so edits made through SetGARSALIAFilterParameters persist.
        /// </summary>
        public override InstrumentAction GetGARSALIAFilterParameters()
        {
            if (GARSALIALineScanFilter == null)
            {
                GARSALIALineScanFilter = new InstrumentAction(NM.AcType.Scan) { name = "Simulation Scanning Parameters" };
                // POSSIBLE PARAMETERS:
                var param = new PercentParamRangedDouble("Line Width", 40, 40, 100);
                param.SetID(16);
                GARSALIALineScanFilter.parameters.Add(param);
            }
            return GARSALIALineScanFilter;
        }

        /// <summary>
        /// Copies only parameters with a negative id, ranged doubles named "Line Width" or string
        /// lists named "Reflection Filter" onto the cached filter; everything else is ignored, and
        /// the result is always true.
        /// </summary>
        public override bool SetGARSALIAFilterParameters(InstrumentAction lineScanFilter)
        {
            if (GARSALIALineScanFilter == null)
                GetGARSALIAFilterParameters();

            foreach (var p in lineScanFilter.parameters)
            {
                if (p.id < 0)
                    GARSALIALineScanFilter.GetParameterByName(p.name).SetEqualTo(p);
                else if (p is IActionParamDoubleWithRange)
                {
                    if (p.name == "Line Width")
                        GARSALIALineScanFilter.GetParameterByName(p.name).SetEqualTo(p);
                }
                else if (p is IActionParamStringList && p.name == "Reflection Filter")
                    GARSALIALineScanFilter.GetParameterByName(p.name).SetEqualTo(p);
            }
            return true;
        }
        public override bool SetScanRegion(InstrumentAction region)
        {
            return false;
        }

        public override bool MeasureScannerPosition()
        {
            return false;
        }


        public override bool CanAcceptBeginEndScanCommands()
        {
            return true;
        }


        public override bool BeginScan()
        {
            _hostScanningEventHandler?.OnScanStarted();
            StartFakeScan();
            return true;

        }

        /// <summary>
        /// Does not wait for the scan task, so a line already being built may still reach the
        /// handler after OnScanStopped.
        /// </summary>
        public override bool EndScan()
        {
            EndFakeScan();
            logger.Debug("clear...\\n");
            _hostScanningEventHandler?.OnScanStopped();
            scanStartedFromFakesWindow = false;
            return true;
        }



        public override bool HasGraphicViewCameraTransform()
        {
            return true;
        }

        /// <summary>
        /// Camera sits 5 units back along -z with a default rotation.
        /// </summary>
        public override NM.NTransform GetGraphicViewCameraTransform()
        {
            var transform = new NM.NTransform();
            var v = new NM.NVector3(0, 0, -5);
            transform.SetTranslation(ref v);
            var r = new NM.NAngleVector();
            transform.SetRotation(r);

            return transform;
        }


        public void OnScannerSwitchedOn()
        {
            _hostScanningEventHandler?.OnScannerSwitchedOn();
        }

        /// <summary>
        /// Stops a running scan first, so the host sees OnScanStopped before OnScannerSwitchedOff.
        /// </summary>
        public void OnScannerSwitchedOff()
        {
            if (isScanning)
            {
                EndScan();
            }
            _hostScanningEventHandler?.OnScannerSwitchedOff();
        }

        public override void RegisterScannerEventHandler(IScannerEventHandler handler)
        {
            _hostScanningEventHandler = handler;
        }


        bool scanStartedFromFakesWindow = false;
        /// <summary>
        /// Toggles scanning from the simulator window; EndScan resets scanStartedFromFakesWindow,
        /// so the flag only marks scans begun here until they end.
        /// </summary>
        public void ScanButtonHitInFakesWindow()
        {
            logger.Trace("SCAN BUTTON HIT!!!!!!!!!!");
            if (isScanning)
            {
                EndScan();
                if (!scanStartedFromFakesWindow)
                    _parent.SendHudStatusMessage(hudStatusType.Closing, null);
            }
            else
            {
                scanStartedFromFakesWindow = true;
                BeginScan();
            }
        }


        private void EndFakeScan()
        {
            isScanning = false;
        }

        /// <summary>
        /// Each start creates a new task and stores it in _scanTask before starting it; an older
        /// task still looping sees a different id and exits.
        /// </summary>
        private void StartFakeScan()
        {
            isScanning = true;
            var task = new Task(DoFakeScan);
            _scanTask = task;
            task.Start(TaskScheduler.Default);
        }

        /// <summary>
        /// Produces scan lines until stopped; any exception is logged and ends the task silently.
        /// </summary>
        private void DoFakeScan()
        {
            // Without a handler there is nowhere to send lines, so the task ends even though
            // isScanning stays true.
            if (_hostScanningEventHandler == null) return;
            System.Random random = new Random();
            // Random start: x and y lie between -2000 and 2000, z between -2000 and 0.
            var px = random.NextDouble() * random.Next(-2000, 2000);
            var py = random.NextDouble() * random.Next(-2000, 2000);
            var pz = random.NextDouble() * random.Next(-2000, -200); // predominately pz < 0
            int linecount = 0;

            try
            {
                var clock = DateTime.MinValue;
                NM.NVector3 missingCenter = NM.NVector3.Invalid;
                double missingRadius = 0;
                // Line width comes from the "Line Width" filter parameter; point spacing along y
                // is width/80, e.g. the default 40 gives 0.5 per point and a 1000-point line spans
                // about 500 units.
                double linewidthmeters = 1;
                if (GARSALIALineScanFilter.GetParameterByName("Line Width") is NM.IActionParamDoubleWithRange paramrange && paramrange.value > 0)
                {
                    linewidthmeters = paramrange.value;
                }
                var deltaLen = linewidthmeters / 80;
                while (isScanning && Task.CurrentId == _scanTask?.Id)
                {
                    // Integer milliseconds per line: 300 lines/s gives 3 ms. Rates below 0.1 per
                    // second give more than 10000 ms, and the task returns and scanning stops
                    // producing lines.
                    var period = (int) (1000 / _scanLinesPerSecond);
                    if (period is < 0 or > 10000) return;

                    // Each line advances x by one unit, so successive lines sweep across the
                    // surface while points spread along y.
                    px += 1;

                    // build the measurement
                    var m = new Measurement(_parent.IsSimulating);
                    m.scanInfo = new ScanInfo
                    {
                        pctCoverage = 100.0
                    };

                    var scanLineLength = _scanPointsPerLine;
                    if (_varyPtsPerScanline)
                    {
                        m.scanInfo.pctCoverage = 90.0 + Rand.GetDouble(10);
                        // With coverage 95 and 1000 points per line, this line carries 950 points;
                        // pctCoverage is nullable, hence the ?? 0.
                        scanLineLength = (int) (_scanPointsPerLine * m.scanInfo.pctCoverage / 100.0 ?? 0);
                    }

                    var time = DateTime.Now.TimeOfDay.TotalSeconds;
                    if (WavySurface)
                        pz += Sin(time);

                    var pn = new List<NM.NVector3>(scanLineLength);
                    // Intensity list exists only when intensities are requested; dropout then
                    // discards it when the random int is even, sending a line without intensities.
                    var il = _sendIntensities ? new List<byte>(scanLineLength) : null;

                    var randInt = Rand.GetInt(0, 100);
                    if (_simulateIntensityDropout && randInt % 2 == 0)
                        il = null;

                    byte intensy = 0;
                    int intensyInc = -1;
                    if (il != null)
                        intensy = (byte) (100 * Sin(time) + 150);

                    if (SimulateHoles)
                    {
                        if (linecount % 200 == 0)
                        {
                            missingRadius = random.NextDouble() * 100;
                            missingRadius *= missingRadius;
                            int i = random.Next(0, scanLineLength);
                            missingCenter = new NM.NVector3(px + 100, py + deltaLen * i, 0);
                        }
                    }

                    for (var i = 0; i < scanLineLength; i++)
                    {
                        var ox = px + Rand.GetDouble(0.001);
                        var oy = py + i*deltaLen + deltaLen*Rand.GetDouble(0.5);
                        var oz = pz + Rand.GetDouble(0.02);

                        if (WavySurface)
                            oz += 4 * Sin(i / 100.0);

                        var pt = new NM.NVector3(ox, oy, oz);

                        // Until a hole is chosen missingRadius is 0, and no squared distance is
                        // below 0, so every point is kept.
                        var dx = pt.x - missingCenter.x;
                        var dy = pt.y - missingCenter.y;
                        if (!(dx * dx + dy * dy < missingRadius))
                        {
                            pn.Add(pt);
                            if (il == null) continue;
                            il.Add(intensy);
                            // Intensity steps by one per kept point and reverses direction on
                            // reaching 25 or 250, giving a sawtooth along the line.
                            intensy = (byte) (intensy + intensyInc);
                            if (intensy == 25 || intensy == 250)
                                intensyInc *= -1;
                        }
                    }

                    // The chunk's transform places the line at the current origin looking down -z.
                    var tm = new NM.NTransform(new NM.NVector3(px, py, pz), new NM.NVector3(0, 0, -1));
                    var sc = new NM.ScanChunk(true, tm, pn, il);
                    m.ScanChunk = sc;

                    // try and make this time period consistent
                    var now = DateTime.Now;
                    // clock starts at MinValue, so the first line goes out immediately. Later
                    // lines sleep for most of the remaining time, keeping 2 ms in reserve, then
                    // busy-wait until the deadline to keep the spacing close to the period.
                    if (now < clock)
                    {
                        var ms = (clock - now).Milliseconds;
                        ms -= 2;
                        if (ms > 0)
                            Thread.Sleep(ms);
                        while (DateTime.Now < clock)
                            ; // wait as long as we can
                    }

                    clock = DateTime.Now + TimeSpan.FromMilliseconds(period);
                    // The same measurement goes either as an update or as a full measurement,
                    // never both.
                    if (_sendUpdatesOnly)
                        _hostScanningEventHandler.OnUpdate(m);
                    else
                        _hostScanningEventHandler.OnMeasurement(m);
                    linecount++;
                }
            }
            catch (OperationCanceledException ex)
            {
                logger.Debug("CheckForConnected Cancelled... " + ex.Message);
            }
            catch (Exception ex)
            {
                logger.Debug("CheckForConnected Exception..." + ex.Message);
            }
        }
    }
}
