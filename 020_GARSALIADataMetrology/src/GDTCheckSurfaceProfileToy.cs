/*
 * Holds a surface profile check: the basic tolerance data of its base class plus an optional outer
 * tolerance, which is written after the base data and read back in that order.
 */
using GARSALIA.Core;
using GARSALIA.GDT;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
	[Blur("GDTCheckSurfaceProfileToy")]
	public class GDTCheckSurfaceProfileToy : GDTCheckBasicTolToy, IUnequallyDisposed
	{
		public override string DescriptiveName => Strings.Surface_Profile;

		public double? OuterTolerance { get; set; }

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(OuterTolerance);
		}

		protected GDTCheckSurfaceProfileToy(BlurSerializer s) : base(s)
		{
			OuterTolerance = s.ReadNullable<double>();
		}

		public GDTCheckSurfaceProfileToy() { }

		public GDTCheckSurfaceProfileToy(GDTCheckSurfaceProfileToy source)
		{
			Set(source);
		}

		public override void Set(GDTCheckToy source)
		{
			base.Set(source);

			// When the source is another check type, the outer tolerance becomes null.
			var sp = source as GDTCheckSurfaceProfileToy;
			OuterTolerance = sp?.OuterTolerance;
		}

		public override string ToString()
		{
			return base.ToString() +
				", OuterTolerance: " + (OuterTolerance?.ToString() ?? "null");
		}
	}
}
