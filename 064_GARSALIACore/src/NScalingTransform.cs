namespace GARSALIA.Core
{
    /// <summary>
    /// A transform allowed to carry a uniform scale. It wraps an <see cref="NTransform"/> (<see cref="Inner"/>) whose axes
    /// have length = scale; it converts implicitly to that same inner object and from any transform (copied).
    /// </summary>
    [Blur("NScalingTransform")]
    public class NScalingTransform : IBlurSerializable
    {
        public NScalingTransform()
        {
            Inner = new NTransform();
        }

        public NScalingTransform(NTransform t)
        {
            Inner = new NTransform(t);
        }

        public NScalingTransform(NScalingTransform other) : this(other?.Inner) { }

        public NScalingTransform(BlurSerializer s)
        {
            Inner = s.Read<NTransform>();
        }

        public void Serialize(BlurSerializer s) => s.Write(Inner);

        /// <summary>The full matrix, scale included.</summary>
        public NTransform Inner { get; }

        public static implicit operator NTransform(NScalingTransform s) => s?.Inner;

        public static implicit operator NScalingTransform(NTransform t) => t == null ? null : new NScalingTransform(t);

        #region Scale

        public double GetScale() => Inner.GetScale();

        /// <summary>Sets the scale.</summary>
        public void InsertScale(double scale) => Inner.ScaleAxes(scale / Inner.GetScale());

        /// <summary>Sets the scale to 1 and returns the one removed.</summary>
        public double RemoveScale()
        {
            double s = Inner.GetScale();
            Inner.ScaleAxes(1 / s);
            return s;
        }

        /// <summary>this = this * Scale(factor).</summary>
        public void PostMultiplyScale(double factor) => Inner.ScaleAxes(factor);

        /// <summary>A copy without the scale.</summary>
        public NTransform ToNonScalingTransform()
        {
            var t = new NTransform(Inner);
            t.ScaleAxes(1 / t.GetScale());
            return t;
        }

        #endregion

        #region Delegated to the inner transform

        public NVector3 GetTranslation() => Inner.GetTranslation();
        public double GetTranslationX() => Inner.GetTranslationX();
        public double GetTranslationY() => Inner.GetTranslationY();
        public double GetTranslationZ() => Inner.GetTranslationZ();
        public void SetTranslation(in NVector3 t) => Inner.SetTranslation(t);
        public NAngleVector GetRotation() => Inner.GetRotation();
        public NVector3 GetXAxis() => Inner.GetXAxis();
        public NVector3 GetYAxis() => Inner.GetYAxis();
        public NVector3 GetZAxis() => Inner.GetZAxis();
        public NVector3 MultiplyRot(NVector3 v) => Inner.MultiplyRot(v);
        public void Normalize() => Inner.Normalize();
        public void FlipZAxisWhilePreservingXAxis() => Inner.FlipZAxisWhilePreservingXAxis();
        public double[] GetAsRowMajorArray() => Inner.GetAsRowMajorArray();

        /// <summary>Sets the rotation, keeping the scale.</summary>
        public NScalingTransform SetRotation(NAngleVector a)
        {
            double s = Inner.GetScale();
            Inner.SetRotation(a);
            Inner.ScaleAxes(s);
            return this;
        }

        /// <summary>Sets the axes (orthonormalized), keeping the scale.</summary>
        public void SetAxes(NVector3 x, NVector3 y, NVector3 z)
        {
            double s = Inner.GetScale();
            Inner.SetAxes(x, y, z);
            Inner.ScaleAxes(s);
        }

        public NScalingTransform SetIdentity()
        {
            Inner.SetIdentity();
            return this;
        }

        public void Set(NTransform t) => Inner.Set(t);

        #endregion

        #region Combining

        public NScalingTransform Inverse() => new NScalingTransform(Inner.Inverse());

        public static NScalingTransform operator !(NScalingTransform t) => t.Inverse();

        public static NScalingTransform operator *(NScalingTransform a, NScalingTransform b) => new NScalingTransform(a.Inner * b.Inner);

        public static NScalingTransform operator *(NScalingTransform a, NTransform b) => new NScalingTransform(a.Inner * b);

        public static NScalingTransform operator *(NTransform a, NScalingTransform b) => new NScalingTransform(a * b.Inner);

        public static NVector3 operator *(NScalingTransform t, NVector3 p) => t.Inner.TransformPoint(p);

        /// <summary>The delta D with D * a = b.</summary>
        public static NScalingTransform GetDeltaFromAToB(NScalingTransform a, NScalingTransform b) => b * !a;

        /// <summary>This motion, given in the coordinates altFrame maps into (as a best fit in a reference frame
        /// gets it with the frame's inverse), seen in the coordinates altFrame maps from: altFrame^-1 * this * altFrame.</summary>
        public NScalingTransform GetMotionInAltFrameST(NScalingTransform altFrame) => !altFrame * this * altFrame;

        #endregion

        #region Copies and comparison

        public NScalingTransform MakeCopy() => new NScalingTransform(this);

        public bool IsIdentity(double tolerance = 1e-12) => Inner.IsIdentity(tolerance);

        public bool IsEqualWithinTolerance(NScalingTransform other, double tolerance = 1e-9) => other != null && Inner.IsEqualWithinTolerance(other.Inner, tolerance);

        public override string ToString() => Inner.ToString();

        #endregion
    }
}
