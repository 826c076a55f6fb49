/*
 * Holds a ray as script values: a start point, a unit normal and an optional length. It converts
 * these to a GARSALIA Ray in building coordinates on demand, while PythonLength reports the length
 * in display units.
 */
using BrasaVel.Data.Base;
using GARSALIA.Core;

namespace BrasaVel.Data
{
    public class IN_Ray : IN_Data
    {
        #region Constructors

        public IN_Ray(Ray ray)
            : this(new IN_NVector(ray.startPoint), new IN_UnitVector(ray.normal), ray.Length)
        {
        }

        public IN_Ray(IN_NVector start, IN_UnitVector normal, double? length)
            : base()
        {
            Initialize();

            StartPoint = start;
            Normal = normal;
            Length = length;
        }

        #endregion Constructors

        #region Properties

        public IN_NVector StartPoint { get; set; }

        public IN_UnitVector Normal { get; set; }

        public double? Length { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Convert from Scripting Ray to GARSALIA Geometry Ray.
        /// </summary>
        public Ray Convert()
        {
            // Each part goes through its own building-space conversion. A missing length is passed
            // on as null rather than converted, so a ray without a length converts to one with a
            // null length.
            return new Ray(
                this.ConvertToBuildingCoordinate(this.StartPoint.GetVector()),
                this.ConvertToBuildingUnitVector(this.Normal.UnitVector),
                this.Length.HasValue ? this.ConvertToBuildingLength(this.Length.Value) : null);
        }

        #endregion Methods

        #region Special Output properites that will go GET/SET to Python

        public double? PythonLength
        {
            get
            {
                // Mirrors Convert in the other direction: a stored length is converted to display
                // units, and a missing one returns null.
                return this.Length.HasValue ? this.ConvertFromBuildingToDisplayLength(this.Length.Value) : null;
            }
        }

        #endregion Special Output properites that will go GET/SET to Python
    }
}
