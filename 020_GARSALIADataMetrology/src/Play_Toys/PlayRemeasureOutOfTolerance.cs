/*
 * A PlayToy carrying MaxRetries, default 1, which is saved as an int after the base state and read
 * back in that order.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayRemeasureOutOfTolerance")]
	public class PlayRemeasureOutOfTolerance : PlayToy
	{
		public int MaxRetries { get; set; } = 1;

		public PlayRemeasureOutOfTolerance()
		{
		}

		protected PlayRemeasureOutOfTolerance(BlurSerializer s) : base(s)
		{
			MaxRetries = s.ReadInt();
		}

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);

			s.Write(MaxRetries);
		}
	}
}
