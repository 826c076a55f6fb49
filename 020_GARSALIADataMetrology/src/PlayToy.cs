/*
 * Base for play steps, adding a display name that is serialized after the base fields.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
	[Blur("PlayToy", 1)]
	public abstract class PlayToy : MetrologyBuildingToy
	{
		public string DisplayName { get; set; }

		protected PlayToy() { }

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);

			s.Write(DisplayName);
		}

		protected PlayToy(BlurSerializer s) : base(s)
		{
			int schema = s.GetSavedSchema<PlayToy>(this);
			// Streams saved at schema 0 carry no name, so it stays null.
			if (schema > 0)
			{
				DisplayName = s.ReadString();
			}
		}
	}
}
