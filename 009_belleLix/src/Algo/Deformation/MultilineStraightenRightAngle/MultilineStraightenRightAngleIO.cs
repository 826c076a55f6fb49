/*
 * Holds what right-angle straightening uses. Input has no fields, so all data goes through InOut's
 * single multiline.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Deformation.MultilineStraightenRightAngle
{
    public class Input
    {
    }
    public class InOut
    {
        public valradex.Data.Line.IMMultiline MultilineToStaighten;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
