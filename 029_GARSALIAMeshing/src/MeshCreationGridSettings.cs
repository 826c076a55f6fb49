/*
 * Holds grid meshing settings and the rule for judging what rework a change to them needs.
 * Serialize and the reading constructor keep the order AutoGridSize, Finalize, GridSize,
 * SmoothStripes. SettingsCompare checks this instance against another and reports the first kind
 * of rework that applies.
 */
using GARSALIA.Core;

namespace GARSALIA.Meshing
{
    [Blur("MeshCreationGridSettings")]
    public class MeshCreationGridSettings
        : IBlurSerializable
    {
        public enum CompareOutcomes{ needsStripeFiltering, needsMiniGrids, needsFinalize, unknown};

        #region NonBlur Members
        public bool Finalize;
        #endregion NonBlur Members

        public void Serialize(BlurSerializer s)
        {
            s.Write(AutoGridSize);
            s.Write(Finalize);
            s.Write(GridSize);
            s.Write(SmoothStripes);
        }

        public bool AutoGridSize = true;
        public double GridSize = 0.020;
        public bool SmoothStripes = true;

        protected MeshCreationGridSettings(BlurSerializer s)
        {
            AutoGridSize = s.ReadBool();
            Finalize = s.ReadBool();
            GridSize = s.ReadDouble();
            SmoothStripes = s.ReadBool();
        }
        public MeshCreationGridSettings()
        { }

        public MeshCreationGridSettings(double gridSize, bool autoGridSize, bool smoothStripes, bool finalize)
        {
            AutoGridSize = autoGridSize;
            GridSize = gridSize;
            SmoothStripes = smoothStripes;
            Finalize = finalize;
        }

        public MeshCreationGridSettings(MeshCreationGridSettings src)
            => Set(src);

        public void Set(MeshCreationGridSettings src)
        {
            AutoGridSize = src.AutoGridSize;
            GridSize = src.GridSize;
            SmoothStripes = src.SmoothStripes;
            Finalize = src.Finalize;
        }

        /// <summary>
        /// Checks in a fixed priority, so a SmoothStripes change wins even if GridSize also
        /// changed. A Finalize difference counts only when other turns it on: this false and other
        /// true gives needsFinalize, and the reverse gives unknown. AutoGridSize is not compared,
        /// so identical settings and a change in AutoGridSize alone both give unknown.
        /// </summary>
        public CompareOutcomes SettingsCompare(MeshCreationGridSettings other)
        {
            if(SmoothStripes != other.SmoothStripes)
                return (CompareOutcomes.needsStripeFiltering);
            if(GridSize != other.GridSize)
                return (CompareOutcomes.needsMiniGrids);
            if(Finalize != other.Finalize && other.Finalize) //change to finalize after construction
                return (CompareOutcomes.needsFinalize);
            return (CompareOutcomes.unknown);
        }
    }
}
