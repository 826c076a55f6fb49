/*
 * Exposes a cross-section analysis toy to scripts. Length settings are stored on the toy's
 * settings in building units, so getters convert them to display units and setters convert them
 * back before applying them. Setters make changes by building a command and running it
 * synchronously rather than writing the property directly. Outputs wrap the toy's colorizer and
 * result cuts as script objects, and GetSectionCut finds one cut by name after waiting for the toy
 * and the cut to be wrapped.
 */
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic;
using static BrasaVel.Data.IN_CrossSectionCut;

namespace BrasaVel.Data
{
	[ExposeToScripting("Cross Section object")]
	public class IN_CrossSection : IN_DataTyped<CrossSectionAnalysisToyViewModel>
	{

		public IN_CrossSection() { }

		public IN_CrossSection(CrossSectionAnalysisToyViewModel item) : base(item) { }

		public IN_CrossSection(string crossSection) : base(crossSection) { }


		[Parameter("Cross section thickness")]
		public double SectionThickness
		{
			get { return ConvertFromBuildingToDisplayLength(ViewModel.Toy.Settings.SectionThickness); }
			set
			{
				// The display value is converted to building units before the command stores it,
				// which keeps the setter symmetric with the getter's conversion back to display
				// units.
				var command = new SetPropertyOrFieldCommand(ViewModel.Facade, ViewModel.Toy.Settings,
					nameof(CrossSectionAnalysisSettings.SectionThickness), ConvertToBuildingLength(value),
					ViewModel.Toy)
				{
					Description = Strings.Set + " " + PropertyStrings.Section_Thickness
				};
				RunSync(command);
			}
		}
		[Parameter("Cross section voxel size")]
		public double SectionVoxelSize
		{
			get { return ConvertFromBuildingToDisplayLength(ViewModel.Toy.Settings.SectionVoxelSize); }
			set
			{
				var command = new SetPropertyOrFieldCommand(ViewModel.Facade, ViewModel.Toy.Settings,
					nameof(CrossSectionAnalysisSettings.SectionVoxelSize), ConvertToBuildingLength(value),
					ViewModel.Toy)
				{
					Description = Strings.Set + " " + PropertyStrings.Voxel_Size
				};
				RunSync(command);
			}
		}

		[Parameter("Is cross section frozen?")]
		public bool IsFrozen
		{
			get { return ViewModel.Toy.IsFrozen; }
			set
			{
				var command = new FreezeOrThawCommand(ViewModel.Facade, new List<IComputable> { ViewModel.Toy},
					value);

				RunSync(command);
				// Only this setter waits on the facade after its command, so later script steps
				// run after the freeze or thaw has been processed.
				WaitForChanges(ViewModel.Facade);
			}
		}


		[Parameter("Cross section max point count")]
		public int? MaxPointCount
		{
			get { return ViewModel.Toy.Settings.MaxPointCountPerSection; }
			set
			{
				// A point count is not a length, so the value, including null, is passed through
				// without any unit conversion.
				var command = new SetPropertyOrFieldCommand(ViewModel.Facade, ViewModel.Toy.Settings,
					nameof(CrossSectionAnalysisSettings.MaxPointCountPerSection), value, ViewModel.Toy)
				{
					Description = Strings.Set + " " + PropertyStrings.Max_Point_Count
				};
				RunSync(command);
			}
		}

		[Output("Cross section colorizer")]
		public IN_Colorizer? Colorizer
		{
			get
			{
				var allColorizerVms = ViewModel.GetAllColorizerSettingsViewModels();
				// No colorizer and more than one colorizer both return null. Only the second case
				// adds a script warning and logs an error, so a script cannot tell them apart from
				// the return value alone.
				if (!allColorizerVms.Any())
				{
					return null;
				}
				if (allColorizerVms.Count > 1)
				{
					AddWarning("Cross section incorrectly configured.  Multiple colorizers associated with cross section.");
					logger.Error($"CrossSectionAnalysis toy returning multiple colorizers");
					return null;
				}

				return new IN_Colorizer((WorkingColorizerSettingsViewModel)allColorizerVms[0]);
			}
		}

		[Output("Cross section cut list")]
		public List<IN_CrossSectionCut>? Sections
		{
			get
			{
				// If Results is null the whole output is null rather than an empty list. Each
				// result is wrapped with a predicate that always returns false, cuts reporting
				// themselves disconnected are dropped, and the rest are wrapped against
				// CurrentFacade. The as cast leaves a null entry for any wrapper that is not a
				// cut.
				return ViewModel.Toy.Results
					?.Select(c => new ResultItemBindable(c, this.ViewModel.Facade, val => false)).Where(r => !r.SectionCut.IsDisconnected())
					.Select(r => r.SectionCut.Wrap(CurrentFacade) as IN_CrossSectionCut).ToList();
			}
		}

		[ScriptableMethod("Retrieve cross section cut by name.")]
		public IN_CrossSectionCut GetSectionCut(string sectionName)
		{
			// A missing toy gets one wait for wrapping and is then rechecked. If it is still null,
			// the lookup fails with a Failure-level script exception.
			if (ViewModel.Toy == null)
			{
				ViewModel.Facade.ViewModelManager.WaitForToyToBeWrapped(ViewModel.Toy);
			}

			if (ViewModel.Toy == null)
			{
				throw new Actions.Base.ScriptCommandException("Cross section not found",
					Actions.Base.ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
			}

			// string.Equals does an ordinal, case-sensitive comparison, so "Cut1" does not match
			// "cut1". With duplicate names the first result wins, and null Results also end in the
			// not-found exception below.
			var result = ViewModel.Toy.Results?
				.FirstOrDefault(r => r.SectionCut.Name.Equals(sectionName));

			if (result != null)
			{
				// The wait comes before ViewModelForToy below, so the cut's view model exists by
				// the time it is looked up and wrapped.
				ViewModel.Facade.ViewModelManager.WaitForToyToBeWrapped(result.SectionCut);
			}
			
			if (result == null)
			{
				throw new Actions.Base.ScriptCommandException($"Section cut \"{sectionName}\" not found",
					Actions.Base.ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
			}

			return ViewModel.Facade.ViewModelManager.ViewModelForToy(result.SectionCut).Wrap() as IN_CrossSectionCut;
		}

		/// <summary>
		/// Shared by all instances and used only when the colorizer output finds several
		/// colorizers.
		/// </summary>
		private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(IN_CrossSection));

	}
}
