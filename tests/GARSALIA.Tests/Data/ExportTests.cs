using GARSALIA.Core;
using GARSALIA.Data.Metrology;

namespace GARSALIA.Tests.Data
{
    /// <summary>
    /// The values the exports write: building points and directions as the program shows them.
    /// </summary>
    public class ExportTests
    {
        [Fact]
        public void PointsAndDirectionsShowInTheWorkingFrameAndDisplayUnits()
        {
            // The working frame stands at (1, 2, 3) inches turned 90 degrees about Z, and lengths
            // show in millimetres: one inch along the frame's X shows as (25.4, 0, 0).
            var bld = new MetrologyBuilding();
            var frame = new NTransform(0, 0, 90);
            frame.SetTranslation(1, 2, 3);
            var working = new FrameToy();
            working.SetFrame(frame);
            bld.Converter.WorkingFrameToy = working;
            bld.Converter.DisplayFormatter.LengthUnits = UnitOfLength.UnitType.Millimeters;

            var point = bld.Converter.ToDisplayCoordinate(frame * new NVector3(1, 0, 0)).Value;
            var direction = bld.Converter.ToDisplayUnitVector(frame.MultiplyRot(new NVector3(0, 1, 0))).Value;

            Assert.True((point - new NVector3(25.4, 0, 0)).Length() < 1e-9);
            Assert.True((direction - new NVector3(0, 1, 0)).Length() < 1e-9);
        }
    }
}
