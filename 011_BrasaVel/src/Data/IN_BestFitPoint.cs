/*
 * Holds two 3D vectors read from scripting vector wrappers. When it is built from them, it also
 * passes both to a privately kept GARSALIA BestFitPoint. The parameterless constructor sets none
 * of these.
 */
using BrasaVel.Data.Base;
using GARSALIA.Core;

namespace BrasaVel.Data
{
    public class IN_BestFitPoint
        : IN_Data
        , IMultiLineOutput
    {
        private readonly GARSALIA.Fitting.BestFitPoint _bestFitPoint;

        public IN_BestFitPoint()
        {
        }

        public IN_BestFitPoint(IN_NVector point1, IN_NVector point2)
        {
            BestFitPoint1 = point1.GetVector();
            BestFitPoint2 = point2.GetVector();
            _bestFitPoint = new GARSALIA.Fitting.BestFitPoint(BestFitPoint1, BestFitPoint2);
        }

        public NVector3 BestFitPoint1 { get; set; }

        public NVector3 BestFitPoint2 { get; set; }
    }
}
