/*
 * A play step whose data is any building toy. That toy is exposed as a measurement target only
 * when it implements IMeasurementTarget, and the step's display name and duplicability follow the
 * data.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
	[Blur("PlayMeasurementTarget")]
	public class PlayMeasurementTarget : PlayToyWithData<MetrologyBuildingToy>
	{
		public PlayMeasurementTarget() { }
		protected PlayMeasurementTarget(BlurSerializer s) : base(s) { }

		public IMeasurementTarget GetMeasurementTarget()
		{
			return GetData() as IMeasurementTarget;
		}

		public override void SetData(MetrologyBuildingToy toy)
		{
			base.SetData(toy);
			// A null toy removes the data and falls back to the placeholder name.
			DisplayName = toy?.Name ?? Strings.Set_Measurement_Target;
		}

		public override bool CanBeDuplicatedAsChild
		{
			get
			{
				// Without data it can't be duplicated.
				return GetData()?.CanBeDuplicatedAsChild ?? false;
			}
		}
	}
}
