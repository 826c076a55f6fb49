/*
 * Finds a rigid transform, optionally with scale, that maps each point's actual position onto its
 * nominal one. Guess seeds trans from frames built on three point pairs. RunFit passes this object
 * to SystemSolver, and the ISolveable members define the variable vector. The vary flags choose
 * which of the seven parameters (X, Y, Z, Rx, Ry, Rz, scale) are free and fix their order in that
 * vector. Statistics come from each point's weight-masked delta and are returned only after a
 * successful fit unless forced.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Logging;
using GARSALIA.Optimization;
using System.Threading;

namespace GARSALIA.Fitting
{
  public partial class BestFitPointsToPoints : ISolveable
  {
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("BestFitPointsToPoints");

    public List<BestFitPoint> points = new List<BestFitPoint>();
    /// <summary>
    /// Current transform estimate. Guess sets it and SetObjectFromX rewrites it on each solver
    /// step.
    /// </summary>
    public NScalingTransform trans = new NScalingTransform();
    /// <summary>
    /// The internalRot, internalPos and internalScale fields hold the decomposition taken by
    /// GetXFromObject. SetObjectFromX starts from them, so fixed parameters keep those values.
    /// </summary>
    private NAngleVector internalRot = new NAngleVector();
    public bool varyX;
    public bool varyY;
    public bool varyZ;
    public bool varyRx;
    public bool varyRy;
    public bool varyRz;
    public bool varyScale;
    /// <summary>
    /// Set only by a successful RunFit; gates GetStatistics, GetStatisticsByComponent and
    /// GetRobustness.
    /// </summary>
    private bool isFit;
    private NVector3 internalPos;
    private double internalScale;
    private double solverRobustnessFactor;

    public double PerturbLength { get; set; }

    public double PerturbAngle { get; set; }

    public double PerturbScale { get; set; }

    /// <summary>
    /// When true, every point counts on all three axes regardless of weight.
    /// </summary>
    public bool IgnoreWeights { get; set; }

    public BestFitPointsToPoints()
    {
      isFit = false;
      varyX = varyY = varyZ = varyRx = varyRy = varyRz = true;
      varyScale = false;
      PerturbLength = PerturbAngle = 0.0001;
      PerturbScale = 0.0001;
      IgnoreWeights = false;
    }

    public bool GuessAndRunFit()
    {
      if (Guess() && RunFit())
        return true;
      return false;
    }

    /// <summary>
    /// Returns false, leaving trans unchanged, if any of the six rigid parameters is fixed. The
    /// first choice is the three farthest fully weighted points. Failing that, the first fully
    /// weighted points in order are used.
    /// </summary>
    public bool Guess()
    {
      if (!varyX || !varyY || !varyZ || !varyRx || !varyRy || !varyRz)
        return false;
      var actualFrame = new NTransform();
      var nominalFrame = new NTransform();
      var actualFramePoints = new NVector3[3];
      var nominalFramePoints = new NVector3[3];
      var framePointCount = 0;
      var nominalList = new List<NVector3>();
      var actualList = new List<NVector3>();
      foreach (var point in points)
      {
        if (IgnoreWeights || point.weight.GetNumberOfNonZeroComponents() >= 3)
        {
          nominalList.Add(point.nominal);
          actualList.Add(point.actual);
        }
      }
      var indices = new int[3];
      if (nominalList.Find3FarthestPoints(out indices[0], out indices[1], out indices[2]))
      {
        foreach (var index in indices)
        {
          nominalFramePoints[framePointCount] = nominalList[index];
          actualFramePoints[framePointCount++] = actualList[index];
        }
      }
      else
      {
        for (var index = 0; index < nominalList.Count && framePointCount < 3; ++index)
        {
          nominalFramePoints[framePointCount] = nominalList[index];
          actualFramePoints[framePointCount++] = actualList[index];
        }
      }
      // If fewer than three frame points were found, the list is topped up with points weighted on
      // two axes, then with points weighted on one.
      if (!IgnoreWeights)
      {
        // When the farthest-point search succeeded, the count is already 3 and these loops add
        // nothing.
        for (var index = 0; index < points.Count && framePointCount < 3; ++index)
        {
          var point = points[index];
          if (point.weight.GetNumberOfNonZeroComponents() == 2)
          {
            nominalFramePoints[framePointCount] = point.nominal;
            actualFramePoints[framePointCount++] = point.actual;
          }
        }
        for (var index = 0; index < points.Count && framePointCount < 3; ++index)
        {
          var point = points[index];
          if (point.weight.GetNumberOfNonZeroComponents() == 1)
          {
            nominalFramePoints[framePointCount] = point.nominal;
            actualFramePoints[framePointCount++] = point.actual;
          }
        }
      }
      if (framePointCount < 3)
      {
        logger.Error("Unable to find 3 points for use in the frame creation.");
        return false;
      }
      nominalFrame.SetOrigPtXAxisPtXYPlanePt(nominalFramePoints);
      actualFrame.SetOrigPtXAxisPtXYPlanePt(actualFramePoints);
      var actualToNominal = nominalFrame * !actualFrame;
      trans.Set(actualToNominal);
      return true;
    }

    /// <summary>
    /// isFit is cleared first, so a failed or cancelled run leaves the statistics unavailable. The
    /// three-point minimum counts points, not their weights.
    /// </summary>
    public bool RunFit(CancellationToken cancelTokenIn = default)
    {
      isFit = false;
      if (points.Count < 3)
        return false;
      var systemSolver = new SystemSolver( this);
      if (!systemSolver.Solve(cancelTokenIn))
        return false;
      isFit = true;
      solverRobustnessFactor = systemSolver.RobustnessFactor;
      return true;
    }

    /// <summary>
    /// Runs RunFit on the thread pool, reading and writing the same fields as a direct call.
    /// </summary>
    public Task<bool> RunFitAsync(CancellationToken cancelTokenIn = default)
    {
      return Task.Run(() => RunFit(cancelTokenIn));
    }

    /// <summary>
    /// Returns null before a successful fit unless ignoreIsFit is true.
    /// </summary>
    public FitResults GetStatistics(bool ignoreIsFit = false)
    {
      if (!ignoreIsFit && !isFit)
        return null;
      var (_, _, _, distances) = GetResiduals();
      return new FitResults {Rms = distances.RMS(), Max = distances.Max(), Avg = distances.Avg(),
        Count = distances.Length};
    }

    public double? GetRobustness()
    {
      return isFit ? solverRobustnessFactor : null;
    }

    /// <summary>
    /// Each delta is multiplied componentwise by weight.GetComponentsZeroOrOne() unless
    /// IgnoreWeights is set. The distance is the length of that masked vector.
    /// </summary>
    private (double[] x, double[] y, double[] z, double[] d) GetResiduals()
    {
      var distances = new double[points.Count];
      var xResiduals = new double[points.Count];
      var yResiduals = new double[points.Count];
      var zResiduals = new double[points.Count];
      for (var index = 0; index < points.Count; ++index)
      {
        var point = points[index];
        var residual = point.delta;
        if (!IgnoreWeights)
        {
          var componentMask = point.weight.GetComponentsZeroOrOne();
          residual = residual.MultiplyComponents(ref componentMask);
        }
        xResiduals[index] = residual.x;
        yResiduals[index] = residual.y;
        zResiduals[index] = residual.z;
        distances[index] = residual.Length();
      }
      return (xResiduals, yResiduals, zResiduals, distances);
    }

    public (StatisticsDouble x, StatisticsDouble y, StatisticsDouble z, StatisticsDouble d) GetStatisticsByComponent(
      bool ignoreIsFit = false)
    {
      if (!ignoreIsFit && !isFit)
        return (null, null, null, null);
      var (xResiduals, yResiduals, zResiduals, distances) = GetResiduals();
      return (new StatisticsDouble(xResiduals), new StatisticsDouble(yResiduals), new StatisticsDouble(zResiduals), new StatisticsDouble(distances));
    }

    private int ZeroWeightOnWorstPoint()
    {
      return -1;
    }

    private int GetNumberOfNonZeroWeightedPoints()
    {
      return points.Count;
    }

    /// <summary>
    /// Both nominal and actual of every point are mapped through the inverse (!) of frameOfRef.
    /// </summary>
    public void MapPointsToFrameOfReference(NTransform frameOfRef)
    {
      var toFrameOfRef = !frameOfRef;
      foreach (var point in points)
        point.MapPoints(toFrameOfRef);
    }

    /// <summary>
    /// Variables are the number of vary flags set (0 to 7). Equations are three per point with
    /// IgnoreWeights, otherwise one per nonzero weight component. Example: four points, one
    /// weighted (1,0,0) and three at the default, give 3 × 3 + 1 = 10.
    /// </summary>
    public void GetSystemSize(out int variablesX, out int numberOfEquations)
    {
      variablesX = 0;
      if (varyX)
        ++variablesX;
      if (varyY)
        ++variablesX;
      if (varyZ)
        ++variablesX;
      if (varyRx)
        ++variablesX;
      if (varyRy)
        ++variablesX;
      if (varyRz)
        ++variablesX;
      if (varyScale)
        ++variablesX;
      numberOfEquations = 0;
      foreach (var point in points)
      {
        if (IgnoreWeights)
          numberOfEquations += 3;
        else
        {
          if (point.weight.x != 0.0)
            ++numberOfEquations;
          if (point.weight.y != 0.0)
            ++numberOfEquations;
          if (point.weight.z != 0.0)
            ++numberOfEquations;
        }
      }
    }

    /// <summary>
    /// The order must match GetXFromObject and SetObjectFromX: X, Y, Z, Rx, Ry, Rz, scale, with
    /// fixed entries skipped. With varyZ off, Rx moves to index 2.
    /// </summary>
    public void GetPerturbationValues(double[] dx)
    {
      var index = 0;
      if (varyX)
        dx[index++] = PerturbLength;
      if (varyY)
        dx[index++] = PerturbLength;
      if (varyZ)
        dx[index++] = PerturbLength;
      if (varyRx)
        dx[index++] = PerturbAngle;
      if (varyRy)
        dx[index++] = PerturbAngle;
      if (varyRz)
        dx[index++] = PerturbAngle;
      if (varyScale)
        dx[index] = PerturbScale;
    }

    /// <summary>
    /// The scale is removed from a copy before translation and rotation are read, so those come
    /// from the unscaled transform. trans itself is not changed.
    /// </summary>
    public void GetXFromObject( double[] x)
    {
      var scalingTransform = new NScalingTransform(trans);
      internalScale = scalingTransform.RemoveScale();
      internalPos = scalingTransform.GetTranslation();
      internalRot = scalingTransform.GetRotation();
      var index = 0;
      if (varyX)
        x[index++] = internalPos.x;
      if (varyY)
        x[index++] = internalPos.y;
      if (varyZ)
        x[index++] = internalPos.z;
      if (varyRx)
        x[index++] = internalRot.rX;
      if (varyRy)
        x[index++] = internalRot.rY;
      if (varyRz)
        x[index++] = internalRot.rZ;
      if (varyScale)
        x[index] = internalScale;
    }

    /// <summary>
    /// Depends on GetXFromObject having run first; otherwise the base values are the field
    /// defaults.
    /// </summary>
    public void SetObjectFromX(double[] x)
    {
      var position = internalPos;
      var rotation = new NAngleVector(internalRot);
      var scalar = internalScale;
      var index = 0;
      if (varyX)
        position = position.SetComponent(NVector3.Component.X, x[index++]);
      if (varyY)
        position = position.SetComponent(NVector3.Component.Y, x[index++]);
      if (varyZ)
        position = position.SetComponent(NVector3.Component.Z, x[index++]);
      if (varyRx)
        rotation.rX = x[index++];
      if (varyRy)
        rotation.rY = x[index++];
      if (varyRz)
        rotation.rZ = x[index++];
      if (varyScale)
        scalar = x[index];
      // Translation and rotation are written first, and the scale is inserted last.
      trans.SetTranslation(ref position);
      trans.SetRotation(rotation);
      trans.InsertScale(scalar);
    }
  }
}
