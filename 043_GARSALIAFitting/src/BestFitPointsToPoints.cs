using System.Collections.Generic;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Logging;
using GARSALIA.Optimization;
using System.Threading;

namespace GARSALIA.Fitting
{
  /// <summary>
  /// Fits a scaling transform to carry actual points onto nominal ones through SystemSolver. The
  /// unknowns are the enabled translations, rotations and scale, in a fixed order.
  /// </summary>
  public partial class BestFitPointsToPoints : ISolveable
  {
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("BestFitPointsToPoints");

    public List<BestFitPoint> points = new List<BestFitPoint>();
    public NScalingTransform trans = new NScalingTransform();
    private NAngleVector internalRot = new NAngleVector();
    public bool varyX;
    public bool varyY;
    public bool varyZ;
    public bool varyRx;
    public bool varyRy;
    public bool varyRz;
    public bool varyScale;
    private bool isFit;
    private NVector3 internalPos;
    private double internalScale;
    private double solverRobustnessFactor;

    public double PerturbLength { get; set; }

    public double PerturbAngle { get; set; }

    public double PerturbScale { get; set; }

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

    public bool Guess()
    {
      // An initial guess is produced only when all six rigid degrees of freedom are free.
      if (!varyX || !varyY || !varyZ || !varyRx || !varyRy || !varyRz)
        return false;
      var nTransform1 = new NTransform();
      var nTransform2 = new NTransform();
      var nVector3Array1 = new NVector3[3];
      var nVector3Array2 = new NVector3[3];
      var index1 = 0;
      var nominalList = new List<NVector3>();
      var actualList = new List<NVector3>();
      foreach (var point in points)
      {
        // Only points weighted on all three axes qualify to define the frame, unless weights are
        // ignored.
        if (IgnoreWeights || point.weight.GetNumberOfNonZeroComponents() >= 3)
        {
          nominalList.Add(point.nominal);
          actualList.Add(point.actual);
        }
      }
      var indices = new int[3];
      if (nominalList.Find3FarthestPoints(out indices[0], out indices[1], out indices[2]))
      {
        foreach (var index2 in indices)
        {
          nVector3Array2[index1] = nominalList[index2];
          nVector3Array1[index1++] = actualList[index2];
        }
      }
      else
      {
        for (var index2 = 0; index2 < nominalList.Count && index1 < 3; ++index2)
        {
          nVector3Array2[index1] = nominalList[index2];
          nVector3Array1[index1++] = actualList[index2];
        }
      }
      // If fewer than three frame points were found, the list is topped up with points weighted on
      // two axes, then with points weighted on one.
      if (!IgnoreWeights)
      {
        for (var index2 = 0; index2 < points.Count && index1 < 3; ++index2)
        {
          var point = points[index2];
          if (point.weight.GetNumberOfNonZeroComponents() == 2)
          {
            nVector3Array2[index1] = point.nominal;
            nVector3Array1[index1++] = point.actual;
          }
        }
        for (var index2 = 0; index2 < points.Count && index1 < 3; ++index2)
        {
          var point = points[index2];
          if (point.weight.GetNumberOfNonZeroComponents() == 1)
          {
            nVector3Array2[index1] = point.nominal;
            nVector3Array1[index1++] = point.actual;
          }
        }
      }
      if (index1 < 3)
      {
        logger.Error("Unable to find 3 points for use in the frame creation.");
        return false;
      }
      nTransform2.SetOrigPtXAxisPtXYPlanePt(nVector3Array2);
      nTransform1.SetOrigPtXAxisPtXYPlanePt(nVector3Array1);
      // This maps the actual-point frame onto the nominal frame, giving a starting transform that
      // takes actual points to nominal ones.
      var nTransform3 = nTransform2 * !nTransform1;
      trans.Set(nTransform3);
      return true;
    }

    public bool RunFit(CancellationToken cancelTokenIn = default)
    {
      isFit = false;
      // Fewer than three points cannot fix a rigid transform. isFit is cleared first, so a failed
      // run also invalidates earlier statistics.
      if (points.Count < 3)
        return false;
      var systemSolver = new SystemSolver( this);
      if (!systemSolver.Solve(cancelTokenIn))
        return false;
      isFit = true;
      solverRobustnessFactor = systemSolver.RobustnessFactor;
      return true;
    }

    public Task<bool> RunFitAsync(CancellationToken cancelTokenIn = default)
    {
      return Task.Run(() => RunFit(cancelTokenIn));
    }

    public FitResults GetStatistics(bool ignoreIsFit = false)
    {
      if (!ignoreIsFit && !isFit)
        return null;
      // Only the total per-point residual lengths feed the RMS, maximum and average.
      var (_, _, _, doubleList) = GetResiduals();
      return new FitResults {Rms = doubleList.RMS(), Max = doubleList.Max(), Avg = doubleList.Avg(),
        Count = doubleList.Length};
    }

    public double? GetRobustness()
    {
      return isFit ? solverRobustnessFactor : null;
    }

    private (double[] x, double[] y, double[] z, double[] d) GetResiduals()
    {
      var numArray1 = new double[points.Count];
      var numArray2 = new double[points.Count];
      var numArray3 = new double[points.Count];
      var numArray4 = new double[points.Count];
      for (var index = 0; index < points.Count; ++index)
      {
        var point = points[index];
        var nVector3 = point.delta;
        if (!IgnoreWeights)
        {
          // The component mask turns each non-zero weight into 1, so weights drop axes from the
          // residuals without scaling them.
          var componentMask = point.weight.GetComponentsZeroOrOne();
          nVector3 = nVector3.MultiplyComponents(ref componentMask);
        }
        numArray2[index] = nVector3.x;
        numArray3[index] = nVector3.y;
        numArray4[index] = nVector3.z;
        numArray1[index] = nVector3.Length();
      }
      return (numArray2, numArray3, numArray4, numArray1);
    }

    public (StatisticsDouble x, StatisticsDouble y, StatisticsDouble z, StatisticsDouble d) GetStatisticsByComponent(
      bool ignoreIsFit = false)
    {
      if (!ignoreIsFit && !isFit)
        return (null, null, null, null);
      var (doubleArray1, doubleArray2, doubleArray3, doubleArray4) = GetResiduals();
      return (new StatisticsDouble(doubleArray1), new StatisticsDouble(doubleArray2), new StatisticsDouble(doubleArray3), new StatisticsDouble(doubleArray4));
    }

    private int ZeroWeightOnWorstPoint()
    {
      return -1;
    }

    private int GetNumberOfNonZeroWeightedPoints()
    {
      return points.Count;
    }

    public void MapPointsToFrameOfReference(NTransform frameOfRef)
    {
      var nTransform = !frameOfRef;
      foreach (var point in points)
        point.MapPoints(nTransform);
    }

    /// <summary>
    /// Gives one unknown per enabled flag. Each point adds one equation per non-zero weight axis,
    /// or three when weights are ignored.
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
    /// This order and the one in GetXFromObject and SetObjectFromX must stay identical: X, Y, Z,
    /// Rx, Ry, Rz, Scale.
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

    public void GetXFromObject( double[] x)
    {
      var scalingTransform = new NScalingTransform(trans);
      // Scale is removed before the translation and rotation are read, so they come out unscaled.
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

    public void SetObjectFromX(double[] x)
    {
      // Starts from the values cached by GetXFromObject, so any fixed parameters keep their last
      // decomposed value.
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
      trans.SetTranslation(ref position);
      trans.SetRotation(rotation);
      // Scale is inserted after translation and rotation are set, which mirrors the decomposition
      // in GetXFromObject.
      trans.InsertScale(scalar);
    }
  }
}
