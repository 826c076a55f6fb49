/*
 * Fits one rigid transform, optionally with scale, that moves a set of probe points onto target
 * geometry, through the ISolveable members that RunFit hands to a SystemSolver. GetXFromObject and
 * SetObjectFromX map FitTrans to and from 6 or 7 parameters. EvaluateSystem transforms every
 * point, projects it onto either its own nominal plane or the shared projection target,
 * compensates for the probe offset and writes one weighted signed distance per point. Each point
 * keeps its last error, and GetStatistics summarizes those errors.
 */
namespace GARSALIA.Fitting
{
    using Core;
    using Optimization;
    using GARSALIA.Geometry;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    public class FitPointsToObjects : ISolveable
    {
        /// <summary>
        /// During evaluation each point also receives its transformed position, its
        /// probe-compensation data and its error, so the list carries the fit's per-point results.
        /// </summary>
        public IList<ObjFitPoint> Points { get; set; }
        public bool VaryScale { get; set; }
        /// <summary>
        /// The transform being fitted. It starts as a default NScalingTransform, and a caller can
        /// set it beforehand as the starting pose.
        /// </summary>
        public NScalingTransform FitTrans { get; set; } = new NScalingTransform();
        public double PerturbLength { get; set; }
        public double PerturbAngle { get; set; }
        public double PerturbScale { get; set; }
        public bool UsePointAndNormalInsteadOfProjection { get; set; }
        /// <summary>
        /// These hold the translation, rotation and scale split out of FitTrans by GetXFromObject;
        /// SetObjectFromX reuses the cached scale when VaryScale is off.
        /// </summary>
        private NVector3 internalPos;
        private NAngleVector internalRot = new NAngleVector();
        private double internalScale;
        private readonly IProjectionTarget projection;

        public FitPointsToObjects(IList<ObjFitPoint> pts, IProjectionTarget projection)
        {
            this.projection = projection;
            Points = pts;
            VaryScale = false;
            // These are the default sizes that GetPerturbationValues hands out: 0.001 for each
            // translation and rotation parameter and 0.0001 for scale.
            PerturbLength = PerturbAngle = 0.001;
            PerturbScale = 0.0001;
        }

        public bool RunFit(CancellationToken cancelTokenIn = default)
        {
            SystemSolver solver = new SystemSolver(this);
            return solver.Solve(cancelTokenIn);
        }

        /// <summary>
        /// Reads the errors stored on the points by the last EvaluateSystem call without evaluating
        /// again, so a point whose projection was null keeps whatever error it last held.
        /// </summary>
        public FitResults GetStatistics()
        {
            double[] errors = this.GetResiduals();
            FitResults results = new ()
            {
                Rms = errors.RMS(),
                Max = errors.MaxAbs(),
                Avg = errors.AvgAbs(),
                Count = errors.Length,
            };
            return results;
        }

        private double[] GetResiduals()
        {
            return this.Points.Select(objFitPoint => objFitPoint.error).ToArray();
        }

        /// <summary>
        /// rhsResult has one slot per point, in Points order, and the projected list must line up
        /// with Points index by index.
        /// </summary>
        public void EvaluateSystem(double[] rhsResult, bool finalEvaluation = false, CancellationToken cancelToken = default)
        {
            List <NVector3> pointTranslated = new List<NVector3>();
            foreach (ObjFitPoint fitPoint in this.Points)
            {
                // pointTransformed must be set before projecting, because the nominal-plane path
                // reads it from each point.
                fitPoint.pointTransformed = this.FitTrans * fitPoint.point;
                pointTranslated.Add(fitPoint.pointTransformed);
                cancelToken.ThrowIfCancellationRequested();
            }

            List<PointAndNormal> projectedPointAndNormalList;
            if (UsePointAndNormalInsteadOfProjection)
            {
                projectedPointAndNormalList = ProjectPointsUsingPointAndNormal(Points);
            }
            else
            {
                projectedPointAndNormalList = this.projection.ProjectPoints(pointTranslated, cancelToken: cancelToken).ToList();
            }

            cancelToken.ThrowIfCancellationRequested();
            for (int i = 0; i < this.Points.Count; i++)
            {
                ObjFitPoint fitPt = this.Points[i];
                PointAndNormal projection = projectedPointAndNormalList[i];
                // A point with no projection contributes a zero residual and keeps its previous
                // error and probe data.
                if (projection == null)
                {
                    rhsResult[i] = 0.0;
                }
                else
                {
                    fitPt.probeOffsetInput = new ProbeOffsetCompensationInput()
                    {
                        probeCenter = fitPt.pointTransformed,
                        probeOffset = fitPt.offset,
                        projectionResults = projection,
                    };
                    fitPt.probeOffsetResult = ProbeOffsetHelper.CompensateForProbe(fitPt.probeOffsetInput);
                    fitPt.error = fitPt.probeOffsetResult.signedDistance;
                    // A weight of 1 skips the multiply; any other weight scales the residual, so
                    // error 0.2 with weight 3 gives 0.6.
                    if (fitPt.weight == 1)
                    {
                        rhsResult[i] = fitPt.error;
                    }
                    else
                    {
                        rhsResult[i] = fitPt.error * fitPt.weight;
                    }

                    cancelToken.ThrowIfCancellationRequested();
                }
            }
        }

        /// <summary>
        /// Fills dx in the same order as GetXFromObject: three translation steps, then three
        /// rotation steps, then the scale step at index 6 only when VaryScale is set.
        /// </summary>
        public void GetPerturbationValues(double[] dx)
        {
            int counter = 0;
            dx[counter++] = PerturbLength;
            dx[counter++] = PerturbLength;
            dx[counter++] = PerturbLength;
            dx[counter++] = PerturbAngle;
            dx[counter++] = PerturbAngle;
            dx[counter++] = PerturbAngle;

            if (this.VaryScale)
            {
                dx[counter] = PerturbScale;
            }
        }

        /// <summary>
        /// The six parameters are translation x, y, z and rotation rX, rY, rZ; the seventh is
        /// scale.
        /// </summary>
        public void GetSystemSize(out int variablesX, out int numberOfEquations)
        {
            variablesX = this.VaryScale ? 7 : 6;
            numberOfEquations = this.Points.Count;
        }

        /// <summary>
        /// Works on a copy, so FitTrans is not changed. Scale is removed first, so translation and
        /// rotation are read from the unscaled transform, and the split values are cached for
        /// SetObjectFromX.
        /// </summary>
        public void GetXFromObject(double[] x)
        {
            NScalingTransform tempTransform = new NScalingTransform(this.FitTrans);
            internalScale = tempTransform.RemoveScale();
            internalPos = tempTransform.GetTranslation();
            internalRot = tempTransform.GetRotation();
            int counter = 0;
            x[counter++] = internalPos.x;
            x[counter++] = internalPos.y;
            x[counter++] = internalPos.z;
            x[counter++] = internalRot.rX;
            x[counter++] = internalRot.rY;
            x[counter++] = internalRot.rZ;
            if (this.VaryScale)
            {
                x[counter] = internalScale;
            }
        }

        /// <summary>
        /// Relies on GetXFromObject having cached internalScale: when VaryScale is false, the scale
        /// put back is that cached value rather than anything in x. Translation, rotation and scale
        /// are written into FitTrans in that order.
        /// </summary>
        public void SetObjectFromX(double[] x)
        {
            NAngleVector tempEular = new NAngleVector(internalRot);
            double curScale = internalScale;
            NVector3 newPos = new NVector3(x[0], x[1], x[2]);
            int counter = 3;
            tempEular.rX = x[counter++];
            tempEular.rY = x[counter++];
            tempEular.rZ = x[counter++];
            if (this.VaryScale)
            {
                curScale = x[counter];
            }
            this.FitTrans.SetTranslation(ref newPos);
            this.FitTrans.SetRotation(tempEular);
            this.FitTrans.InsertScale(curScale);
        }

        /// <summary>
        /// Projects each transformed point onto the plane through its nominal point, using the
        /// nominal normal as the z axis. A missing or invalid nominal adds null, which
        /// EvaluateSystem turns into a zero residual, so the list stays aligned with the points.
        /// </summary>
        private List<PointAndNormal> ProjectPointsUsingPointAndNormal(IList<ObjFitPoint> pts)
        {
            List<PointAndNormal> retVal = new List<PointAndNormal>();
            foreach (ObjFitPoint fp in pts)
            {
                PointAndNormal nominalInput = fp.nominalPtAndNormal;
                if (nominalInput == null || !nominalInput.point.IsValid() || !nominalInput.normal.IsValid())
                {
                    retVal.Add(null);
                    continue;
                }

                Plane tempPlane = new Plane();
                tempPlane.Frame.SetOriginAndZAxis(fp.nominalPtAndNormal.point, fp.nominalPtAndNormal.normal);
                retVal.Add(tempPlane.ProjectPoint(fp.pointTransformed));
            }
            return retVal;
        }
    }
}
