/*
 * Holds the options that control line construction and persists them. The parameterless
 * constructor sets the defaults, Set copies the line-specific fields, and Serialize writes a
 * binary layout that the serializer constructor reads back in the same field order. Data saved
 * with schema 0 has no MatchNominalDirection field and loads it as true.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
  [BlurAttribute("LineBehaviorSettings", 1)]
  public class LineBehaviorSettings : GeometryConstructionBehaviorSettings, IReverseDirection
  {
    public bool OffsetLineInProjectionPlane;
    public bool ReverseOffsetDirectionOfLineInProjectionPlane;
    public bool ReverseDirection { get; set; }
    public bool MatchNominalDirection { get; set; }

    /// <summary>
    /// Selects which axis of the input transform a FromObjectAxis line follows.
    /// </summary>
    public NVector3.Component FromObjectAxis;

    /// <summary>
    /// MatchNominalDirection defaults to true, the same value that schema-0 data gets on load.
    /// </summary>
    public LineBehaviorSettings()
    {
      CloudExtractionSettings = new LineCloudExtractionSettings();
      OffsetLineInProjectionPlane = true;
      ReverseOffsetDirectionOfLineInProjectionPlane = false;
      ReverseDirection = false;
      FromObjectAxis = NVector3.Component.Z;
      MatchNominalDirection = true;
      RejectOutliers = RejectOutlierSetting.Auto;
    }
    public LineBehaviorSettings(LineBehaviorSettings other)
      : base(other)
    {
      Set(other);
    }

    protected LineBehaviorSettings(BlurSerializer s)
      : base(s)
    {
      var schema = s.GetSavedSchema(typeof(LineBehaviorSettings));
      OffsetLineInProjectionPlane = s.ReadBool();
      ReverseOffsetDirectionOfLineInProjectionPlane = s.ReadBool();
      ReverseDirection = s.ReadBool();
      FromObjectAxis = s.Read<NVector3.Component>();
      // Because of short-circuiting, schema 0 reads no byte here and yields true. Later schemas
      // read the stored bool.
      MatchNominalDirection = schema < 1 || s.ReadBool();
    }

    /// <summary>
    /// The write order must match the serializer constructor exactly, with MatchNominalDirection
    /// last because only schema 1 carries it.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
      base.Serialize(s);
      s.Write(OffsetLineInProjectionPlane);
      s.Write(ReverseOffsetDirectionOfLineInProjectionPlane);
      s.Write(ReverseDirection);
      s.Write(FromObjectAxis);
      s.Write(MatchNominalDirection);
    }

    /// <summary>
    /// Base fields are always copied. Line fields are copied only when other is also
    /// LineBehaviorSettings.
    /// </summary>
    public override void SetFromOther(ConstructionBehaviorSettings other)
    {
      base.SetFromOther(other);
      if (other is not LineBehaviorSettings o)
      {
        return;
      }

      Set(o);
    }

    void Set(LineBehaviorSettings other)
    {
      OffsetLineInProjectionPlane = other.OffsetLineInProjectionPlane;
      ReverseOffsetDirectionOfLineInProjectionPlane = other.ReverseOffsetDirectionOfLineInProjectionPlane;
      ReverseDirection = other.ReverseDirection;
      FromObjectAxis = other.FromObjectAxis;
      MatchNominalDirection = other.MatchNominalDirection;
    }
  }

  [BlurAttribute("LineCloudExtractionSettings", 0)]
  public class LineCloudExtractionSettings : GeometryConstructionCloudExtractionSettings
  {
    public LineCloudExtractionSettings()
    {
    }
    public LineCloudExtractionSettings(LineCloudExtractionSettings other)
      : base(other)
    {
    }

    protected LineCloudExtractionSettings(BlurSerializer s)
      : base(s)
    {
    }
  }
}
