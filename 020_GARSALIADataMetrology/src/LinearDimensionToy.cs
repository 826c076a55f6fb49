/*
 * Linear dimension that holds a nominal line and an actual line. It writes them after the base
 * dimension data, in that order, and reads them back the same way.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Dimensions;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
    [Blur("LinearDimensionToy2")]
    public class LinearDimensionToy : DimensionToy
    {
        public override string DescriptiveName
        {
            get { return Strings.Linear_Dimension; }
        }

        public LinearDimensionToy()
        {
        }

        protected LinearDimensionToy(BlurSerializer s)
            : base(s)
        {
            // These casts throw if the stored objects are not Line instances.
            Nominal = (Line)s.ReadObject();
            Actual = (Line)s.ReadObject();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(Nominal);
            s.Write(Actual);
        }

        public LinearDimensionToy(LinearDimensionToy source) : base(source)
        {
            // MakeCopy is called on both lines, so a source missing either line throws
            // NullReferenceException.
            Nominal = source.Nominal.MakeCopy();
            Actual = source.Actual.MakeCopy();
        }

        public Line Actual { get; set; }
        public Line Nominal { get; set; }
    }
}
