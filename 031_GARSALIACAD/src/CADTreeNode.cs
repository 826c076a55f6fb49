using System;
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.CAD
{
    public abstract class CADTreeNode
    {
        // The name of this tree node. Should default to the type. 
        public string Name { get; protected set; } = "";

        #region Constructors
        // Constructor
        public CADTreeNode(string name)
        {
            // A null name is stored as an empty string, so Name is never null.
            Name = name != null ? name : "";
        }

        // Copy constructor
        public CADTreeNode(CADTreeNode rhs)
        {
            Name = rhs?.Name != null ? rhs.Name : "";
        }

        #endregion

        // String conversion
        public override string ToString()
        {
            return GetType().Name + ", Name=" + Name;
        }

        // This converts all fields from one unit system and scale to another
        public CADTreeNode Convert(UnitsProfile from, UnitsProfile to)
        {
            // Is taken care of with a copy it has no effect
            var sameUnitProfile = this.MakeCopy();

            // Are they the same exact same unit system? If so return same object
            if (ReferenceEquals(from, to))
            {
                return sameUnitProfile;
            }

            // The factors come from the units, e.g. 25.4 to convert inches to millimeters; null
            // profiles throw here.
            double sLen = UnitOfLength.GetConversionFactor(from.LengthUnits, to.LengthUnits);
            double sAngle = UnitOfAngle.GetConversionFactor(from.AngleUnits, to.AngleUnits);

            // Perform the scale
            sameUnitProfile.Scale(sLen, sAngle);

            return sameUnitProfile;
        }

        /// <summary>  Scale self by a given scale factor </summary>
        public void Scale(double sLength, double sAngle)
        {
            // Length is scaled before angle; nodes that do not override these methods are
            // unaffected.
            ScaleLength(sLength);
            ScaleAngle(sAngle);
        }

        /// <summary>  Derived implementation </summary>
        public virtual void ScaleLength(double s)
        {
        }

        /// <summary>  Derived implementation </summary>
        public virtual void ScaleAngle(double s)
        {
        }

        // Virtual methods that are implemented by derived classes
        public abstract void Log(Action<string> logMethod, string indent = "");
    }
}
