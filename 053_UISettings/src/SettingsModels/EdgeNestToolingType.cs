/*
 * Edge nest tooling type: radial offset fixed at zero, only the planar offset set.
 */
using GARSALIA.Core;
using UI.Localization;

namespace UI.Settings.SettingsModels
{
    /// <summary>
    /// Schema 0, so this type adds nothing of its own to the serialized data.
    /// </summary>
    [Blur(nameof(EdgeNestToolingType), 0)]
    public class EdgeNestToolingType : ToolingType
    {
        #region Serialization

        protected EdgeNestToolingType(BlurSerializer s)
            : base(s)
        {}

        #endregion

        /// <summary>
        /// Radial offset is always passed to the base as 0. Only the planar offset comes from the
        /// caller.
        /// </summary>
        public EdgeNestToolingType(double planarOffset)
            : base(0, planarOffset)
        {}
        public EdgeNestToolingType(EdgeNestToolingType other)
            : base(other)
        {}

        /// <summary>
        /// Reports no effect on radial offset, matching the zero radial passed to the base.
        /// </summary>
        public override bool AffectsRadialOffset
            => false;

        public override string Name
            => PropertyStrings.Edge_Nest;
        public override string ToolingIconResName
            => "EdgeNestIcon";
        public override string AddToolingIconResName
            => "SMRwithEdgeNestAndDimension";
    }
}
