/*
 * Declares another serializable PlayToyWithData over Alignment data, under its own Blur name, with
 * parameterless and deserializing constructors.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
    [BlurAttribute ("PlayIterateRpsPoints", 0)]
    public class PlayIterateRpsPoints : PlayToyWithData<Alignment> {

        //NOTE: Must have default constructor for XMLSerialization
        public PlayIterateRpsPoints () { }

        protected PlayIterateRpsPoints (BlurSerializer s) : base (s) { }
    }
}
