/*
 * Wraps a double angle in radians inside a serializable struct. FromDegree multiplies by π/180, so
 * FromDegree(45) stores about 0.785398, and a default Radian holds 0.
 */
namespace belleLix.Unit
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Following pre-established conventions for consistency with other classes")]
    [System.Serializable]
    public struct Radian
    {
        /// <summary>
        /// The setter is public, so a stored angle can change after construction. Nothing wraps the
        /// value into a range, so FromDegree(720) keeps about 12.566.
        /// </summary>
        public double m_Angle { get; set; }
        public Radian(double iAngle)
        {
            m_Angle = iAngle;
        }
        /// <summary>
        /// This is the only conversion shown, and it goes from degrees to radians only.
        /// </summary>
        public static Radian FromDegree(double iDegree)
        {
            return new Radian(iDegree * (System.Math.PI / 180.0d));
        }
    }
}
