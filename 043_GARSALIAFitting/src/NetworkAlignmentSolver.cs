/*
 * Solves a network of instruments that measured shared points, finding each instrument's pose
 * relative to the first one. CorrelatePoints has to run first, because the other steps read Points
 * and each measurement's Point link. It groups measurements into points by name.
 * GuessInitialTransforms chains best-fit transforms outward from the best-connected pair to get
 * starting poses, and SolveNetwork then runs a SystemSolver over this object. The variables are
 * the X variables of every instrument except the first, and each evaluation re-solves all points
 * in parallel and returns their per-measurement errors as residuals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Optimization;

namespace GARSALIA.Fitting
{
    public class NetworkAlignmentSolver : ISolveable
    {
        public List<NetworkAlignmentInstrument> Instruments = new List<NetworkAlignmentInstrument>();

        /// <summary>
        /// Mean of all valid per-component measurement uncertainties, set by SolveNetwork before it
        /// solves.
        /// </summary>
        public double AverageMeasurementComponentUncertainty;

        public List<NetworkAlignmentPoint> Points = new List<NetworkAlignmentPoint>();

        private const double perturbLength = 1e-4;
        private const double perturbAngle = 1e-4;
        private const double perturbScale = 1e-4;

        public bool CorrelatePoints()
        {
            // Points is rebuilt from scratch on each call. An instrument without measurements
            // stops the method with false, leaving Points holding only what earlier instruments
            // added.
            Points = new List<NetworkAlignmentPoint>();
            // Gather the measurements by point
            foreach (var inst in Instruments)
            {
                if (inst.Measurements.Count == 0)
                    return false;
                foreach (var meas in inst.Measurements)
                {
                    // Names match case-insensitively, so measurements named "P1" and "p1", from
                    // different instruments or the same one, land on one point.
                    var netWorkPoint = FindPoint(meas.Name);
                    if (netWorkPoint == null) // New point
                    {
                        netWorkPoint = new NetworkAlignmentPoint(meas.Name);
                        Points.Add(netWorkPoint);
                    }

                    netWorkPoint.Measurements.Add(meas); // Add measurement to point.  
                    meas.Point = netWorkPoint;
                }
            }
            return true;
        }

        NetworkAlignmentPoint FindPoint(string name)
        {
            return
                Points.FirstOrDefault(networkAlignmentPoint => String.Compare(name, networkAlignmentPoint.Name, true) == 0);
        }

        public bool SolveNetwork(CancellationToken cancelToken)
        {
            // At least two instruments are needed: the first stays fixed and the rest supply the
            // variables.
            if (Instruments.Count < 2)
                return false;

            ComputeAverageMeasurementUncertainty();


            var solver = new SystemSolver(this);
            if (!solver.Solve())
                return false;

            return true;
        }

        public FitResults? GetFitResults()
        {
            List<double> errors = new List<double>();
            foreach (var pt in Points)
            {
                // Points with a single measurement have null ComponentErrors and add nothing; if
                // every point is like that, the result is null.
                if ((pt.ComponentErrors?.Count ?? 0) >= 1)
                    errors.AddRange(pt.ComponentErrors.Select(ptComponentError => ptComponentError.Length()));
            }

            if (errors.Count <= 0)
                return null;

            return new FitResults(errors);

        }

        private List<NetworkAlignmentInstrument> MovingInstruments
        {
            get
            {
                // A new list is built on every access. The variable layout stays consistent across
                // GetPerturbationValues, GetXFromObject and SetObjectFromX as long as Instruments
                // is not changed between calls, since all of them walk it in Instruments order.
                List<NetworkAlignmentInstrument> result = Instruments.MakeCopy();
                if (result.Count > 0)
                    result.RemoveAt(0); // Remove the first, which will remain in the original position.
                return result;
            }
        }
        public void GetSystemSize(out int variablesX, out int numberOfEquations)
        {
            variablesX = MovingInstruments.Sum(networkAlignmentInstrument => networkAlignmentInstrument.GetXVariableCount());

            // Equations come only from points: for example, a point seen by three instruments
            // gives nine, and one seen by a single instrument gives none.
            numberOfEquations = 0;
            foreach (var pt in Points)
            {
                pt.GetSystemSize(out _, out int numberOfEquationsForPoint);
                numberOfEquations += numberOfEquationsForPoint;
            }
        }

        public void GetPerturbationValues(double[] dx)
        {
            int i = 0;
            foreach (var inst in MovingInstruments)
                foreach (var d in inst.GetXVariablePerturbationValues())
                    dx[i++] = d;
        }
        public void GetXFromObject(double[] x)
        {
            List<double> l = new List<double>();
            foreach (var m in MovingInstruments)
            {
                var a = m.GetXVariables();
                if (a != null)
                    l.AddRange(a);
            }

            // If the instruments' combined variables don't match the solver's array length, x is
            // left unchanged.
            if (x.Length != l.Count)
                return;

            for (int i = 0; i < x.Length; i++)
                x[i] = l[i];
        }
        /// <summary>
        /// Sets the moving instruments from the x variables
        /// </summary>
        /// <param name="x"></param>
        public void SetObjectFromX(double[] x)
        {
            // x is sliced in MovingInstruments order: with two moving instruments of six and seven
            // variables, the first gets x[0..5] and the second x[6..12].
            int i = 0;
            foreach (var inst in MovingInstruments)
            {
                int numVariables = inst.GetXVariableCount();
                var instrumentX = new double[numVariables];
                for (int j = 0; j < numVariables; j++)
                {
                    instrumentX[j] = x[i++];
                }
                inst.SetFromXVariables(instrumentX);
            }
        }

        public void EvaluateSystem(double[] rhsResult, bool finalEvaluation = false, CancellationToken cancelToken = default)
        {
            var options = new ParallelOptions() { MaxDegreeOfParallelism = GarsaliaParallelProcessing.GetNumComputationThreads() };
            // Each point re-solves its world position against the current instrument poses, so the
            // residuals reflect the current variables.
            Parallel.ForEach(Points, options, netPt =>
            {
                netPt.ComputePoint();
            });

            List<double> l = new List<double>();
            // Residuals are laid out by point, then by measurement, then as x, y, z. This matches
            // the equation count from GetSystemSize, because single-measurement points contribute
            // to neither.
            foreach (var pt in Points)
            {
                if (pt.ComponentErrors != null)
                {
                    foreach (var err in pt.ComponentErrors)
                    {
                        l.Add(err.x);
                        l.Add(err.y);
                        l.Add(err.z);
                    }
                }
            }

            // A length mismatch leaves rhsResult unchanged.
            if (rhsResult.Length != l.Count)
                return;

            for (int i = 0; i < rhsResult.Length; i++)
                rhsResult[i] = l[i];
        }

        void ComputeAverageMeasurementUncertainty()
        {
            // Every component of each valid uncertainty vector is averaged: vectors (1,1,2) and
            // (2,2,4) give (1+1+2+2+2+4)/6 = 2.
            List<double> components = new List<double>();
            foreach (var inst in Instruments)
            {
                foreach (var measurement in inst.Measurements)
                {
                    if (measurement.MeasurementUncertaintyInMeasurementFrame.IsValid())
                        components.AddRange(measurement.MeasurementUncertaintyInMeasurementFrame.ToArray());
                }
            }

            AverageMeasurementComponentUncertainty = components.Avg();
            logger.Info($"Average component uncertainty = {AverageMeasurementComponentUncertainty}");
        }

        /// <summary>
        /// Uses the measurements and the points to initially guess instrument positions.
        /// </summary>
        public bool GuessInitialTransforms()
        {
            if (Instruments.Count < 2)
                return false;

            // Determine best set of ground zero instruments 1 and 1.
            // Determine common points for this combination.  Use them to create a compositeInstrumentGroup.
            // Iterate through all other instruments and reconsider best GroundZero instrument 0, determining common points relative to 
            //   the nominal positions of all instruments in the composite.  
            // Transform instruments in the compositeInstrumentGroup, determine new nominal positions of all points.
            // Iterate through all other instruments and reconsider best GroundZero instrument 0.
            // Continue process until all instruments have nominal positions.

            var (instrument, toFitInstrument) = FindInstrumentsWithMostCommonPoints();
            // Without a pair sharing at least three points there is no seed for the chain, so no
            // transforms are guessed.
            if (instrument == null || toFitInstrument == null)
                return false;

            // The composite transform here just refers to the first instrument.
            NetworkAlignmentInstrument compositeInstrumentGroup = instrument;
            // Holds the points that already have a world position; a point keeps the position from
            // the first instrument that placed it.
            var fitPointsList = new List<NetworkAlignmentPoint>();

            foreach (var meas in compositeInstrumentGroup.Measurements)
            {
                fitPointsList.Add(meas.Point);
                meas.Point.ComputedPointInWorld = meas.GetMeasuredPointInWorld();
            }

            logger.Info($"Composite group started with {compositeInstrumentGroup.Name}, with {fitPointsList.Count} points.");

            List<NetworkAlignmentInstrument> remainingInstruments = Instruments.ToList();
            remainingInstruments.Remove(instrument);
            remainingInstruments.Remove(toFitInstrument);
            // The partner from the best pair is tried first, because it is known to share at least
            // three points with the seed instrument.
            remainingInstruments.Insert(0, toFitInstrument); // instToFit is the first instrument to be considered.

            bool remainingInstrumentConnected = true;
            // Passes repeat while the previous pass fitted at least one instrument. A pass that
            // fits none ends the loop, so instruments that never share three placed points keep
            // their transforms and the method still returns true.
            while (remainingInstrumentConnected && remainingInstruments.Any())
            {
                remainingInstrumentConnected = false;
                for (int i = 0; i < remainingInstruments.Count; i++)
                {
                    var instToFit = remainingInstruments[i];
                    BestFitPointsToPoints fit = new BestFitPointsToPoints();
                    // Get common points between nominals in the fit points list, and actual measurements in instToFit.
                    foreach (var pt in fitPointsList)
                    {

                        var hits = pt.Measurements.Where(m => m.SourceInstrument == instToFit).ToList();
                        if (hits.Any())
                            fit.points.Add(new BestFitPoint() { name = pt.Name, nominal = pt.ComputedPointInWorld, actual = hits.First().GetMeasuredPointInWorld() });
                    }

                    if (fit.points.Count >= 3)
                    {
                        if (fit.Guess())
                        {
                            if (fit.RunFit())
                            {
                                // Add instToFit to the fit transform group.
                                FitResults fitResults = fit.GetStatistics();

                                // The fitted transform is applied on top of the instrument's
                                // existing DeltaTrans rather than replacing it.
                                instToFit.DeltaTrans = fit.trans * instToFit.DeltaTrans;

                                // Add all unique points next consideration.
                                foreach (var meas in instToFit.Measurements)
                                {
                                    // New points take their world position from instToFit's
                                    // measurement after its DeltaTrans update, and later
                                    // instruments can then be fitted to them.
                                    if (!fitPointsList.Contains(meas.Point))
                                    {
                                        fitPointsList.Add(meas.Point);
                                        meas.Point.ComputedPointInWorld = meas.GetMeasuredPointInWorld();
                                    }
                                }
                                logger.Info($"Fit {instToFit.Name} to composite group.  {fit.points.Count} common points.  RMS = {fitResults.Rms}");
                                // We're going to loop through remainingInstruments again now that we have more fitPointsList
                                remainingInstrumentConnected = true;
                                // Decrementing i keeps the loop from skipping the instrument that
                                // shifts into the removed slot.
                                remainingInstruments.RemoveAt(i--);
                            }
                        }
                    }
                }
            }
            return true;
        }

        (NetworkAlignmentInstrument? instrument, NetworkAlignmentInstrument? toFitInstrument) FindInstrumentsWithMostCommonPoints()
        {
            NetworkAlignmentInstrument? bestInstA = null;
            NetworkAlignmentInstrument? bestInstB = null;
            int maxPoints = 0;

            // Every unordered pair is checked once, for example six pairs for four instruments;
            // the strict comparison keeps the earliest pair on ties.
            for (int a = 0; a < Instruments.Count - 1; a++)
            {
                for (int b = (a + 1); b < Instruments.Count; b++)
                {
                    NetworkAlignmentInstrument instA = Instruments[a];
                    NetworkAlignmentInstrument instB = Instruments[b];
                    int numCommonPoints = GetNumberOfCommonPoints(instA, instB);
                    if (numCommonPoints > maxPoints)
                    {
                        bestInstA = instA;
                        bestInstB = instB;
                        maxPoints = numCommonPoints;
                    }
                }
            }
            // Three common points are the least that GuessInitialTransforms fits with, so weaker
            // pairs count as no pair.
            if (maxPoints >= 3)
                return (bestInstA ,bestInstB);
            return (null, null);
        }

        private int GetNumberOfCommonPoints(NetworkAlignmentInstrument instA, NetworkAlignmentInstrument instB)
        {
            // Counts the points that hold at least one measurement from each of the two
            // instruments.
            return Points.Where(pt =>
                pt.Measurements.Any(m => m.SourceInstrument == instA) && pt.Measurements.Any(m => m.SourceInstrument == instB)).Count();
        }

        private static readonly GARSALIA.Logging.ILogIt logger = GARSALIA.Logging.LogItFactory.Instance.GetLogger("NetworkAlignmentSolver");
    }

}
