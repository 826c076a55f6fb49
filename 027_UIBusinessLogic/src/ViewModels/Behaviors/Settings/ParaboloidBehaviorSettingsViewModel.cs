/*
 * Exposes the paraboloid construction's radial fit settings as one drillable entry in the fit
 * settings group.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;

using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Mapping;
using GARSALIA.Fitting.Geometry;

using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings
{
	[Blur("ParaboloidBehaviorSettingsViewModel")]
	public class ParaboloidBehaviorSettingsViewModel : GeometryBehaviorSettingsViewModel<ParaboloidBehavior>
	{
		#region Serialization

		protected ParaboloidBehaviorSettingsViewModel(BlurSerializer s) : base(s)
		{
		}

		#endregion Serialization

		public ParaboloidBehaviorSettingsViewModel(IFacade facade, Construction toy, ParaboloidBehavior beh) : base(facade, toy, beh)
		{
		}

		private RadialSettingsBindable _radialSettings;

		[Drillable(Group.Geomfit_Settings)]
		public RadialSettingsBindable RadialSettings
		{
			get
			{
				// Built once; it receives a getter rather than the Radial object, and each call of
				// that getter re-reads Behavior.ParaboloidBehaviorSettings.Radial.
				return _radialSettings ?? (_radialSettings = new RadialSettingsBindable(_facade, Toy, () => Behavior.ParaboloidBehaviorSettings.Radial));
			}
		}
	}
}
