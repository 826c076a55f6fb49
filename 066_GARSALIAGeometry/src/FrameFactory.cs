using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Builds frames from two defining axes, an origin, the coordinates wanted at that origin and extra rotations.
    /// </summary>
    public static class FrameFactory
    {
        /// <summary>
        /// The primary axis is kept as given on its component; the secondary is made square to it; the third follows
        /// right-handed. The origin then reads <paramref name="originValues"/>, and the frame is turned by
        /// <paramref name="rotation"/> (degrees) after or before that shift.
        /// </summary>
        public static bool MakeFrame(NVector3 origin, NVector3 originValues, NAngleVector rotation, bool translateBeforeRotating,
            NVector3 primaryAxis, NVector3.Component primaryComponent, NVector3 secondaryAxis, NVector3.Component secondaryComponent,
            out NTransform frame, out string msg)
        {
            frame = null;
            msg = null;
            if (primaryComponent == secondaryComponent || (int)primaryComponent > 2 || (int)secondaryComponent > 2 || !origin.IsValid() || !primaryAxis.IsValid() || !secondaryAxis.IsValid())
            {
                msg = "Invalid frame definition";
                return false;
            }
            NVector3 p = primaryAxis.Normalize();
            NVector3 s = secondaryAxis - p * secondaryAxis.Dot(p);
            if (s.Length() < 1e-9)
            {
                msg = "Axes are parallel";
                return false;
            }
            s = s.Normalize();
            // Cyclic order X->Y->Z: the third axis is p x s when secondary follows primary, else s x p.
            bool cyclic = ((int)secondaryComponent - (int)primaryComponent + 3) % 3 == 1;
            NVector3 t = cyclic ? p.Cross(s) : s.Cross(p);
            var axes = new NVector3[3];
            axes[(int)primaryComponent] = p;
            axes[(int)secondaryComponent] = s;
            axes[3 - (int)primaryComponent - (int)secondaryComponent] = t;
            var basis = new NTransform();
            basis.SetAxes(axes[0], axes[1], axes[2]);
            basis.SetTranslation(origin);
            var shift = new NTransform(-originValues);
            var turn = rotation == null ? new NTransform() : new NTransform(rotation.rX, rotation.rY, rotation.rZ);
            frame = translateBeforeRotating ? basis * shift * turn : basis * turn * shift;
            return true;
        }
    }
}
