/*
 * Exposes one on/off property for an instrument's level compensator. Its value and visibility come
 * from the live instrument, found through the facade's view model manager, and a user change
 * produces a SetLevelCompensatorCommand that carries the new value.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using PropertyStrings = UI.Localization.PropertyStrings;
namespace UI.BusinessLogic.Bindables.Instruments
{
	public class LevelCompensatorBindable : RefreshableVmBase
	{
		private readonly IFacade _facade;
		public Instrument Instrument { get; }

		private InstrumentToyViewModel InstrumentVm => _facade.ViewModelManager.ViewModelForToy(Instrument) as InstrumentToyViewModel;
		private LiveInstrumentViewModel LiveInstrumentVm => InstrumentVm?.LiveInstrumentVM;
		
		public LevelCompensatorBindable(IFacade facade, Instrument instrument )
		{
			_facade = facade;
			Instrument = instrument;
		}


		private BoolValue _levelCompensator;
		[Refreshable]
		public BoolValue LevelCompensator {
		    get
		    {
			    // The property is created once and cached.
			    if (_levelCompensator == null)
			    {
				    _levelCompensator = new BoolValue(() => PropertyStrings.Level_Compensator, DisplayPropertyTooltip.None);
				    _levelCompensator.DataSource = () =>
				    {
					    // Yields null when no live instrument view model is found.
					    return LiveInstrumentVm?.LiveInstrument.IsLevelCompOn(InstrumentVm?.InstrumentModelId);
				    };
				    // The property is hidden when no view model is found or when the model has no
				    // level compensation.
				    _levelCompensator.VisibilityCheck = () => LiveInstrumentVm?.LiveInstrument.HasLevelCompensation(InstrumentVm?.InstrumentModelId) ?? false;
				    _levelCompensator.OnUserChanged = () => new SetLevelCompensatorCommand(_facade, Instrument, _levelCompensator.BuildingValue);
			    }

			    return _levelCompensator;
			}
		}
	}
}
