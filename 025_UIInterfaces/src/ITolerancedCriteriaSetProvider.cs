/*
 * Provides a toy's full and active toleranced criteria sets, whether all active criteria are in
 * tolerance, and a criterion provider for each CriteriaId. It is refreshable, notifies property
 * changes and is disposable.
 */
using System.ComponentModel;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.Interfaces;

public interface ITolerancedCriteriaSetProvider : INotifyPropertyChanged, IRefreshable, IToyViewModel<IToyWithTolerancedCriteriaSet>, IDisposable
{
	List<ITolerancedCriteriaDouble> TolerancedCriteriaSet { get; }
	List<ITolerancedCriteriaDouble> ActiveTolerancedCriteriaSet { get; }
	bool AllActiveAreInTolerance { get; }

	ITolerancedCriteriaProvider CreateTolerancedCriteriaProvider(CriteriaId id);
	CharacteristicsIdSettings GetCharacteristicsIdSettings();
}
