using GARSALIA.Core;
using GARSALIA.Data.Metrology.Dimensions;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology {
    [Blur("AngularDimensionToy2", 1)]
    public class AngularDimensionToy : DimensionToy {
        public override string DescriptiveName { get => Strings.Angular_Dimension; }

        public AngularDimensionToy () {
        }

        protected AngularDimensionToy (BlurSerializer s) : base(s) {
            // Schema 0 files stored plain Arc objects. They are wrapped into DimensionArc with
            // default extension lines so loaded objects always hold DimensionArc. Reads must stay
            // in the order Nominal then Actual to match Serialize.
            if (s.GetSavedSchema<AngularDimensionToy>(this) < 1) {
                var nominal = (Arc)s.ReadObject();
                var actual = (Arc)s.ReadObject();
                Nominal = DimensionArc.CreateWithDefaultExtensionLines(nominal);
                Actual = DimensionArc.CreateWithDefaultExtensionLines(actual);
            } else {
                Nominal = (DimensionArc)s.ReadObject();
                Actual = (DimensionArc)s.ReadObject();
            }
        }

        /// <summary>
        /// Always writes the current DimensionArc form, so a file saved here loads through the else
        /// branch of the reading constructor.
        /// </summary>
        public override void Serialize (BlurSerializer s) {
            base.Serialize(s);
            s.Write(Nominal);
            s.Write(Actual);
        }

        public AngularDimensionToy (AngularDimensionToy source) : base(source) {
            // Deep copies keep the clone's arcs independent of the source. A null Nominal or
            // Actual on the source would throw here.
            Nominal = source.Nominal.MakeCopy();
            Actual = source.Actual.MakeCopy();
        }

        public DimensionArc Nominal { get; set; }
        public DimensionArc Actual { get; set; }

        /// <summary>
        /// Returns false with null when there is no parent or the parent's toy is a different type.
        /// </summary>
        public bool IsChildOfAngularDimensionFeatureToy (out AngularDimensionFeatureToy? parentFeature) {
            var parent = GetParent()?.GetToy() as AngularDimensionFeatureToy;
            if (parent != null) {
                parentFeature = parent;
                return true;
            }

            parentFeature = null;
            return false;
        }
    }
}
