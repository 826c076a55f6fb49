namespace UI.BusinessLogic.Helpers {
    /// <summary>
    /// A composite check stacks a second frame row under the main symbol; UpperGlyph and LowerGlyph
    /// are the font characters for those two rows, while MainGlyph is the constant of the matching
    /// single-row check so both stay in step. Reading the constants, not the GdtGlyph fields, keeps
    /// this class's initializer from starting GdtGlyph's, which reads these fields for Glyphs.
    /// </summary>
    public class GdtCompositeGlyph : GdtGlyph {
        private const char CompositeBlankSymbol = (char) 249; // ù
        private const char CompositeTruePositionTop = (char) 241; // ñ
        private const char CompositeTruePositionBottom = (char) 242; // ò
        private const char CompositeSurfaceProfileTop = (char) 243; // ó
        private const char CompositeSurfaceProfileBottom = (char) 244; // ô

        public char UpperGlyph { get; init; }

        public char LowerGlyph { get; init; }

        public static readonly GdtCompositeGlyph
            GDTCheckCompositeSurfaceProfileToy = new GdtCompositeGlyph {
                LowerGlyph = CompositeSurfaceProfileBottom,
                UpperGlyph = CompositeSurfaceProfileTop,
                MainGlyph = SurfaceProfile
            };

        public static readonly GdtCompositeGlyph
            GDTCheckCompositeTruePositionToy = new GdtCompositeGlyph {
                LowerGlyph = CompositeTruePositionBottom,
                UpperGlyph = CompositeTruePositionTop,
                MainGlyph = TruePosition
            };

        /// <summary>
        /// Line profile has no dedicated top character, so the plain line-profile glyph is reused
        /// on top and the bottom row is left blank.
        /// </summary>
        public static readonly GdtCompositeGlyph
            GDTCheckCompositeLineProfileToy = new GdtCompositeGlyph {
                LowerGlyph = CompositeBlankSymbol,
                UpperGlyph = LineProfile,
                MainGlyph = LineProfile
            };
    }
}
