/*
 * Wraps a single NVector3 point for scripting. The point is either given directly as components,
 * which are stored without conversion, or taken from another data object's toy. ConvertedString
 * renders it in the display units of a given facade.
 */
using GARSALIA.Core;
using UI.BusinessLogic.Commands;
using UI.Localization;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using GARSALIA.Data.Metrology;
using UI.Injection;
using BrasaVel.Data.Base;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;

namespace BrasaVel.Data
{
    [ExposeToScripting(Description = "NVector Data Object.")]
    public class IN_NVector : IN_Data
    {
        /// <summary>
        /// Stays NVector3.Invalid when the object is built with no arguments or when SetFromObject
        /// finds no toy view model.
        /// </summary>
        private NVector3 Point { get; set; } = NVector3.Invalid;

        public IN_NVector() : base() { }
        public IN_NVector(NVector3 vector) : this(vector.x, vector.y, vector.z) { }
        public IN_NVector(double x, double y, double z) : base()
        {
            Initialize();
            Point = new NVector3(x, y, z);
        }

        public IN_NVector(IN_Data obj) : base(obj)
        {
            SetFromObject(obj);
        }

        /// <summary>
        /// Sets this vector to the XYZ translational components of the given Data object
        /// </summary>
        /// <param name="item">Object that contains IPointReducible or a PointToy child</param>
        [ScriptableMethod("Initializes this instance with data from another.")]
        public void SetFromObject(IN_Data item)
        {
            // A null item, or one whose Object is not a toy view model, leaves Point unchanged.
            // Toys implementing IPointReducible supply their reduced point. Any other toy must be
            // a PointToy, since otherwise the as-cast yields null and reading its Point throws.
            if (item?.Object is IToyViewModel tvm)
            {
                if (tvm.GetToy() is IPointReducible pr)
                {
                    Point = pr.GetReduciblePoint();
                }
                else
                {
                    Point = (tvm.GetToy() as PointToy).Point;
                }
            }
        }
        public NVector3 GetVector()
            => Point;


        /// <summary>
        /// Sets the facade and display units on the context before converting, and these settings
        /// remain on the object afterwards.
        /// </summary>
        public virtual string ConvertedString(IFacade facade)
        {
            ((IScriptingDataContext)this).SetFacade(facade);
            ((IScriptingDataContext)this).SetLengthUnits(facade.Building.Converter.DisplayFormatter.LengthUnits);
            ((IScriptingDataContext)this).SetAngleUnits(facade.Building.Converter.DisplayFormatter.AngleUnits);
            NVector3 displayTranslationVector = ConvertFromBuildingToDisplayCoordinate(Point);
            return $"IN_NVector({displayTranslationVector.x.ToString("G15")}, {displayTranslationVector.y.ToString("G15")}, {displayTranslationVector.z.ToString("G15")})";
        }
    }
}
