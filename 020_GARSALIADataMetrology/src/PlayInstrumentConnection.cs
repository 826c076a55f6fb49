/*
 * Declares a serializable PlayToyWithData over Instrument data; the protected constructor
 * deserializes entirely through the base.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
	[BlurAttribute ("PlayInstrumentConnection", 0)]
	public class PlayInstrumentConnection : PlayToyWithData<Instrument>
	{

		//RULENOTE: Must have default constructor for XMLSerialization
		public PlayInstrumentConnection () { }

		protected PlayInstrumentConnection (BlurSerializer s) : base (s) { }
	}
}
