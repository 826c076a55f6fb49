using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Stores a pair of toys that are to be best fit to each other.
    /// </summary>
    [Blur("BestFitPairs")]
    public class BestFitPairs : IBlurSerializable
    {
        public Toy nominalToy;
        public Toy actualToy;

        public BestFitPairs() { }


        #region Serialization

        public void Serialize(BlurSerializer s)
        {
            // Fields are written in this order and the reading constructor reads them back in the
            // same order, so any reordering here must be mirrored there.
            s.Write(nominalToy);
            s.Write(actualToy);
        }

        protected BestFitPairs(BlurSerializer s)
        {
            nominalToy = (Toy)s.ReadObject();
            actualToy = (Toy)s.ReadObject();
        }

        #endregion
    }
}
