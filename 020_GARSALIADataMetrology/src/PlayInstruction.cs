using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
	[BlurAttribute ("PlayInstruction", 0)]
	public class PlayInstruction : PlayToy
	{

		//RULENOTE: Must have default constructor for XMLSerialization
		public PlayInstruction () { }

		/// <summary>
		/// Reading constructor for saved files.
		/// </summary>
		protected PlayInstruction (BlurSerializer s) : base (s) { }

	}
}
