/*
 * Holds the maximum triangle size, smallest hole diameter and finalize flag for general mesh
 * creation, with BlurSerializer support and copying. Serialize writes MaxTriangleSize, Finalize,
 * SmallestHoleDiameter in that order, and the reading constructor reads them back in the same
 * order, so the two must change together.
 */
using GARSALIA.Core;

namespace GARSALIA.Meshing
{
    [Blur("MeshCreationGeneralSettings")]
    public class MeshCreationGeneralSettings
        : IBlurSerializable
    {
        #region NonBlur Members
        public bool Finalize;
        #endregion NonBlur Members

        public void Serialize(BlurSerializer s)
        {
            s.Write(MaxTriangleSize);
            s.Write(Finalize);
            s.Write(SmallestHoleDiameter);
        }

        public double MaxTriangleSize = .050;
        public double SmallestHoleDiameter = .250;

        protected MeshCreationGeneralSettings(BlurSerializer s)
        {
            MaxTriangleSize = s.ReadDouble();
            Finalize = s.ReadBool();
            SmallestHoleDiameter = s.ReadDouble();
        }
        public MeshCreationGeneralSettings()
        { }

        /// <summary>
        /// Sets all three values directly, replacing the field initializer defaults.
        /// </summary>
        public MeshCreationGeneralSettings(double maxTriangleSize, double smallestHoleDiameter, bool finalize)
        {
            MaxTriangleSize = maxTriangleSize;
            SmallestHoleDiameter = smallestHoleDiameter;
            Finalize = finalize;
        }

        public MeshCreationGeneralSettings(MeshCreationGeneralSettings src)
            => Set(src);

        /// <summary>
        /// Copies all three values from src; the copy constructor relies on it, and a null src
        /// throws NullReferenceException.
        /// </summary>
        public void Set(MeshCreationGeneralSettings src)
        {
            MaxTriangleSize = src.MaxTriangleSize;
            SmallestHoleDiameter = src.SmallestHoleDiameter;
            Finalize = src.Finalize;
        }
    }
}
