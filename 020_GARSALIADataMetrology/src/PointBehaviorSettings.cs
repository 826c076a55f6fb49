/*
 * Settings for point constructions: a new instance starts with point cloud extraction settings and
 * automatic outlier rejection, while the copy and serializer constructors defer to the base class.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;

[Blur("PointBehaviorSettings", 0)]
public class PointBehaviorSettings : GeometryConstructionBehaviorSettings
{
    public PointBehaviorSettings()
    {
        CloudExtractionSettings = new PointCloudExtractionSettings();
        RejectOutliers = RejectOutlierSetting.Auto;
    }

    //detailed cloning
    public PointBehaviorSettings(PointBehaviorSettings other) : base(other)
    {
    }

    protected PointBehaviorSettings(BlurSerializer s) : base(s)
    {
    }
}
