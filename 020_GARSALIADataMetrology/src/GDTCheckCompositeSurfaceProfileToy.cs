/*
 * Composite surface profile check that extends the composite check with two optional values, an
 * outer tolerance and its lower-tier counterpart. Both are written after the composite fields and
 * read back in the same order. Set copies them and ToString appends them; unlike the line profile
 * variant, this check carries no cross-section criteria.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.GDT;

namespace GARSALIA.Data.Metrology
{
    [Blur("GDTCheckCompositeSurfaceProfileToy", 0)]
    public class GDTCheckCompositeSurfaceProfileToy : GDTCheckCompositeToy, IUnequallyDisposedComposite
    {
        public override string DescriptiveName => Strings.Composite_Surface_Profile;

        public double? OuterTolerance { get; set; }

        public double? OuterToleranceLowerTier { get; set; }

        /////////////////////////////////////////
        // IO
        /////////////////////////////////////////
        #region IO

        public override void Serialize(BlurSerializer s)
        {
            // The reading constructor reads OuterTolerance then OuterToleranceLowerTier after
            // base(s), so this order must not change.
            base.Serialize(s);
            s.Write(OuterTolerance);
            s.Write(OuterToleranceLowerTier);
        }

        protected GDTCheckCompositeSurfaceProfileToy(BlurSerializer s) : base(s)
        {
            OuterTolerance = s.ReadNullable<double>();
            OuterToleranceLowerTier = s.ReadNullable<double>();
        }

        #endregion

        /////////////////////////////////////////
        /// CODE
        ////////////////////////////////////////
        #region code

        public GDTCheckCompositeSurfaceProfileToy()
        {
        }

        public GDTCheckCompositeSurfaceProfileToy(GDTCheckCompositeSurfaceProfileToy source)
        {
            Set(source);
        }

        public override void Set(GDTCheckToy source)
        {
            base.Set(source);
            // Non-matching or null sources clear both values to null, while the composite fields
            // are handled by base.Set first.
            GDTCheckCompositeSurfaceProfileToy gdtCheckCompositeSurfaceProfileToy = source as GDTCheckCompositeSurfaceProfileToy;
            OuterTolerance = gdtCheckCompositeSurfaceProfileToy?.OuterTolerance ?? null;
            OuterToleranceLowerTier = gdtCheckCompositeSurfaceProfileToy?.OuterToleranceLowerTier ?? null;
        }

        public override string ToString()
        {
            // Unset values print as the word null.
            return base.ToString() +
                $", OuterTolerance: {OuterTolerance?.ToString() ?? "null"}" +
                $", OuterToleranceLowerTier: {OuterToleranceLowerTier?.ToString() ?? "null"}";
        }

        #endregion
    }
}
