/*
 * A nominal/actual point pair with a per-axis weight, used as one input to the point-to-point fit
 * and saved with the Blur serializer in a fixed field order.
 */
using GARSALIA.Core;

namespace GARSALIA.Fitting
{
  [Blur("BestFitPoint", 0)]
  public class BestFitPoint : IBlurSerializable
  {
    public NVector3 nominal;

    public NVector3 actual;

    /// <summary>
    /// Defaults to 1 on each axis. A zero component removes that axis's equation from the fit and
    /// masks that axis out of the residuals.
    /// </summary>
    public NVector3 weight = new NVector3(1.0);

    public string name;

    public object actualSourceEntity;

    public object actualPointEntity;

    public object nominalSourceEntity;

    /// <summary>
    /// Neither actualXFormed nor delta is set, copied or serialized here. delta is read by
    /// BestFitPointsToPoints as the point's residual.
    /// </summary>
    public NVector3 actualXFormed;

    public NVector3 delta;

    public BestFitPoint()
    {
    }

    /// <summary>
    /// Copies every field except the derived actualXFormed and delta.
    /// </summary>
    public BestFitPoint(BestFitPoint source)
    {
      nominal = source.nominal;
      actual = source.actual;
      weight = source.weight;
      name = source.name;
      actualSourceEntity = source.actualSourceEntity;
      actualPointEntity = source.actualPointEntity;
      nominalSourceEntity = source.nominalSourceEntity;
    }

    public BestFitPoint(NVector3 nominal, NVector3 actual)
    {
      this.nominal = nominal;
      this.actual = actual;
      weight = new NVector3(1.0);
    }

    public BestFitPoint(string name, NVector3 nominal, NVector3 actual)
      : this(nominal, actual)
    {
      this.name = name;
    }

    /// <summary>
    /// Reads the fields in exactly the order Serialize writes them; the two methods must change
    /// together.
    /// </summary>
    protected BestFitPoint(BlurSerializer s)
    {
      nominal = s.Read<NVector3>();
      actual = s.Read<NVector3>();
      weight = s.Read<NVector3>();
      name = s.ReadString();
      actualSourceEntity = s.ReadObject();
      actualPointEntity = s.ReadObject();
      nominalSourceEntity = s.ReadObject();
    }

    public void Serialize(BlurSerializer s)
    {
      s.Write(nominal);
      s.Write(actual);
      s.Write(weight);
      s.Write(name);
      s.Write(actualSourceEntity);
      s.Write(actualPointEntity);
      s.Write(nominalSourceEntity);
    }

    /// <summary>
    /// Transforms nominal and actual alike; delta and actualXFormed are left as they were.
    /// </summary>
    public void MapPoints(NTransform mapTrans)
    {
      nominal = mapTrans * nominal;
      actual = mapTrans * actual;
    }

    public override string ToString()
    {
      return $"{name}, {nominal}, {actual}";
    }
  }
}
