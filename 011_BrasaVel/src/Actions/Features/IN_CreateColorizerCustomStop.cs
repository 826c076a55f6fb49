/*
 * Sets custom high and low stop limits on the colorizer of a feature chosen by path.
 * OnGetCommandFromThis resolves Feature to a Construction and looks up its view model. It takes
 * the first colorizer settings view model and writes the limits straight onto that working
 * colorizer's stop settings, returning null rather than a command object. OnSetThisFromCommand
 * works the other way, copying the value of a recorded command back into HighLimit or LowLimit.
 */
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;

namespace BrasaVel.Actions.Features;

[Category("Features")]
[ExposeToScripting(Description = "Create a custom stop for object colorizer.")]
public class IN_CreateColorizerCustomStop : ScriptingCommandWithFacade<LimitStopValueSettingsCommand_ModifyUserSpecifiedValue>
{
	/// <summary>
	/// Defaults of 0.001 and -0.001 double as "not set" markers: OnGetCommandFromThis skips a limit
	/// that still equals its default.
	/// </summary>
	[Data.Input("High limit for custom stop", order: 1, ExcludeFromValidation = true)]
	public double HighLimit { get; set; } = 0.001;
	
	[Data.Input("Low limit for custom stop", order: 2, ExcludeFromValidation = true)]
	public double LowLimit { get; set; } = -0.001;

	public IN_CreateColorizerCustomStop() {}
	/// <summary>
	/// Parameter defaults match the property defaults, so omitting a limit leaves it at its "not
	/// set" value.
	/// </summary>
	public IN_CreateColorizerCustomStop(string featurePath, double highLimit = 0.001, double lowLimit = -0.001)
	{
		Feature = featurePath;
		HighLimit = highLimit;
		LowLimit = lowLimit;
	}
	

	/// <summary>
	/// The feature whose colorizer limits are set.
	/// </summary>
	[Data.ToyInput("Feature to set.", typeof(Construction), order: 0, MappedArgument = "ScriptingSupport.ParentWithColorizationSettings")]
	public string Feature { get; set; }
	
	/// <summary>
	/// A command modifies only one settings object, so at most one of HighLimit or LowLimit is
	/// refreshed here; the other keeps its current value.
	/// </summary>
	protected override void OnSetThisFromCommand(LimitStopValueSettingsCommand_ModifyUserSpecifiedValue cmd)
	{
		base.OnSetThisFromCommand(cmd);
		if (cmd.SettingsToModify is HighLimitStopValueSettings highLimit)
		{
			HighLimit = highLimit.UserSpecifiedValue;
		}
		if (cmd.SettingsToModify is LowLimitStopValueSettings lowLimit)
		{
			LowLimit = lowLimit.UserSpecifiedValue;
		}
	}


	protected override LimitStopValueSettingsCommand_ModifyUserSpecifiedValue OnGetCommandFromThis()
	{
		InputValidator.Parse<Construction>(() => Feature, out var feature);
		var wpZeroVm = CurrentFacade.ViewModelManager.ViewModelForToy(feature);
		// Both limits come from the first colorizer settings view model; First throws if the
		// feature exposes none.
		var highLimit = wpZeroVm.GetAllColorizerSettingsViewModels().First().WorkingColorizer.Settings.DynamicColorizerSettings.StopValueSettings.HighLimitSettings;
		var lowLimit = wpZeroVm.GetAllColorizerSettingsViewModels().First().WorkingColorizer.Settings.DynamicColorizerSettings.StopValueSettings.LowLimitSettings;
		// A limit is written only if it differs from 0.001 within tolerance and the stored
		// behavior is not already Custom; for example, HighLimit 0.5 against a limit already
		// Custom leaves the stored value unchanged.
		if (!HighLimit.IsEqualWithinTolerance(0.001) && highLimit.Behavior != StopLimitValueBehavior.Custom)
		{
			highLimit.UserSpecifiedValue = HighLimit;
			highLimit.Behavior = StopLimitValueBehavior.Custom; 
		}
		// Same rule for the low limit, with -0.001 as the default that is skipped.
		if (!LowLimit.IsEqualWithinTolerance(-0.001) && lowLimit.Behavior != StopLimitValueBehavior.Custom)
		{
			lowLimit.UserSpecifiedValue = LowLimit;
			lowLimit.Behavior = StopLimitValueBehavior.Custom;
		}
		return null;
	}
}
