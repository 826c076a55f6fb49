/*
 * Scripting wrapper over one stop-limit setting. Reads come straight from Settings. Each write
 * builds a command from the current facade, the settings object, the new value and the shared
 * scripting support, then runs it through RunSync rather than changing Settings directly. The
 * behavior text is checked against the high-limit or the low-limit localized table, chosen by the
 * runtime type of Settings. Lengths pass through ConvertToBuildingLength on the way in and are
 * divided by it on the way out.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.Commands;
using GARSALIA.Core;

namespace BrasaVel.Data
{
	public class IN_ColorizerLimitSettings : IN_Data
	{
		private readonly ModifyLimitStopSettings_ScriptingSupport _scriptingSupport;
		private IStopLimitValueSetting Settings { get; }

		public IN_ColorizerLimitSettings(IStopLimitValueSetting settings, ModifyLimitStopSettings_ScriptingSupport scriptingSupport)
		{
			_scriptingSupport = scriptingSupport;
			Settings = settings;
		}

		/// <summary>
		/// Reads and writes both use the localized display strings, falling back to the enum's
		/// ToString when no localized string matches the current behavior.
		/// </summary>
		[Parameter("Limit Evaluation Behavior: 'Max Error', '+3 Sigma', '% Tol Range Above Tol', or 'Custom' for High Limit values; 'Min Error', '-3 Sigma', '% Tol Range Below Tol' or 'Custom' for Low Limit values.")]
		public string LimitEvaluationBehavior
		{
			get => GetBehaviorString();
			set
			{
				// hit records whether any table entry matched. An unmatched string throws, and so
				// does any value when Settings is neither a high-limit nor a low-limit type.
				var hit = false;
				if (Settings is HighLimitStopValueSettings)
				{
					foreach (var val in StopLimitValueBehaviorLocalizedKeyProvider._getHighLimitStrings)
					{
						// The comparison is exact and case-sensitive, against the localized text
						// computed as the loop reaches each entry.
						if (value == val.Value())
						{
							SetBehavior(val.Key);
							hit = true;
							break;
						}
					}
				}

				if (Settings is LowLimitStopValueSettings)
				{
					foreach (var val in StopLimitValueBehaviorLocalizedKeyProvider._getLowLimitStrings)
					{
						if (value == val.Value())
						{
							SetBehavior(val.Key);
							hit = true;
							break;
						}
					}
				}

				if (!hit)
					throw new ScriptCommandException("Argument \"LimitEvaluationBehavior\" has an invalid value for specified type.");
			}
		}

		private string GetBehaviorString()
		{
			if (Settings is HighLimitStopValueSettings)
				foreach (var val in StopLimitValueBehaviorLocalizedKeyProvider._getHighLimitStrings)
					if (val.Key.Equals(Settings.Behavior))
						return val.Value();

			if (Settings is LowLimitStopValueSettings)
				foreach (var val in StopLimitValueBehaviorLocalizedKeyProvider._getLowLimitStrings)
					if (val.Key.Equals(Settings.Behavior))
						return val.Value();

			// A behavior with no entry in the matching table, or settings of neither type, reads
			// as the enum's own name.
			return Settings.Behavior.ToString();
		}

		private void SetBehavior(StopLimitValueBehavior behavior)
		{
			var cmd = new LimitStopValueSettingsCommand_ModifyBehavior(CurrentFacade, Settings, behavior, _scriptingSupport);
			RunSync(cmd);
		}

		[Parameter("Percent Of Tolerance")]
		public double PercentOfTolerance
		{
			get => Settings.PercentOfTolerance;
			set => SetPercentOfTolerance(value);
		}

		private void SetPercentOfTolerance(double newValue)
		{
			// The percentage is passed as given, with no length conversion.
			var cmd = new LimitStopValueSettingsCommand_ModifyPercentValue(CurrentFacade, Settings, newValue, _scriptingSupport);
			RunSync(cmd);
		}

		[Parameter("User Specified Value")]
		public double UserSpecifiedValue
		{
			// Dividing by the converted value of 1.0 undoes the setter's scaling: if one script
			// unit converts to 1000, a stored 2500 reads as 2.5.
			get => Settings.UserSpecifiedValue / ConvertToBuildingLength(1.0);
			set => SetUserSpecifiedValue(value);
		}

		private void SetUserSpecifiedValue(double newValue)
		{
			// The value is converted before the command is built, so Settings stores it in the
			// converted scale.
			var valueToUse = ConvertToBuildingLength(newValue);
			var cmd = new LimitStopValueSettingsCommand_ModifyUserSpecifiedValue(CurrentFacade, Settings, valueToUse, _scriptingSupport);
			RunSync(cmd);
		}
	}
}
