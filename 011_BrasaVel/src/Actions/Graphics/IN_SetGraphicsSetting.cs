using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using BrasaVel.Actions.Base;
using System.ComponentModel;
using BrasaVel.Data;
namespace BrasaVel.Actions.Graphics
{
	/// <summary>
	///     Set a desired graphics setting
	/// </summary>
	[Category("Graphics")]
	[ExposeToScripting(Description = "Set a project graphic setting.  No Undo available after setting value.")]
	public class IN_SetGraphicsSetting : ScriptingCommand
	{
		/// <summary>
		///     Default Ctor
		/// </summary>
		public IN_SetGraphicsSetting()
		{
		}

		/// <summary>
		///     Ctor with args so that proprty editor works
		/// </summary>
		public IN_SetGraphicsSetting(string settingName, object newValue)
		{
			Setting = settingName;
			NewValue = newValue;
		}

		/// <summary>
		///     Application setting name
		/// </summary>
//This input also used so that property editor can set text
		[Input("Application Setting name", 0)]
		public string Setting { get; set; }

		/// <summary>
		///     New setting value
		/// </summary>
		[Input("New Application Setting value", 1, FilterArgIndex = 0)]
		public object NewValue { get; set; }


		/// <summary>
		/// Collection of valed property names
		/// </summary>
		public static Dictionary<string, object>? Settings;


		/// <summary>
		/// Main member where module is doing work
		/// </summary>
		protected override async Task RunTask()
		{
			// Both arguments are required. A null value would fail the enum parse below and would
			// also be passed unchecked to SetValue.
			if (string.IsNullOrWhiteSpace(Setting) || NewValue == null)
			{
				throw new ScriptCommandException("All arguments are required.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
			}

			// Settings is static and filled on first use, so it is shared by all instances and by
			// the autocomplete helpers. Its entries are bound to the facade that first loaded
			// them.
			if (Settings == null)
			{
				LoadEditableSettings(CurrentFacade);
			}

			// Lookup is by the friendly display name (e.g. "Display Mode"), not by the underlying
			// property name (e.g. "DisplayMode").
			if(!Settings.TryGetValue(Setting, out var setting))
			{
				throw new ScriptCommandException($"Setting \"{Setting}\" is invalid.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
			}

			// The cast is valid because every entry in Settings comes from GetProperty, which
			// returns IPropFieldEx.
			var setting2 = (IPropFieldEx)setting;
			if(setting2 is PropertyInfoEx xpropInfo)
			{
				// Script values for enum settings arrive as text, so they are converted to the
				// enum type before assignment. Any other type is passed through as given.
				if(xpropInfo.Value.PropertyType.IsEnum)
				{
					try
					{
						// A non-string NewValue throws on this cast. The catch below turns it into
						// the same invalid-value failure as an unknown name.
						NewValue = Enum.Parse(xpropInfo.Value.PropertyType, (string)NewValue);
					}
					catch
					{
						throw new ScriptCommandException($"New value \"{NewValue}\" is invalid for graphics setting \"{Setting}\"", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
					}
				}
			}

			//else, hope passed in value (NewProp) is of right type
			var grphVm = CurrentFacade.MainGraphicsViewModel.GraphicsPaneViewModel;
			setting2.SetValue(Setting == "Camera State" ? grphVm.GraphicSettings : grphVm, NewValue, true);
			// The pane reads its graphic settings' camera only when created, so a set camera is applied to it here.
			if (Setting == "Camera State")
			{
				grphVm.GraphicsPane.SetCameraState(grphVm.GraphicSettings.CameraState);
			}
		}

		/// <summary>
		/// Autocomplete helper class to dig up properties and their value, if applicable
		/// </summary>
		/// <param name="facade"></param>
		/// <param name="propertyName"></param>
		/// <returns></returns>
		[AutoComplete]
		public static AutoCompleteItems? Helper(IFacade facade, string propertyName)
		{
			// This only suggests setting names. Value suggestions depend on the chosen name and
			// are supplied by the filtered overload.
			if (propertyName == "Setting")
			{
				if (Settings == null)
				{
					LoadEditableSettings(facade);
				}

				var itms = new AutoCompleteItem(typeof(string));
				itms.AddRange(Settings.Keys.Select(d => new ValueDetail() { Value = d, Description = d }));
				return new AutoCompleteItems { itms };
			}
			return null;
		}

		/// <summary>
		/// Autocomplete helper class to dig up properties and their value, if applicable
		/// </summary>
		/// <param name="facade"></param>
		/// <param name="propertyName"></param>
		/// <param name="filterValue"></param>
		/// <returns></returns>
		[AutoCompleteFiltered]
		public static AutoCompleteItems? Helper(IFacade facade, string propertyName, object filterValue)
		{
			//NOTE: Will always be looking for NewValue if this gets called.
			//  Filter should always be matching on Setting, which is arg[0]

			if (Settings == null)
			{
				// The filtered helper can be called before the unfiltered one, so it must load
				// Settings itself.
				LoadEditableSettings(facade);
			}

			if (propertyName == "NewValue")
			{
				// filterValue holds the Setting argument (arg 0, per FilterArgIndex), so it is
				// expected to be one of the display names.
				var name = (string)filterValue;
				if (Settings.TryGetValue(name, out var value))
				{
					if(value is PropertyInfoEx xpropInfo)
					{
						if (xpropInfo.Value.PropertyType.IsEnum)
						{
							var xitems = new AutoCompleteItem(typeof(string));
							var names = Enum.GetNames(xpropInfo.Value.PropertyType);
							// Enum names are sorted for display. RunTask parses them back with
							// Enum.Parse, so they must stay the raw member names.
							xitems.AddRange(names.OrderBy(d => d).Select(d => new ValueDetail() { Value = d, Description = d }));
							return new AutoCompleteItems { xitems };
						}
						
						// BoolValue settings get the same true/false choices as plain bool. Other
						// value types get no suggestions and fall through to null.
						if(xpropInfo.Value.PropertyType == typeof(bool) || xpropInfo.Value.PropertyType == typeof(BoolValue))
						{
							var boolitems = new AutoCompleteItem(typeof(string));
							boolitems.Add(new ValueDetail() { Value = true, Description = "True" });
							boolitems.Add(new ValueDetail() { Value = false, Description = "False" });
							return new AutoCompleteItems { boolitems };
						}
					}
					
				}
			}
			return null;
		}

		private static void LoadEditableSettings(IFacade facade)
		{
			// Each key is the script-facing name and each value is the property or field on
			// GraphicsPaneViewModel (Camera State: on its IGraphicSettings). Adding an entry here
			// exposes it to both RunTask and autocomplete.
			Settings = new()
			{
				{ "Display Mode", GetProperty(facade, "DisplayMode") },
				{ "Projection Mode", GetProperty(facade, "ProjectionMode") },
				{ "Triad Visible", GetProperty(facade, "ShowNavAxis") },
				{ "Relative To Working Frame", GetProperty(facade, "RelativeToWorkingFrame") },
				{ "EyeDome Lighting Enabled", GetProperty(facade, "EyeDomeLightingEnabled") },
				{ "Show Fps Meter", GetProperty(facade, "ShowFpsMeter") },
				{ "Show Probes", GetProperty(facade, "ShowProbes") },
				{ "Show Callouts", GetProperty(facade, "ShowCallouts") },
				{ "Draw Normals", GetProperty(facade, "DrawNormals") },
				{ "Draw Point Labels", GetProperty(facade, "DrawPointLabels") },
				{ "Enable Orbit Operator", GetProperty(facade, "EnableOrbitOperator") },
				{ "Camera State", facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicSettings.GetPropOrField("CameraState") },
			};
		}

		private static IPropFieldEx GetProperty(IFacade facade, string propertyName)
		{
			var grphVm = facade.MainGraphicsViewModel.GraphicsPaneViewModel;
			return grphVm.GetPropOrField(propertyName);
		}
	}
}
