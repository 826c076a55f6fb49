/*
 * Maps each kind of geometry or dimension behavior to the fixed list of Criteria tags it can be
 * toleranced on. The static lists are the tables, and GetTolerancedTags picks one by the runtime
 * type of the set passed in. Every geometry list ends with MaxFitError and MaxMinDeviation, but
 * the two dimension lists do not. The method returns the shared list instance itself, so a caller
 * that changes it changes every later lookup.
 */
using System.Collections.Generic;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

namespace GARSALIA.Data.Metrology
{
    /// <remarks>Dev use only</remarks>
    public static class TolerancableGeometryTags
    {
        /// <summary>
        /// Circle covers center coordinates and their magnitude, radial and angular forms, size as
        /// diameter or radius, circularity, distance to an axis and angle between.
        /// </summary>
        public static readonly List<Criteria> Circle = new List<Criteria>() { Criteria.CenterX, Criteria.CenterY, Criteria.CenterZ, Criteria.CenterMag, Criteria.CenterR, Criteria.Diameter, Criteria.Radius, Criteria.GDTCircularity, Criteria.DistanceToAxis, Criteria.AngleBetween, Criteria.CenterTheta, Criteria.MaxFitError, Criteria.MaxMinDeviation };
        /// <summary>
        /// Cone uses vertex values in place of center values, and its size is given as included
        /// angle or half angle.
        /// </summary>
        public static readonly List<Criteria> Cone = new List<Criteria>() { Criteria.VertexX, Criteria.VertexY, Criteria.VertexZ, Criteria.VertexDeviation, Criteria.VertexR, Criteria.AngleBetween, Criteria.IncludedAngle, Criteria.IncludedHalfAngle, Criteria.VertexTheta, Criteria.MaxFitError, Criteria.MaxMinDeviation };
        /// <summary>
        /// Cylinder reports an origin rather than a center and uses cylindricity for form.
        /// </summary>
        public static readonly List<Criteria> Cylinder = new List<Criteria>() { Criteria.OriginX, Criteria.OriginY, Criteria.OriginZ, Criteria.OriginMag, Criteria.OriginR, Criteria.Diameter, Criteria.Radius, Criteria.GDTCylindricity, Criteria.AngleBetween, Criteria.OriginTheta, Criteria.MaxFitError, Criteria.MaxMinDeviation };
        /// <summary>
        /// Ellipse gives its size as major and minor axes instead of diameter or radius.
        /// </summary>
        public static readonly List<Criteria> Ellipse = new List<Criteria>() { Criteria.CenterX, Criteria.CenterY, Criteria.CenterZ, Criteria.CenterMag, Criteria.CenterR, Criteria.MajorAxis, Criteria.MinorAxis, Criteria.DistanceToAxis, Criteria.AngleBetween, Criteria.CenterTheta, Criteria.MaxFitError, Criteria.MaxMinDeviation };
        public static readonly List<Criteria> Line = new List<Criteria>() { Criteria.Length, Criteria.GDTStraightness, Criteria.AngleBetween, Criteria.MaxFitError, Criteria.MaxMinDeviation };
        public static readonly List<Criteria> Paraboloid = new List<Criteria>() { Criteria.FocalPointX, Criteria.FocalPointY, Criteria.FocalPointZ, Criteria.FocalPointDeviation, Criteria.FocalPointR, Criteria.FocalLength, Criteria.AngleBetween, Criteria.FocalPointTheta, Criteria.MaxFitError, Criteria.MaxMinDeviation };
        /// <summary>
        /// Plane has no X, Y or Z origin entries, only OriginR and OriginTheta, with flatness for
        /// form.
        /// </summary>
        public static readonly List<Criteria> Plane = new List<Criteria>() { Criteria.GDTFlatness, Criteria.OriginR, Criteria.AngleBetween, Criteria.OriginTheta, Criteria.MaxFitError, Criteria.MaxMinDeviation };
        /// <summary>
        /// Point is the only list with compensated values and DeviationAlongNormal, and like Sphere
        /// it has no AngleBetween.
        /// </summary>
        public static readonly List<Criteria> Point = new List<Criteria>() { Criteria.CenterX, Criteria.CenterY, Criteria.CenterZ, Criteria.CenterMag, Criteria.CenterR, Criteria.CompensatedMag, Criteria.CompensatedX, Criteria.CompensatedY, Criteria.CompensatedZ, Criteria.CompensatedR, Criteria.DeviationAlongNormal, Criteria.CenterTheta, Criteria.CompensatedTheta, Criteria.MaxFitError, Criteria.MaxMinDeviation };
        public static readonly List<Criteria> Slot = new List<Criteria>() { Criteria.CenterX, Criteria.CenterY, Criteria.CenterZ, Criteria.CenterMag, Criteria.CenterR, Criteria.Length, Criteria.Width, Criteria.DistanceToAxis, Criteria.AngleBetween, Criteria.CenterTheta, Criteria.MaxFitError, Criteria.MaxMinDeviation };
        /// <summary>
        /// Sphere has no angle or axis-distance entries, only center, size and fit values.
        /// </summary>
        public static readonly List<Criteria> Sphere = new List<Criteria>() { Criteria.CenterX, Criteria.CenterY, Criteria.CenterZ, Criteria.CenterMag, Criteria.CenterR, Criteria.Diameter, Criteria.Radius, Criteria.CenterTheta, Criteria.MaxFitError, Criteria.MaxMinDeviation };
        public static readonly List<Criteria> Torus = new List<Criteria>() { Criteria.CenterX, Criteria.CenterY, Criteria.CenterZ, Criteria.CenterMag, Criteria.CenterR, Criteria.Radius, Criteria.MinorRadius, Criteria.AngleBetween, Criteria.CenterTheta, Criteria.MaxFitError, Criteria.MaxMinDeviation };

        /// <summary>
        /// The two dimension lists hold measured lengths or angles only, with no fit-error entries.
        /// </summary>
        public static readonly List<Criteria> AngularDimension = new List<Criteria>() { Criteria.AngleBetween, Criteria.RotationAboutX, Criteria.RotationAboutY, Criteria.RotationAboutZ };
        public static readonly List<Criteria> LinearDimension = new List<Criteria>() { Criteria.Length, Criteria.LengthX, Criteria.LengthY, Criteria.LengthZ, Criteria.LengthXY, Criteria.LengthXZ, Criteria.LengthYZ, Criteria.MaxLength, Criteria.MinLength };

        /// <remarks>Dev use only</remarks>
        [CanBeNull]
        public static List<Criteria> GetTolerancedTags(ITolerancedCriteriaSet tolerancedCriteriaSet)
        {
            // The first case that matches the runtime type wins. A null argument matches no type
            // pattern, so it falls to default and returns null.
            switch (tolerancedCriteriaSet)
            {
                case CircleBehavior circleBehavior:
                    return Circle;
                case ConeBehavior coneBehavior:
                    return Cone;
                case CylinderBehavior cylinderBehavior:
                    return Cylinder;
                case EllipseBehavior ellipseBehavior:
                    return Ellipse;
                case LineBehavior lineBehavior:
                    return Line;
                case ParaboloidBehavior paraboloidBehavior:
                    return Paraboloid;
                case PlaneBehavior planeBehavior:
                    return Plane;
                case PointBehavior pointBehavior:
                    return Point;
                // Edge points share the Point list, so both kinds offer the same tags.
                case Constructions.GeometryConstructions.EdgePointBehavior edgePointBehavior:
                    return Point;
                case SlotBehavior slotBehavior:
                    return Slot;
                case SphereBehavior sphereBehavior:
                    return Sphere;
                case TorusBehavior torusBehavior:
                    return Torus;
                case AngularDimensionFeatureToy angularDimensionFeatureToy:
                    return AngularDimension;
                case LinearDimensionFeatureToy linearDimensionFeatureToy:
                   return LinearDimension;
                // Any set not listed above has no known tags and yields null, as the CanBeNull
                // mark says.
                default:
                    return null;
            }
        }
        
    }
}
