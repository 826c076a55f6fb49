using System;
using GARSALIA.Core;

namespace GARSALIA.CAD
{
    // This is a CAD tree node item that holds a SamplePoint off-hand
    public class CADPoint : CADTreeNode
    {
        // The sample point CMM coordinates
        public NVector3 Coord { get; private set; }

        public CADPoint(string name, NVector3 coord) : base(name)
        {
            // Invalid coordinates are replaced by a default vector rather than kept.
            Coord = coord.IsValid() ? coord : new NVector3();
        }

        // Copy constructor
        public CADPoint(CADPoint rhs) : base(rhs)
        {
            // A null source or an invalid coordinate gives a default vector, the same as the main
            // constructor.
            Coord = rhs == null ? new NVector3() : rhs.Coord.IsValid() ? rhs.Coord : new NVector3();
        }

        public override string ToString()
        {
            var retVal = base.ToString();
            retVal += $", {Coord}";
            return retVal;
        }

        public override void Log(Action<string> logMethod, string indent = "")
        {
            logMethod($"{indent}CADPoint: Name={Name ?? "null"}, Coord={Coord}");
        }
    }
}
