/*
 * Holds the symbol character for each single-row check and uses reflection to build one
 * name-to-glyph table for the string formatting helpers. Every public static field typed GdtGlyph
 * is one check. GetAllGlyphs collects those fields from this class and from GdtCompositeGlyph and
 * keys each by its field name, so a caller can find a glyph from a check type's name. The table is
 * filled once, when the static initializers run, and it reads the check fields' values, so the
 * order of those initializers matters.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;

namespace UI.BusinessLogic.Helpers {
    public class GdtGlyph {
        public const char Diameter = 'Ø';
        public const char SphericalDiameter = 'Û';
        protected const char LineProfile = '¹';
        private const char Flatness = '¸';
        private const char Circularity = '´';
        private const char Cylindricity = '³';
        private const char Angularity = '²';
        private const char CircularRunout = '½';
        protected const char SurfaceProfile = 'º';
        protected const char TruePosition = '¿';
        private const char Symmetry = '»';
        private const char Concentricity = 'µ';
        private const char Parallelism = '·';
        private const char Perpendicularity = '¼';
        private const char Radius = 'Ù';
        private const char Straightness = '¶';
        private const char TotalRunout = '¾';
        private const char Length = '¬';
        public const char ProjectedZone = 'Î';

        /// <summary>
        /// The single character drawn for the check; a composite check uses the same symbol as its
        /// matching single-row check.
        /// </summary>
        public char MainGlyph { get; init; }

        /// <summary>
        /// GdtGlyph fields are added before GdtCompositeGlyph fields; AddRange from GARSALIA.Core
        /// decides what happens on a duplicate field name, so the two classes should keep distinct
        /// names.
        /// </summary>
        private static Dictionary<string, GdtGlyph> GetAllGlyphs() {
            var dict = new Dictionary<string, GdtGlyph>();
            dict.AddRange(GetGlyphs<GdtGlyph>());
            dict.AddRange(GetGlyphs<GdtCompositeGlyph>());

            return dict;
        }

        /// <summary>
        /// Without FlattenHierarchy, reflection returns only the public static fields declared on
        /// TGdtGlyph itself, so each call sees just that class's checks; the char constants come
        /// back too but fail the filter.
        /// </summary>
        private static Dictionary<string, TGdtGlyph> GetGlyphs<TGdtGlyph>() where TGdtGlyph : GdtGlyph => typeof(TGdtGlyph)
            .GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
            .Where(IsGdtGlyphType<TGdtGlyph>).ToDictionary(
                field => field.Name,
                field => (TGdtGlyph) field.GetValue(null));

        /// <summary>
        /// Keeps a field only when its declared type is TGdtGlyph or a base of it, so neither the
        /// Glyphs dictionary nor the char constants enter the table.
        /// </summary>
        private static bool IsGdtGlyphType<TGdtGlyph>(System.Reflection.FieldInfo fInfo) where TGdtGlyph : GdtGlyph
            => fInfo.FieldType.IsAssignableFrom(typeof(TGdtGlyph));

        /// <summary>
        /// Each field name is its key in Glyphs, and the helper looks a check up by its type's
        /// name, so renaming a field makes that lookup fail with a missing key.
        /// </summary>
        public static GdtGlyph GDTCheckAngularityToy = new GdtGlyph {MainGlyph = Angularity};
        public static GdtGlyph GDTCheckCircularityToy = new GdtGlyph {MainGlyph = Circularity};
        public static GdtGlyph GDTCheckCircularRunoutToy = new GdtGlyph {MainGlyph = CircularRunout};
        public static GdtGlyph GDTCheckConcentricityToy = new GdtGlyph {MainGlyph = Concentricity};
        public static GdtGlyph GDTCheckCylindricityToy = new GdtGlyph {MainGlyph = Cylindricity};
        public static GdtGlyph GDTCheckDiameterToy = new GdtGlyph {MainGlyph = Diameter};
        public static GdtGlyph GDTCheckFlatnessToy = new GdtGlyph {MainGlyph = Flatness};
        public static GdtGlyph GDTCheckLineProfileToy = new GdtGlyph {MainGlyph = LineProfile};
        public static GdtGlyph GDTCheckParallelismToy = new GdtGlyph {MainGlyph = Parallelism};
        public static GdtGlyph GDTCheckPerpendicularityToy = new GdtGlyph {MainGlyph = Perpendicularity};
        public static GdtGlyph GDTCheckRadiusToy = new GdtGlyph {MainGlyph = Radius};
        public static GdtGlyph GDTCheckStraightnessToy = new GdtGlyph {MainGlyph = Straightness};
        public static GdtGlyph GDTCheckSurfaceProfileToy = new GdtGlyph {MainGlyph = SurfaceProfile};
        public static GdtGlyph GDTCheckTotalRunoutToy = new GdtGlyph {MainGlyph = TotalRunout};
        public static GdtGlyph GDTCheckTruePositionToy = new GdtGlyph {MainGlyph = TruePosition};
        public static GdtGlyph GDTCheckSymmetryToy = new GdtGlyph {MainGlyph = Symmetry};
        public static GdtGlyph GDTCheckWidthToy = new GdtGlyph {MainGlyph = Length};

        /// <summary>
        /// Static initializers run in declaration order, so this must stay after the check fields;
        /// placed above them, GetValue would read them while they are still null.
        /// </summary>
        public static readonly Dictionary<string, GdtGlyph> Glyphs = GetAllGlyphs();
    }
}
