/*
 * Flat nest tooling type: no radial offset, only a planar offset.
 */
using GARSALIA.Core;
using UI.Localization;

namespace UI.Settings.SettingsModels
{
    /// <summary>
    /// Schema 0, so serialization relies entirely on the base ToolingType fields.
    /// </summary>
    [Blur(nameof(FlatNestToolingType), 0)]
    public class FlatNestToolingType : ToolingType
    {
        #region Serialization

        protected FlatNestToolingType(BlurSerializer s)
            : base(s)
        { }

        #endregion

        /// <summary>
        /// The base always receives 0 for the radial offset. The caller's value sets the planar
        /// offset.
        /// </summary>
        public FlatNestToolingType(double planarOffset)
            : base(0, planarOffset)
        { }
        public FlatNestToolingType(FlatNestToolingType other)
            : base(other)
        { }

        /// <summary>
        /// A flat nest never moves the radial offset, which stays at the 0 set by the constructor.
        /// </summary>
        public override bool AffectsRadialOffset
            => false;

        public override string Name
            => PropertyStrings.Flat_Nest;
        public override string ToolingIconResName
            => "FlatNestIcon";
        public override string AddToolingIconResName
            => "SMRwithFlatNestAndDimension";
    }
}
