using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Graphics;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Scripting;
using UI.Localization;
using UI.Interfaces.Data;
using System.Collections.ObjectModel;
using System.ComponentModel;
using UI.Interfaces.Graphics;
namespace BrasaVel.Actions.Graphics
{
	/// <summary>
	///     Set a desired Preset View
	/// </summary>
	[Category("Graphics")]
	[ExposeToScripting(Description = "Set a desired Preset View.")]
	public class IN_SetPresetView : ScriptingCommand
	{
		/// <summary>
		///     Default Ctor
		/// </summary>
		public IN_SetPresetView()
		{
		}

		/// <summary>
		///     Ctor with args so that property editor works
		/// </summary>
		/// <param name="viewName">View Name (aka PresetView)</param>
		/// <param name="animate">Animate the view transition?</param>
		public IN_SetPresetView(string viewName, bool animate = true)
		{
			ViewName = viewName;
			Animate = animate;
		}

		/// <summary>
		///     String Representation of the Preset View
		/// </summary>
		//This input also used so that property editor can set text
		[Input("String representation of the graphics viewpoint.", 0)]
		public string ViewName { get; set; }


		/// <summary>
		///     Animate view transition?
		/// </summary>
		[Input("Animate view transition?", 1, false, "True")]
		public bool Animate { get; set; } = true;


		/// <summary>
		///     Command description
		/// </summary>
		public override string Description { get; protected set; } = PropertyStrings.Set_Viewpoint;


		/// <summary>
		///     Collection of built-in preset views
		/// </summary>
		public static readonly Dictionary<string, PresetView> _presetViews = new() {
			{ "+Z", PresetView.PosZ },
			{ "-Z", PresetView.NegZ },
			{ "+Y", PresetView.PosY },
			{ "-Y", PresetView.NegY },
			{ "+X", PresetView.PosX },
			{ "-X", PresetView.NegX },
			{ "Oblique", PresetView.Oblique },
		};

		/// <summary>
		/// Main member where module is doing work
		/// </summary>
		protected override async Task RunTask()
		{
			ISavedCameraView? viewCustom = null;
			// Built-in names take precedence. A saved view with the same name as a built-in (e.g.
			// "+Z") can never be selected.
			var getBuiltIn = _presetViews.TryGetValue(ViewName, out var enm);

			if (!getBuiltIn)
			{
				var views = CurrentFacade.SavedCameraViews;
				if (views.Any())
				{
					// Saved view names are matched exactly and case-sensitively. The first match
					// wins if names repeat.
					viewCustom = views.FirstOrDefault(v => v.Name.Equals(ViewName));
				}
				if (viewCustom == null)
				{
					throw new ScriptCommandException($"Preset View \"{ViewName}\" is invalid.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
				}
			}

			var frame = CurrentFacade.Building.Converter.WorkingFrame;
			// Built-in views are oriented to the working frame only when the
			// RelativeToWorkingFrame graphics setting is on. Otherwise null is passed.
			if (getBuiltIn)
			{
				CurrentFacade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane.SetPresetView(enm, Animate,
					CurrentFacade.MainGraphicSettings.RelativeToWorkingFrame
					? frame : null);
			}
			else
			{
				CurrentFacade.MainGraphicsViewModel.GraphicsPaneViewModel.SetCustomViewCommand.Execute(viewCustom);
			}

			// This blocks until queued graphics work finishes, so later script commands see the
			// new view.
			CurrentFacade.GraphicsPaneMgr.WaitForQueueToCatchUp();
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
			if (propertyName == "ViewName")
			{
				var items = new AutoCompleteItem(typeof(string));
				items.AddRange(_presetViews.Keys.Select(b => new ValueDetail() { Value = b, Description = b }));
				// Saved views are listed after the built-ins and are read fresh on each call, so
				// new saved views appear without reloading.
				items.AddRange(facade.SavedCameraViews.Select(c => new ValueDetail() { Value = c.Name, Description = c.Name }));

				return new AutoCompleteItems { items };
			}
			return null;
		}
	}
}
