using BrasaVel.Data.Base;
using UI.BusinessLogic.Factory.DoubleDisplay;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace BrasaVel.Data
{
	/// <summary>
	/// Converts criteria values by the kind of double display factory behind a criteria factory.
	/// Length and angle factories get the matching unit conversion. A null criteria factory, any
	/// other factory type or a null value yields null. A further helper reads a display value's
	/// building value after refreshing it.
	/// </summary>
	public static class ScriptingCriteriaExtensionMethods
	{
		public static double? GetNullableRawDisplayValue(this IDoubleDisplayValue doubleDisplayValue)
		{
			// The building value is read after the refresh.
			IEditDoubleDataValue<double, double?> editData = doubleDisplayValue.CreateRefreshableAndRefresh();
			// Reading BuildingValue only after CreateRefreshableAndRefresh means the value
			// reflects the refresh rather than a stale cached one.
			return editData.BuildingValue;
		}

		public static double? GetCriteriaFactoryDoubleForType(this IN_Data data, ICriteriaDisplaySingleFactory displaySingleFactory, double? dispVal)
		{
			if (displaySingleFactory == null)
			{
				return null;
			}
			// Type patterns never match null, so a null DoubleDisplayFactory falls to the default
			// case and returns null.
			switch (displaySingleFactory.DoubleDisplayFactory)
			{
				case LengthDisplayFactory:
					if (!dispVal.HasValue) return null;
					// Despite its name, dispVal is treated here as a building value and the result
					// is in display units.
					return data.ConvertFromBuildingToDisplayLength(dispVal.Value);
				case AngleDisplayFactory:
					if (!dispVal.HasValue) return null;
					return data.ConvertFromBuildingToDisplayAngle(dispVal.Value);
				default:
					return null;
			}
		}

		public static double? GetBuildingValueFromCriteriaFactoryDoubleForType(this IN_Data data, ICriteriaDisplaySingleFactory displaySingleFactory, double? dispVal)
		{
			if (displaySingleFactory == null)
			{
				return null;
			}
			switch (displaySingleFactory.DoubleDisplayFactory)
			{
				case LengthDisplayFactory:
					if (!dispVal.HasValue) return null;
					// This is the reverse of the method above: dispVal is taken as a display value
					// and returned in building units.
					return data.ConvertToBuildingLength(dispVal.Value);
				case AngleDisplayFactory:
					if (!dispVal.HasValue) return null;
					return data.ConvertToBuildingAngle(dispVal.Value);
				default:
					return null;
			}
		}
	}
}
