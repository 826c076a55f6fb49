/*
 * A unit-vector scripting value that keeps its components in its own UnitVector property rather
 * than the inherited Point, and renders them in display form.
 */
using BrasaVel.Data.Base;
using GARSALIA.Core;
using UI.BusinessLogic.Commands;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Localization;

namespace BrasaVel.Data
{
    public class IN_UnitVector : IN_NVector
    {
        public NVector3 UnitVector { get; set; } = NVector3.Invalid;

        public IN_UnitVector() : base()
        { }
        public IN_UnitVector(NVector3 vector) : this(vector.x, vector.y, vector.z)
        { }
        /// <summary>
        /// Only UnitVector is set here. The inherited Point stays NVector3.Invalid, so GetVector
        /// does not return these components.
        /// </summary>
        public IN_UnitVector(double x, double y, double z) : base()
        {
            Initialize();
            UnitVector = new GARSALIA.Core.NVector3(x, y, z);
        }
        public override string ConvertedString(IFacade facade)
        {
            CurrentFacade = facade;
            NVector3 displayVector = ConvertFromBuildingToDisplayUnitVector(UnitVector);
            return $"IN_UnitVector({displayVector.x.ToString("G15")}, {displayVector.y.ToString("G15")}, {displayVector.z.ToString("G15")})";
        }
    }
}
