/*
 * Settings for aligning a point cloud to CAD or a mesh. They cover outlier rejection with a
 * tolerance (default 0.15), a repeat count (default 2), a point cap (default 500000), a
 * helper-points-only switch and a surface offset. They serialize after the base settings and are
 * copied through Set. MakeColoredCloud doubles as the Aligned_Cloud output toggle.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
	[Blur("AlignmentCloudtoCADOrMeshSettings", 1)]
	public class AlignmentCloudtoCADOrMeshSettings : AlignmentSettingsBase, ISurfaceOffset
	{
		public bool RejectOutliers { get; set; } = true;

		public double RejectOutliersTolerance { get; set; } = 0.15;

		public int RepeatAlignmentCount { get; set; } = 2;

		public bool MakeColoredCloud { get; set; }

		public int MaxPointCount { get; set; } = 500000;

		public bool OnlyPerformHelperPointsAlignment { get; set; }

		public double SurfaceOffset { get; set; }

		/// <summary>
		/// The write order must match the reading constructor field for field. SurfaceOffset comes
		/// last because only schema 1 data carries it.
		/// </summary>
		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(RejectOutliers);
			s.Write(RejectOutliersTolerance);
			s.Write(RepeatAlignmentCount);
			s.Write(MakeColoredCloud);
			s.Write(MaxPointCount);
			s.Write(OnlyPerformHelperPointsAlignment);
			s.Write(SurfaceOffset); // Added in schema 1
		}

		protected AlignmentCloudtoCADOrMeshSettings(BlurSerializer s) : base(s)
		{
			RejectOutliers = s.ReadBool();
			RejectOutliersTolerance = s.ReadDouble();
			RepeatAlignmentCount = s.ReadInt();
			MakeColoredCloud = s.ReadBool();
			MaxPointCount = s.ReadInt();
			OnlyPerformHelperPointsAlignment = s.ReadBool();

			// Data saved at schema 0 has no offset value, so SurfaceOffset keeps its default of 0.
			if(s.GetSavedSchema<AlignmentCloudtoCADOrMeshSettings>(this) >= 1)
			{
				SurfaceOffset = s.ReadDouble();
			}
		}

		public AlignmentCloudtoCADOrMeshSettings()
		{
		}

		public AlignmentCloudtoCADOrMeshSettings(AlignmentCloudtoCADOrMeshSettings source)
		{
			Set(source);
		}

		/// <summary>
		/// SurfaceOffset is copied here along with the other settings.
		/// </summary>
		public void Set(AlignmentCloudtoCADOrMeshSettings source)
		{
			base.Set(source);
			RejectOutliersTolerance = source.RejectOutliersTolerance;
			RejectOutliers = source.RejectOutliers;
			RepeatAlignmentCount = source.RepeatAlignmentCount;
			MakeColoredCloud = source.MakeColoredCloud;
			MaxPointCount = source.MaxPointCount;
			OnlyPerformHelperPointsAlignment = source.OnlyPerformHelperPointsAlignment;
			SurfaceOffset = source.SurfaceOffset;
		}

		/// <summary>
		/// Aligned_Cloud is always offered here, while other outputs defer to the base settings.
		/// </summary>
		public override bool CanMakeOutput(PrescribedChild chk)
		{
			if(chk == PrescribedChild.Aligned_Cloud)
			{
				return true;
			}

			return base.CanMakeOutput(chk);
		}

		/// <summary>
		/// For Aligned_Cloud, the output toggle reads and writes MakeColoredCloud, as SetMakeOutput
		/// below does too.
		/// </summary>
		public override bool GetMakeOutput(PrescribedChild chk)
		{
			if(chk == PrescribedChild.Aligned_Cloud)
			{
				return MakeColoredCloud;
			}

			return base.GetMakeOutput(chk);
		}

		public override void SetMakeOutput(bool val, PrescribedChild chk)
		{
			if(chk == PrescribedChild.Aligned_Cloud)
			{
				MakeColoredCloud = val;
				return;
			}

			base.SetMakeOutput(val, chk);
		}
	}
}
