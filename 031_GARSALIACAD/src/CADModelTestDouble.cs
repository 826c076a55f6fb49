using GARSALIA.Core;

namespace GARSALIA.CAD
{
    [BlurAttribute(-102)]
    /// <summary> Models editable CAD files of known modeling applications </summary>
    public class CADModelTestDouble: CADModel
    {
        /// <summary> Constructor </summary>
        public CADModelTestDouble()
        {
            // Starts already prepared, so analysis code under test does not wait for or trigger a
            // preparation step.
            PrepForAnalysisState = AnalysisPrepState.Success;
        }

        /// <summary> Copy constructor </summary>
        public CADModelTestDouble(CADModelTestDouble other): base(other)
        {}

        /// <summary> Deserialization constructor. </summary>
        protected CADModelTestDouble(BlurSerializer s): base(s)
        { }

        /// <summary>Creates a copy of this CAD model</summary>
        /// <returns></returns>
        public override CADModel MakeDeepCopy()
        {
            // The copy constructor passes through to the base, so the copy is as deep as the base
            // copy constructor makes it.
            return new CADModelTestDouble(this);
        }
    }
}
