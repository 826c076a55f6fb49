using GARSALIA.Core;

namespace GARSALIA.GDT {
    public partial class GDTMeasurement {
        /// <summary>
        /// Scales the points and the radius by the length factor; the directions do not depend on units and a
        /// measurement holds no angles, so the angle factor leaves it unchanged.
        /// </summary>
        public void Scale(double sLength, double sAngle) {
            Point *= sLength;
            CompensatedPoint *= sLength;
            ProjectedPoint *= sLength;
            Radius *= sLength;
        }
    }
}
