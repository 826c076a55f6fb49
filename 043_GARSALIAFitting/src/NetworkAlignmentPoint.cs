/*
 * Finds one network point's world position as the best agreement of all its measurements.
 * ComputePoint uses a single measurement directly, or builds a SystemSolver over this object. The
 * object's ISolveable members expose the three coordinates as variables and each measurement's
 * weighted XYZ error as three equations. EvaluateSystem refreshes ComponentErrors, which
 * GetMaxError and the network solver read afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Optimization;

namespace GARSALIA.Fitting
{
    public class NetworkAlignmentPoint : ISolveable
    {
        public string Name;
        public readonly List<NetworkAlignmentMeasurement> Measurements = new List<NetworkAlignmentMeasurement>();

        public NVector3 ComputedPointInWorld;
        /// <summary>
        /// Holds one weighted error vector per measurement, in Measurements order, from the last
        /// EvaluateSystem; it is null after a single-measurement ComputePoint.
        /// </summary>
        public List<NVector3> ComponentErrors;

        public NetworkAlignmentPoint(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Computes the best intersection of all measurement rays
        /// </summary>
        public bool ComputePoint()
        {
            if (Measurements.Count < 1)
                return false;

            // A single measurement is taken as the point itself; with no redundancy there are no
            // errors, and GetSystemSize reports zero equations for it.
            if (Measurements.Count == 1)
            {
                ComputedPointInWorld = Measurements.First().GetMeasuredPointInWorld();
                ComponentErrors = null;
                return true;
            }

            var solver = new SystemSolver(this);

            if (!solver.Solve())
                return false;
            return true;
        }

        /// <summary>
        /// Perturb 0.1 mm linear
        /// </summary>
        const double perturbLinear = 1e-4;
        
        #region ISolveable

        public List<object> GetSourceObjects()
        {
            return Measurements.Select(v => v.SourceMeasurementObject).ToList();
        }
        public double GetMaxError()
        {
            // Appending 1e-6 keeps the result at least 1e-6, so a perfect fit still yields a
            // nonzero maximum.
            return ComponentErrors.Select(err => err.Length()).Concat([(double)1e-6]).Max();
        }
        public void GetSystemSize(out int variablesX, out int numberOfEquations)
        {
            variablesX = 3; // XYZ of the point
            if (Measurements.Count < 2)
            {
                numberOfEquations = 0;
            return;
            }

            // Example: three measurements give nine equations, which EvaluateSystem fills as x, y,
            // z of measurement 0, then of measurement 1, and so on.
            numberOfEquations = Measurements.Count * 3; // 3 errors (XYZ) per measurement
        }
        public void GetPerturbationValues(double[] dx)
        {
            dx[0] = perturbLinear;
            dx[1] = perturbLinear;
            dx[2] = perturbLinear;
        }
        public void GetXFromObject(double[] x)
        {
            x[0] = ComputedPointInWorld.x;
            x[1] = ComputedPointInWorld.y;
            x[2] = ComputedPointInWorld.z;
        }
        /// <summary>
        /// Sets the point from the x variables
        /// </summary>
        /// <param name="x"></param>
        public void SetObjectFromX(double[] x)
        {
            ComputedPointInWorld = new NVector3(x[0], x[1], x[2]);
        }

        public void EvaluateSystem(double[] rhsResult, bool finalEvaluation = false, CancellationToken cancelToken = default)
        {
            ComponentErrors = Measurements.Select(p => p.GetWeightedErrorsInMeasurementFrame(ComputedPointInWorld)).ToList();

            int i = 0;
            foreach(var measurement in Measurements)
            {
                var ptErr = measurement.GetWeightedErrorsInMeasurementFrame(ComputedPointInWorld);

                rhsResult[i++] = ptErr.x;
                rhsResult[i++] = ptErr.y;
                rhsResult[i++] = ptErr.z;
            }
        }
        #endregion
    }
}
