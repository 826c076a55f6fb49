/*
 * Chooses the measured-quantity type written for a characteristic from its criteria tag. Each GD&T
 * criterion maps to its own quantity type. The remaining criteria are grouped into diameter,
 * radius, X, Y or Z coordinate, combined coordinates, angle or distance. Any criterion not listed
 * falls through to Distance, the same result as the explicit length cases.
 */
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Models.QDAS
{
    public static class MeasuredQuantityTypeHelper
    {
        public static MeasuredQuantityType GetMeasuredQuantityTypeForCriteriaTag(Criteria criteria)
        {
            switch (criteria)
            {
                case Criteria.GDTFlatness: return MeasuredQuantityType.Flatness;
                case Criteria.GDTCircularity: return MeasuredQuantityType.Roundness;
                case Criteria.GDTCylindricity: return MeasuredQuantityType.Cylindricity;
                case Criteria.GDTStraightness: return MeasuredQuantityType.Straightness;
                case Criteria.GDTLineProfile: return MeasuredQuantityType.ProfileOfALine;
                case Criteria.GDTSurfaceProfile: return MeasuredQuantityType.ProfileOfASurface;
                case Criteria.GDTPerpendicularity: return MeasuredQuantityType.Perpendicularity;
                case Criteria.GDTParallelism: return MeasuredQuantityType.Parallelism;
                case Criteria.GDTAngularity: return MeasuredQuantityType.Angularity;
                case Criteria.GDTTruePosition: return MeasuredQuantityType.TruePositionValue;
                case Criteria.GDTSymmetry: return MeasuredQuantityType.Symmetry;
                case Criteria.GDTCircularRunout: return MeasuredQuantityType.Runout;
                case Criteria.GDTTotalRunout: return MeasuredQuantityType.TotalRunout;
                case Criteria.GDTConcentricity: return MeasuredQuantityType.Concentricity;
                // The plain and formed variants of a diameter, or of a radius, share one quantity
                // type.
                case Criteria.Diameter:
                case Criteria.FormedDiameter: return MeasuredQuantityType.Diameter;
                case Criteria.Radius:
                case Criteria.FormedRadius: return MeasuredQuantityType.Radius;
                // Each of these X-axis criteria reports as an X coordinate, and the Y and Z groups
                // below follow the same pattern; for example, VertexY returns YCoordinate.
                case Criteria.CenterX:
                case Criteria.OriginX:
                case Criteria.VertexX:
                case Criteria.FocalPointX:
                case Criteria.HAlignX: 
                case Criteria.UXTranslation:
                case Criteria.XNormal:
                    return MeasuredQuantityType.XCoordinate;
                case Criteria.CenterY:
                case Criteria.OriginY:
                case Criteria.VertexY:
                case Criteria.FocalPointY:
                case Criteria.HAlignY: 
                case Criteria.UYTranslation:
                case Criteria.YNormal:
                    return MeasuredQuantityType.YCoordinate;
                case Criteria.CenterZ:
                case Criteria.OriginZ:
                case Criteria.VertexZ:
                case Criteria.FocalPointZ:
                case Criteria.HAlignZ: 
                case Criteria.UZTranslation:
                case Criteria.ZNormal:
                    return MeasuredQuantityType.ZCoordinate;
                // These six criteria map to the combined coordinates type rather than a single
                // axis.
                case Criteria.ApexN: 
                case Criteria.ApexP:
                case Criteria.HAlignXYZ: 
                case Criteria.UTranslation:
                case Criteria.UvwOrientation:
                case Criteria.RelativeOrientation:
                    return MeasuredQuantityType.Coordiantes;
                // These criteria, including the three rotation components, map to Angle.
                case Criteria.CustomAngle:
                case Criteria.AngleHAlignZY:
                case Criteria.AngleHAlignZX:
                case Criteria.JitterAngle:
                case Criteria.URxRotation:
                case Criteria.URyRotation:
                case Criteria.URzRotation:
                    return MeasuredQuantityType.Angle;
                // These cases return the same value as default, so removing them would not change
                // the output.
                case Criteria.CustomLength:
                case Criteria.NonConcentric:
                case Criteria.JitterMag:
                case Criteria.JitterX:
                case Criteria.JitterY:
                case Criteria.JitterZ:
                    return MeasuredQuantityType.Distance;
                // Any unlisted criterion, including enum members added later, becomes Distance
                // instead of throwing.
                default: return MeasuredQuantityType.Distance;
            }
        }
    }
}
