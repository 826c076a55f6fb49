using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Used to describe tokens to use for the position measurment.
    ///
    /// InputA should give either a NVector3 or a Line.  InputB can be null or give an NVector3 or a Line.
    /// </summary>
    [BlurAttribute("PatternDimensionInputToOutputMapping")]
    public class PatternDimensionInputToOutputMapping : IBlurSerializable
    {
        public readonly Toy InputA;
        public readonly Toy InputB;
        public PatternDimensionInputToOutputMapping(Toy inputA, Toy inputB)
        {
            this.InputA=inputA;
            this.InputB=inputB;
        }

        public void Serialize(BlurSerializer s)
        {
            // Write order must match the order the serializer constructor reads them: InputA
            // first, then InputB.
            s.Write(InputA);
            s.Write(InputB);
        }

        protected PatternDimensionInputToOutputMapping(BlurSerializer s)
        {
            InputA=(Toy)s.ReadObject();
            InputB=(Toy)s.ReadObject();
        }

        public override bool Equals(object other)
        {
            if(other is PatternDimensionInputToOutputMapping otherMapping)
            {
                // Tuple equality compares InputA and InputB pairwise, so two mappings with the
                // same tokens are equal even if they are different instances.
                return (otherMapping.InputA, otherMapping.InputB).Equals((InputA, InputB));
            }
            return false;
        }

        /// <summary>
        /// Kept consistent with Equals so mappings can act as dictionary or set keys.
        /// </summary>
        public override int GetHashCode() => (InputA, InputB).GetHashCode();
    }
}
