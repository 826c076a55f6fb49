/*
 * Settings for cloud-to-cloud alignment: an outlier rejection tolerance (default 0.05) and an
 * optional list of guide points. Both are written after the base settings in the order the reading
 * constructor reads them back.
 */
using System.Collections.Generic;
using GARSALIA.CADAlignment;
using GARSALIA.Core;
using GARSALIA.Fitting;

namespace GARSALIA.Data.Metrology
{
	[Blur("AlignmentCloudToCloudSettings", 0)]
	public class AlignmentCloudToCloudSettings : AlignmentSettingsBase
	{
		public double OutlierRejectionTolerance { get; set; }= 0.05;

		public List<BestFitPoint> GuidePoints { get; set; }

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(OutlierRejectionTolerance);
			s.WriteObjects(GuidePoints);
		}

		protected AlignmentCloudToCloudSettings(BlurSerializer s) : base(s)
		{
			OutlierRejectionTolerance = s.ReadDouble();
			GuidePoints = s.ReadObjectList<BestFitPoint>();
		}

		public AlignmentCloudToCloudSettings()
		{
		}

		/// <summary>
		/// Only the base settings come from the quick-align source, so OutlierRejectionTolerance
		/// stays 0.05 and GuidePoints stays null.
		/// </summary>
		public AlignmentCloudToCloudSettings(AlignmentQuickAlignSettings source)
		{
			base.Set(source);
		}

		void Set(AlignmentCloudToCloudSettings source)
		{
			base.Set(source);
			OutlierRejectionTolerance = source.OutlierRejectionTolerance;
			// The same list object is assigned, so changes to it show up in both settings objects.
			GuidePoints = source.GuidePoints;
		}
	}
}
