namespace GARSALIA.Core
{
    /// <summary>A start point and a unit direction, with an optional length.</summary>
    public class Ray
    {
        public NVector3 startPoint;
        public NVector3 normal;

        public Ray() { }

        /// <summary>From a start point and a direction (normalized).</summary>
        public Ray(NVector3 startPoint, NVector3 direction, double? length = null)
        {
            this.startPoint = startPoint;
            normal = direction.Normalize();
            Length = length;
        }

        public Ray(Ray other) : this(other.startPoint, other.normal, other.Length) { }

        /// <summary>Length along the direction, or null for an unbounded ray.</summary>
        public double? Length { get; set; }

        /// <summary>The end point, or the start plus the unit direction when the ray has no length.</summary>
        public NVector3 EndPoint => startPoint + normal * (Length ?? 1.0);

        /// <summary>The middle of the bounded ray; the start when it has no length.</summary>
        public NVector3 GetMidPoint() => startPoint + normal * ((Length ?? 0) / 2);

        /// <summary>Signed distance of the foot of <paramref name="pt"/> along the ray from its start.</summary>
        public double GetDistanceAlongRay(NVector3 pt) => (pt - startPoint).Dot(normal);

        /// <summary>The foot of the perpendicular from <paramref name="pt"/> on the ray's line.</summary>
        public NVector3 ProjectPointToRay(NVector3 pt) => startPoint + normal * GetDistanceAlongRay(pt);

        /// <summary>Moves the ray by <paramref name="t"/> in place.</summary>
        public void Transform(NTransform t)
        {
            startPoint = t.TransformPoint(startPoint);
            normal = t.MultiplyRot(normal).Normalize();
        }

        public override string ToString() => $"[{startPoint}] -> [{normal}]";
    }
}
