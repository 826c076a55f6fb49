/*
 * Holds the stripe overlap and the critical tilt and spin angles used for scan division, with
 * BlurSerializer support. Serialize writes CriticalSpinAngle, CriticalTiltAngle, StripeOverlap,
 * and the protected constructor reads them back in that same order, so reordering one side
 * misreads the values.
 */
using GARSALIA.Core;

namespace GARSALIA.Meshing
{
    [Blur("MeshCreationOptions2DScanDivision")]
    public class MeshCreationOptions2DScanDivision
        : IBlurSerializable
    {
        public static MeshCreationOptions2DScanDivision Default
            => (new MeshCreationOptions2DScanDivision());

        public void Serialize(BlurSerializer s)
        {
            s.Write(CriticalSpinAngle);
            s.Write(CriticalTiltAngle);
            s.Write(StripeOverlap);
        }

        /// <summary>
        /// These defaults differ from the same-named fields in MeshCreationOptions2D: overlap is 10
        /// here against 6, tilt is 15 against 40, and spin is 5 in both.
        /// </summary>
        public int StripeOverlap = 10;
        public double CriticalTiltAngle = 15;
        public double CriticalSpinAngle = 5;

        protected MeshCreationOptions2DScanDivision(BlurSerializer s)
        {
            CriticalSpinAngle = s.ReadDouble();
            CriticalTiltAngle = s.ReadDouble();
            StripeOverlap = s.ReadInt();
        }

        public MeshCreationOptions2DScanDivision()
        { }

        public MeshCreationOptions2DScanDivision(MeshCreationOptions2DScanDivision source)
            => Set(source);

        public void Set(MeshCreationOptions2DScanDivision source)
        {
            StripeOverlap = source.StripeOverlap;
            CriticalTiltAngle = source.CriticalTiltAngle;
            CriticalSpinAngle = source.CriticalSpinAngle;
        }
    }
}
