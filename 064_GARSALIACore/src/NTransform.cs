namespace GARSALIA.Core
{
    /// <summary>
    /// A frame / affine 4x4 transform: three axis columns (the rotation) and a translation.
    /// Points map as axisX * p.x + axisY * p.y + axisZ * p.z + translation. Angles are in degrees,
    /// rotation = Rz(rZ) * Ry(rY) * Rx(rX).
    /// </summary>
    [Blur("NTransform")]
    public class NTransform : IBlurSerializable
    {
        protected NVector3 _x = NVector3.XAxis;
        protected NVector3 _y = NVector3.YAxis;
        protected NVector3 _z = NVector3.ZAxis;
        protected NVector3 _t = NVector3.Zero;

        /// <summary>Identity.</summary>
        public NTransform() { }

        public NTransform(NTransform other)
        {
            if (other != null)
                Set(other);
        }

        /// <summary>Pure translation.</summary>
        public NTransform(NVector3 translation)
        {
            _t = translation;
        }

        /// <summary>Pure rotation from angles in degrees.</summary>
        public NTransform(double rX, double rY, double rZ)
        {
            SetRotation(rX, rY, rZ);
        }

        public NTransform(NVector3 origin, NVector3 zAxis)
        {
            SetOriginAndZAxis(origin, zAxis);
        }

        public NTransform(NVector3 origin, NVector3 zAxis, NVector3 clockX)
        {
            SetOriginZAxisAndClockX(origin, zAxis, clockX);
        }

        public NTransform(BlurSerializer s)
        {
            _x = s.Read<NVector3>();
            _y = s.Read<NVector3>();
            _z = s.Read<NVector3>();
            _t = s.Read<NVector3>();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(_x);
            s.Write(_y);
            s.Write(_z);
            s.Write(_t);
        }

        #region Construction helpers

        /// <summary>From 12 (3x4) or 16 (4x4) numbers in row-major order.</summary>
        public static NTransform FromRowMajorArray(double[] m)
        {
            var r = new NTransform();
            r._x = new NVector3(m[0], m[4], m[8]);
            r._y = new NVector3(m[1], m[5], m[9]);
            r._z = new NVector3(m[2], m[6], m[10]);
            r._t = new NVector3(m[3], m[7], m[11]);
            return r;
        }

        /// <summary>4x4 row-major numbers.</summary>
        public double[] GetAsRowMajorArray() => new[] { _x.x, _y.x, _z.x, _t.x, _x.y, _y.y, _z.y, _t.y, _x.z, _y.z, _z.z, _t.z, 0, 0, 0, 1.0 };

        public double[] GetAsColMajorArray() => new[] { _x.x, _x.y, _x.z, 0, _y.x, _y.y, _y.z, 0, _z.x, _z.y, _z.z, 0, _t.x, _t.y, _t.z, 1.0 };

        /// <summary>The reflection through the plane at <paramref name="point"/> with normal <paramref name="normal"/>.</summary>
        public static NTransform MirrorAboutPlane(NVector3 point, NVector3 normal)
        {
            var n = normal.Normalize();
            var r = new NTransform();
            r._x = NVector3.XAxis - 2 * n.x * n;
            r._y = NVector3.YAxis - 2 * n.y * n;
            r._z = NVector3.ZAxis - 2 * n.z * n;
            r._t = 2 * point.Dot(n) * n;
            return r;
        }

        /// <summary>Interpolates translation linearly and rotation along the shortest arc; t = 0 gives a, t = 1 gives b.</summary>
        public static NTransform LERP(NTransform a, NTransform b, double t)
        {
            var delta = !a * b;
            var (axis, angle) = delta.GetAxisAngle();
            var r = new NTransform(a);
            r.MultiplyRot(a, FromAxisAngle(axis, angle * t));
            r._t = a._t + (b._t - a._t) * t;
            return r;
        }

        /// <summary>Mean translation and mean (re-orthonormalized) rotation.</summary>
        public static NTransform Average(List<NTransform> transforms)
        {
            var r = new NTransform { _x = NVector3.Zero, _y = NVector3.Zero, _z = NVector3.Zero };
            foreach (var t in transforms)
            {
                r._x += t._x;
                r._y += t._y;
                r._z += t._z;
                r._t += t._t;
            }
            r._t /= transforms.Count;
            r.SetAxes(r._x, r._y, r._z);
            return r;
        }

        /// <summary>Rotation of <paramref name="angleDeg"/> about <paramref name="axis"/>.</summary>
        public static NTransform FromAxisAngle(NVector3 axis, double angleDeg)
        {
            var k = axis.Normalize();
            double a = angleDeg * System.Math.PI / 180, c = System.Math.Cos(a), s = System.Math.Sin(a);
            NVector3 Rot(NVector3 v) => v * c + k.Cross(v) * s + k * (k.Dot(v) * (1 - c));
            return new NTransform { _x = Rot(NVector3.XAxis), _y = Rot(NVector3.YAxis), _z = Rot(NVector3.ZAxis) };
        }

        /// <summary>Axis and angle (degrees) of the rotation part.</summary>
        public void GetRotation(out NVector3 axis, out double angle) => (axis, angle) = GetAxisAngle();

        /// <summary>Axis and angle (degrees) of the rotation part.</summary>
        public (NVector3 axis, double angle) GetAxisAngle()
        {
            var x = _x.Normalize();
            var y = _y.Normalize();
            var z = _z.Normalize();
            double c = System.Math.Clamp((x.x + y.y + z.z - 1) / 2, -1, 1);
            double angle = System.Math.Acos(c) * 180 / System.Math.PI;
            var axis = new NVector3(y.z - z.y, z.x - x.z, x.y - y.x);
            if (axis.Length() < 1e-9)
            {
                if (angle < 90)
                    return (NVector3.ZAxis, 0);
                // 180 degrees: the axis is the column of R + I with the largest norm.
                var cols = new[] { x + NVector3.XAxis, y + NVector3.YAxis, z + NVector3.ZAxis };
                axis = cols.OrderByDescending(v => v.LengthSquared()).First();
            }
            return (axis.Normalize(), angle);
        }

        #endregion

        #region Translation

        public NVector3 GetTranslation() => _t;
        public double GetTranslationX() => _t.x;
        public double GetTranslationY() => _t.y;
        public double GetTranslationZ() => _t.z;

        public void SetTranslation(in NVector3 t) => _t = t;
        public void SetTranslation(double x, double y, double z) => _t = new NVector3(x, y, z);
        public void SetTranslationX(double v) => _t.x = v;
        public void SetTranslationY(double v) => _t.y = v;
        public void SetTranslationZ(double v) => _t.z = v;

        public void ScaleTranslation(double factor) => _t *= factor;

        public void ShiftTranslationAlongZAxis(double distance) => _t += _z.Normalize() * distance;

        #endregion

        #region Rotation and axes

        public NVector3 GetXAxis() => _x;
        public NVector3 GetYAxis() => _y;
        public NVector3 GetZAxis() => _z;

        public NVector3 GetAxis(NVector3.Component c) => c switch { NVector3.Component.X => _x, NVector3.Component.Y => _y, _ => _z };

        public void GetAxes(out NVector3 x, out NVector3 y, out NVector3 z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        /// <summary>Sets the axes, made orthonormal (x kept, y corrected in the x-y plane).</summary>
        public void SetAxes(NVector3 x, NVector3 y, NVector3 z)
        {
            _x = x.Normalize();
            _z = _x.Cross(y).Normalize();
            if (_z.Dot(z) < 0)
                _z = -_z;
            _y = _z.Cross(_x);
        }

        /// <summary>Euler angles in degrees.</summary>
        public NAngleVector GetRotation()
        {
            var x = _x.Normalize();
            var y = _y.Normalize();
            var z = _z.Normalize();
            const double d = 180 / System.Math.PI;
            if (System.Math.Abs(x.z) > 1 - 1e-12)
                return new NAngleVector(System.Math.Atan2(-z.y, y.y) * d, (x.z < 0 ? 90 : -90), 0);
            return new NAngleVector(System.Math.Atan2(y.z, z.z) * d, System.Math.Asin(-x.z) * d, System.Math.Atan2(x.y, x.x) * d);
        }

        public NTransform SetRotation(NAngleVector a) => SetRotation(a.rX, a.rY, a.rZ);

        /// <summary>Sets the rotation to <paramref name="angleDeg"/> about <paramref name="axis"/>.</summary>
        public NTransform SetRotation(NVector3 axis, double angleDeg) => SetRotation(FromAxisAngle(axis, angleDeg));

        public NTransform SetRotation(NTransform other)
        {
            _x = other._x;
            _y = other._y;
            _z = other._z;
            return this;
        }

        public NTransform SetRotation(double rX, double rY, double rZ)
        {
            const double d = System.Math.PI / 180;
            double cx = System.Math.Cos(rX * d), sx = System.Math.Sin(rX * d);
            double cy = System.Math.Cos(rY * d), sy = System.Math.Sin(rY * d);
            double cz = System.Math.Cos(rZ * d), sz = System.Math.Sin(rZ * d);
            _x = new NVector3(cz * cy, sz * cy, -sy);
            _y = new NVector3(cz * sy * sx - sz * cx, sz * sy * sx + cz * cx, cy * sx);
            _z = new NVector3(cz * sy * cx + sz * sx, sz * sy * cx - cz * sx, cy * cx);
            return this;
        }

        /// <summary>Sets one Euler angle (degrees); the other two are kept when <paramref name="keepOtherAngles"/>, else zeroed.</summary>
        public void SetRotationComponent(NAngleVector.Component c, double value, bool keepOtherAngles)
        {
            var a = keepOtherAngles ? GetRotation() : new NAngleVector();
            a.SetComponent(c, value);
            SetRotation(a);
        }

        public void SetOriginAndZAxis(NVector3 origin, NVector3 zAxis)
        {
            _t = origin;
            var z = zAxis.Normalize();
            var helper = System.Math.Abs(z.x) < 0.9 ? NVector3.XAxis : NVector3.YAxis;
            SetRotationZAxisXAxis(z, helper);
        }

        /// <summary>Origin and Z axis; X is <paramref name="clockX"/> made perpendicular to Z.</summary>
        public void SetOriginZAxisAndClockX(NVector3 origin, NVector3 zAxis, NVector3 clockX)
        {
            _t = origin;
            SetRotationZAxisXAxis(zAxis, clockX);
        }

        /// <summary>Z exactly along <paramref name="z"/>, X the part of <paramref name="x"/> perpendicular to it.</summary>
        public void SetRotationZAxisXAxis(NVector3 z, NVector3 x)
        {
            _z = z.Normalize();
            var xp = x - _z * x.Dot(_z);
            if (xp.Length() < 1e-12)
                xp = (System.Math.Abs(_z.x) < 0.9 ? NVector3.XAxis : NVector3.YAxis).ProjectToPlane(_z);
            _x = xp.Normalize();
            _y = _z.Cross(_x);
        }

        /// <summary>X exactly along <paramref name="x"/>, Y the part of <paramref name="y"/> perpendicular to it.</summary>
        public void SetRotationXAxisYAxis(NVector3 x, NVector3 y)
        {
            _x = x.Normalize();
            _y = (y - _x * y.Dot(_x)).Normalize();
            _z = _x.Cross(_y);
        }

        /// <summary>Origin at pts[0], X toward pts[1], XY plane through pts[2].</summary>
        public void SetOrigPtXAxisPtXYPlanePt(NVector3[] pts) => SetOrigPtXAxisPtXYPlanePt(pts[0], pts[1], pts[2]);

        public void SetOrigPtXAxisPtXYPlanePt(NVector3 origin, NVector3 xAxisPt, NVector3 xyPlanePt)
        {
            _t = origin;
            SetRotationXAxisYAxis(xAxisPt - origin, xyPlanePt - origin);
        }

        /// <summary>Exchanges the X and Z axes; Y is negated to stay right-handed.</summary>
        public void SwapZAndXAxis()
        {
            (_x, _z) = (_z, _x);
            _y = -_y;
        }

        /// <summary>Reverses Z keeping X (Y follows).</summary>
        public void FlipZAxisWhilePreservingXAxis()
        {
            _z = -_z;
            _y = -_y;
        }

        /// <summary>Turns the frame 90 degrees about its own Y axis.</summary>
        public void Flip90DegAboutY() => (_x, _z) = (-_z, _x);

        /// <summary>Uniform scale of the axes (cube root of the determinant).</summary>
        public double GetScale() => System.Math.Cbrt(System.Math.Abs(Determinant()));

        /// <summary>Multiplies the three axes by <paramref name="factor"/>.</summary>
        public void ScaleAxes(double factor)
        {
            _x *= factor;
            _y *= factor;
            _z *= factor;
        }

        /// <summary>Re-orthogonalizes the axes (removes skew), keeping the uniform scale.</summary>
        public void Normalize()
        {
            double scale = GetScale();
            SetAxes(_x, _y, _z);
            ScaleAxes(scale);
        }

        /// <summary>Rounds translation and Euler angles to multiples of <paramref name="nearestValue"/>.</summary>
        public void Quantize(double nearestValue)
        {
            if (nearestValue <= 0)
                return;
            double Q(double v) => System.Math.Round(v / nearestValue) * nearestValue;
            var a = GetRotation();
            SetRotation(Q(a.rX), Q(a.rY), Q(a.rZ));
            _t = new NVector3(Q(_t.x), Q(_t.y), Q(_t.z));
        }

        #endregion

        #region Applying and combining

        /// <summary>Applies the rotation part only (directions).</summary>
        public NVector3 MultiplyRot(NVector3 v) => _x * v.x + _y * v.y + _z * v.z;

        public NVector3f MultiplyRot(NVector3f v) => MultiplyRot(v.ToNVector3()).ToNVector3f();

        /// <summary>Sets this rotation to the rotation of a * b; the translation is kept.</summary>
        public void MultiplyRot(NTransform a, NTransform b)
        {
            var x = a.MultiplyRot(b._x);
            var y = a.MultiplyRot(b._y);
            var z = a.MultiplyRot(b._z);
            _x = x;
            _y = y;
            _z = z;
        }

        public NVector3 TransformPoint(NVector3 p) => MultiplyRot(p) + _t;

        public void TransformPoint(ref NVector3 p) => p = TransformPoint(p);

        public void TransformVector(ref NVector3 v) => v = MultiplyRot(v);

        public void TransformVector(ref GARSALIA.Geometry.NVector v) => v = MultiplyRot(v);

        /// <summary>Transforms a point; an invalid point stays invalid.</summary>
        public void TransformPointRobust(ref NVector3 p)
        {
            if (p.IsValid())
                p = TransformPoint(p);
        }

        public double Determinant() => _x.Dot(_y.Cross(_z));

        /// <summary>Inverts in place.</summary>
        public void Invert() => Set(Inverse());

        public NTransform Inverse()
        {
            double det = Determinant();
            var r0 = _y.Cross(_z) / det;
            var r1 = _z.Cross(_x) / det;
            var r2 = _x.Cross(_y) / det;
            var r = new NTransform();
            r._x = new NVector3(r0.x, r1.x, r2.x);
            r._y = new NVector3(r0.y, r1.y, r2.y);
            r._z = new NVector3(r0.z, r1.z, r2.z);
            r._t = -r.MultiplyRot(_t);
            return r;
        }

        public static NTransform operator !(NTransform t) => t.Inverse();

        public static NTransform operator *(NTransform a, NTransform b)
        {
            var r = new NTransform();
            r.Multiply(a, b);
            return r;
        }

        public static NVector3 operator *(NTransform t, NVector3 p) => t.TransformPoint(p);

        public static NVector3f operator *(NTransform t, NVector3f p) => t.TransformPoint(p.ToNVector3()).ToNVector3f();

        /// <summary>this = a * b.</summary>
        protected void Multiply(NTransform a, NTransform b)
        {
            var t = a.TransformPoint(b._t);
            MultiplyRot(a, b);
            _t = t;
        }

        #endregion

        #region Copies and comparison

        public void Set(NTransform other)
        {
            _x = other._x;
            _y = other._y;
            _z = other._z;
            _t = other._t;
        }

        public NTransform MakeCopy() => new NTransform(this);

        public NTransform SetIdentity()
        {
            Set(new NTransform());
            return this;
        }

        public NScalingTransform ToScalingTransform() => new NScalingTransform(this);

        public bool IsIdentity(double tolerance = 1e-12) => IsEqualWithinTolerance(new NTransform(), tolerance);

        public bool IsEqualWithinTolerance(NTransform other, double tolerance = 1e-9) =>
            other != null && _x.IsEqualWithinTolerance(other._x, tolerance) && _y.IsEqualWithinTolerance(other._y, tolerance)
            && _z.IsEqualWithinTolerance(other._z, tolerance) && _t.IsEqualWithinTolerance(other._t, tolerance);

        public override string ToString()
        {
            var a = GetRotation();
            return $"T({_t}) R({a.rX}, {a.rY}, {a.rZ})";
        }

        #endregion
    }
}
